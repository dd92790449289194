/*
 * Caches every row of the TYPVAZBYSS view in static hashtables keyed by Kod and by TypVazbySSId.
 * The static constructor fills them once through RefreshData, and later lookups and lists never
 * query the database again. Each row becomes an instance through NactiDataObjektu. The optional
 * DUVODVAZBYMSID column is read as 0 when it is NULL. Instances compare by Nazev, so the public
 * list method can return the cached types in name order. Read failures are rethrown as an
 * ApplicationException carrying a resource message. When that happens during the static load,
 * first use of the type fails with a TypeInitializationException.
 */
namespace calvoLia.LimitMachine.LimitMachineBLL
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.OracleClient;

	using calvoLia.LimitMachine.LimitMachineDAL;

	[Serializable]
	public class TypVazbySS : DbData, IComparable
	{
		/// <summary>
		/// Set in the static constructor before RefreshData, which needs it as the view name.
		/// </summary>
		public static string OBJ_TYPE;

		public const string H_S_TYP_VAZBY_SS_ID				= "TYPVAZBYSSID";
		// Je povinna pouze pro objektovy zamer		
		public const string H_S_DUVOD_VAZBY_MS_ID			= "DUVODVAZBYMSID";
		public const string H_S_NAZEV						= "NAZEV";
		public const string H_S_KOD							= "CODE";
	
		private int m_nTypVazbySSId;
		private int m_nDuvodVazbyMSId;
		private string m_strNazev;
		private string m_strKod;
		
		private static Hashtable hashKod;
		private static Hashtable hashId;

		public int TypVazbySSId { get { return m_nTypVazbySSId; } }
		public int DuvodVazbyMSId { get { return m_nDuvodVazbyMSId; } }
		public string Nazev	{ get { return m_strNazev; } set { m_strNazev = value; } }
		public string Kod { get { return m_strKod; } }

		static TypVazbySS()
		{
			OBJ_TYPE = "TYPVAZBYSS";
			RefreshData();
		}

		/// <summary>
		/// Builds a fresh instance from the reader's current row. It is passed as the delegate to
		/// the inherited list query.
		/// </summary>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			TypVazbySS oTypVazbySS = new TypVazbySS();
			oTypVazbySS.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oTypVazbySS;
		}

		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			// The id is concatenated directly, so id 3 gives "TYPVAZBYSSID=3".
			strPodminka = "TYPVAZBYSSID=" + m_nTypVazbySSId;
			strRazeni = null;
		}

		protected override void NactiDataObjektuInternal(OracleDataReader oReader, System.Collections.Hashtable oColumnsMap)
		{
			try
			{
				m_nTypVazbySSId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_VAZBY_SS_ID, oColumnsMap));
				// On NULL the field keeps its default of 0 on the new instance. Callers therefore
				// see 0 as "no reason".
				if (!oReader.IsDBNull(VratPoradiSloupce(H_S_DUVOD_VAZBY_MS_ID, oColumnsMap)))
					m_nDuvodVazbyMSId = oReader.GetInt32(VratPoradiSloupce(H_S_DUVOD_VAZBY_MS_ID, oColumnsMap));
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

// comparable, aby se daly seznamy typu vazby sortovat dle nazvu pro reporting
        public int CompareTo(Object other)
        {
            // Uses culture-sensitive string comparison of the names. This is what vysledek.Sort()
            // below relies on.
            return this.Nazev.CompareTo((other as TypVazbySS).Nazev);
        }

		public static ArrayList VratitSeznam(bool bPouzeNezrusene)
		{
			ArrayList vysledek = new ArrayList();
			foreach(TypVazbySS temp in hashId.Values)
			{
				if(temp.IsValid || bPouzeNezrusene==false)
					vysledek.Add(temp);
			}

			// The sort is needed because enumerating a hashtable loses the NAZEV order used when
			// loading.
			vysledek.Sort();

			return vysledek;
		}

		private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new DbData.NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}

		public static TypVazbySS VratitTypVazbySS(int nTypVazbySSId)
		{            
			return hashId[nTypVazbySSId] as TypVazbySS;
		}

		public static TypVazbySS VratitTypVazbySS(string strKod)
		{            
			// Returns null for an unknown code. A null code makes the Hashtable indexer throw.
			return hashKod[strKod] as TypVazbySS;
		}

		private static void RefreshData()
		{
			// The ordering by NAZEV applies only to this query result. The hashtables below do not
			// keep it.
			ICollection seznamZaklSubjektu = VratitSeznam(null, TypVazbySS.H_S_NAZEV, null);
			hashKod = new Hashtable(seznamZaklSubjektu.Count);
			hashId = new Hashtable(seznamZaklSubjektu.Count);
			foreach(TypVazbySS oTypVazbySS in seznamZaklSubjektu)
			{
				hashKod[oTypVazbySS.m_strKod] = oTypVazbySS;
				hashId[oTypVazbySS.m_nTypVazbySSId] = oTypVazbySS;
			}
		}
	}
}
