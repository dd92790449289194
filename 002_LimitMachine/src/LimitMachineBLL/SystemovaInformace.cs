/*
 * Loads every SYSTEMOVAINFORMACE row once, on first use of the type, into a static table keyed by
 * code. VratitSystemovouInformaci then returns a value from that table as a string or an int,
 * without a further database query. Each row is built through the NactiDataObjektu delegate, which
 * fills the id, code and value from the reader.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using Microsoft.Web.Services3;
using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL{
	public class SystemovaInformace:DbData
	{
		public const string OBJ_TYPE = "SYSTEMOVAINFORMACE";
		
		/// <summary>
		/// These are the codes used as keys when calling VratitSystemovouInformaci.
		/// </summary>
		public const string WEBSERVICE_TIMEOUT = "WEBSERVICES_TIMEOUT";
		public const string WEBSERVICE_MAX_RECORD_COUNT = "DB_MAX_FETCHED_ROWS";
		public const string EXCHANGE_RATE_EXPIRATION = "RATE_CACHE_DURATION_IN_HOURS";
		
		public const string H_S_SYSTEMOVA_INFORMACE_ID = "SYSTEMOVAINFORMACEID";
		public const string H_S_KOD = "CODE";
		internal const string H_S_HODNOTA = "VALUE";
		
		
		private int m_nSystemovaInformaceId;
		private string m_strKod;
		private string m_strHodnota;
		public int SystemovaInformaceId
		{
			get
			{
				return m_nSystemovaInformaceId;
			}
			
		}
		public string Kod
		{
			get
			{
				return m_strKod;
			}
			
		}
		public string Hodnota
		{
			get
			{
				return m_strHodnota;
			}
			
		}
		private static Hashtable hashKod;
		static SystemovaInformace()
		{
			RefreshData();
		}
		
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			SystemovaInformace systemovaInformace = new SystemovaInformace();
			systemovaInformace.NactiDataObjektuInternal(oReader, oColumnsMap);
			return systemovaInformace;
		}
		
		/// <summary> Plni ATRIBUTY objektu daty z databáze.
		/// Pokud chce nasledujici tridy vyuzit tuhle implementaci musí do ni vypsat
		/// nové atributy
		/// </summary>
		/// <param name="oReader">data z databáze</param>
		/// <param name="oColumnsMap">definice požadovaných dat</param>
		protected override void  NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try
			{
				m_nSystemovaInformaceId = oReader.GetInt32(VratPoradiSloupce(H_S_SYSTEMOVA_INFORMACE_ID, oColumnsMap));
				m_strKod = oReader.GetString(VratPoradiSloupce(H_S_KOD, oColumnsMap));
				// VALUE is read without a null check. A NULL here throws and is wrapped below, so
				// every loaded row has a non-null Hodnota.
				m_strHodnota = oReader.GetString(VratPoradiSloupce(H_S_HODNOTA, oColumnsMap));
			}
			catch (System.Exception theException)
			{
				string message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new System.ApplicationException(message, theException);
			}
		}
		protected override void  GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			strPodminka = H_S_SYSTEMOVA_INFORMACE_ID + "=" + m_nSystemovaInformaceId;
			strRazeni = null;
		}
		
		private static ArrayList VratitSeznam(System.String strPodminka, System.String strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		
		public static void  VratitSystemovouInformaci(string strKod, out string oHodnota)
		{
			// The code must exist in the table. A missing key gives null, and the Hodnota access
			// on it then throws a NullReferenceException.
			string systemovaInformaceHodnota = ((SystemovaInformace) hashKod[strKod]).Hodnota;
			oHodnota = (systemovaInformaceHodnota != null) ? systemovaInformaceHodnota : "";
		}
		
		public static void  VratitSystemovouInformaci(string strKod, out int oHodnota)
		{
			string systemovaInformaceHodnota = ((SystemovaInformace) hashKod[strKod]).Hodnota;
			// Convert.ToInt32 parses with the current culture, so "30" gives 30. A non-numeric
			// value throws FormatException, and a value outside the int range throws
			// OverflowException. Neither exception is caught here.
			oHodnota = (systemovaInformaceHodnota != null)?System.Convert.ToInt32(systemovaInformaceHodnota):0;
		}
		
		private static void  RefreshData()
		{
			ICollection seznam = VratitSeznam(null, null, null);
			hashKod = new Hashtable(seznam.Count);
			foreach (SystemovaInformace systemovaInformace in seznam)
			{
				// If two rows share a code, the later row overwrites the earlier one.
				hashKod[systemovaInformace.m_strKod] = systemovaInformace;
			}
		}
	}
}
