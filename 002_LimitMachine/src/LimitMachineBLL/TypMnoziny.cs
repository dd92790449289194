/*
 * Loads every row of the TYPMNOZINY view once, in the static constructor, into two static
 * hashtables keyed by Kod and by TypMnozinyId. After that, lookups and list requests read only
 * from these caches and never query the database again. NactiDataObjektu turns a reader row into
 * an instance and is handed to the inherited list method as a delegate. Any failure while reading
 * a row is rethrown as an ApplicationException with a resource message. Because the first load
 * runs inside the static constructor, such a failure surfaces on first use of the type as a
 * TypeInitializationException.
 */
namespace calvoLia.LimitMachine.LimitMachineBLL
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.OracleClient;

	using calvoLia.LimitMachine.LimitMachineDAL;

	[Serializable]
	public class TypMnoziny : DbData
	{
		/// <summary>
		/// This is a static field rather than a const so the static constructor can set it. It must
		/// be set before RefreshData runs, because the query uses it as the view name.
		/// </summary>
		public static string OBJ_TYPE;
		public const string H_S_TYP_MNOZINY_ID = "TYPMNOZINYID";
		public const string H_S_NAZEV						= "NAZEV";
		public const string H_S_KOD							= "CODE";

		private int m_nTypMnozinyId;
		private string m_strNazev;
		private string m_strKod;
		
		/// <summary>
		/// Filled only by RefreshData. If two rows share a code, the later row overwrites the
		/// earlier one.
		/// </summary>
		private static Hashtable hashKod;
		private static Hashtable hashId;

		public int TypMnozinyId { get { return m_nTypMnozinyId; } }
		public string Nazev	{ get { return m_strNazev; } set { m_strNazev = value; } }
		public string Kod { get { return m_strKod; } }

		static TypMnoziny()
		{
			OBJ_TYPE = "TYPMNOZINY";
			RefreshData();
		}

		/// <summary>
		/// Matches the reader delegate signature: it creates an empty instance and fills it from
		/// the reader's current row.
		/// </summary>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			TypMnoziny oTypMnoziny = new TypMnoziny();
			oTypMnoziny.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oTypMnoziny;
		}

		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			// The id is concatenated into the filter, so id 5 gives "TYPMNOZINYID=5".
			strPodminka = "TYPMNOZINYID=" + m_nTypMnozinyId;
			strRazeni = null;
		}

		protected override void NactiDataObjektuInternal(OracleDataReader oReader, System.Collections.Hashtable oColumnsMap)
		{
			try
			{
				m_nTypMnozinyId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_MNOZINY_ID, oColumnsMap));
				// A NULL name or code makes GetString throw, and the catch below wraps that
				// exception.
				m_strNazev = oReader.GetString(VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
				m_strKod = oReader.GetString(VratPoradiSloupce(H_S_KOD, oColumnsMap));

				m_eStav = (StavObjektu)oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));		
			}
			catch(Exception e)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new System.ApplicationException(strMsg, e);
			}		
		}

		/// <summary>
		/// Returns a new list that holds the shared cached objects, in hashtable order and
		/// unsorted. Changing Nazev on an item changes it for every caller.
		/// </summary>
		public static ArrayList VratitSeznam(bool bPouzeNezrusene)
		{
			ArrayList vysledek = new ArrayList();
			foreach(TypMnoziny temp in hashId.Values)
			{
				if(temp.IsValid || bPouzeNezrusene==false)
					vysledek.Add(temp);
			}
			return vysledek;
		}

		private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new DbData.NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}

		public static TypMnoziny VratitTypMnoziny(int nTypMnozinyId)
		{            
			// The Hashtable indexer returns null for a missing key, so an unknown id yields null.
			return hashId[nTypMnozinyId] as TypMnoziny;
		}

		public static TypMnoziny VratitTypMnoziny(string strKod)
		{            
			return hashKod[strKod] as TypMnoziny;
		}

		private static void RefreshData()
		{
			ICollection seznam = VratitSeznam(null, null, null);
			hashKod = new Hashtable(seznam.Count);
			// Both tables are sized to the number of rows loaded.
			hashId = new Hashtable(seznam.Count);
			foreach(TypMnoziny oMnoziny in seznam)
			{
				hashKod[oMnoziny.m_strKod] = oMnoziny;
				hashId[oMnoziny.m_nTypMnozinyId] = oMnoziny;
			}
		}
	}
}
