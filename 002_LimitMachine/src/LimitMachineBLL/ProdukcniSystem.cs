/*
 * Represents the rows of the PRODUKCNISYSTEM view and keeps all of them in two static lookup
 * tables, one keyed by code and one by id. The tables are filled once, by the static constructor,
 * when the type is first used. After that, the lookup and list methods read only these tables and
 * do not go back to the database. Each row is built by passing NactiDataObjektu as a delegate to
 * the base VratitSeznam, which fills the fields through NactiDataObjektuInternal. The three update
 * methods run a stored procedure and then change the field on the instance that is held in the
 * tables, so later lookups see the new value.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using Microsoft.Web.Services3;
using calvoLia.LimitMachine.LimitMachineDAL;
namespace calvoLia.LimitMachine.LimitMachineBLL{
	[Serializable()]
	public class ProdukcniSystem:DbData
	{
		
		/// <summary>
		/// The view name is used both for the bulk load in VratitSeznam and for the single-row
		/// condition built in GetReaderParam.
		/// </summary>
		public static string OBJ_TYPE = "PRODUKCNISYSTEM";
		
		public const string CODE_TS = "TS";
		public const string CODE_MR = "MR";
		public const string CODE_RB = "RB";
		public const string CODE_RL = "RL";
		public const string CODE_RLRE = "RLRE";
		public const string CODE_RIN = "RIN";
		public const string CODE_TF = "TF";
		
		/// <summary>
		/// These are column names, not ordinals: VratPoradiSloupce looks each one up in the columns
		/// map to get the reader position.
		/// </summary>
		public const string H_S_PRODUKCNI_SYSTEM_ID = "PRODUKCNISYSTEMID";
		public const string H_S_NAZEV = "NAZEV";
		public const string H_S_KOD = "CODE";
		public const string H_S_WS_ADRESA = "WSADRESA";
		public const string H_S_WS_UZIVATEL = "WSUZIVATEL";
		public const string H_S_WS_HESLO = "WSHESLO";
		public const string H_S_LAST_BUSINESS_IMPORT = "LASTBUSINESSIMPORT";
		public const string H_S_LAST_INVOLVEMENT_IMPORT = "LASTINVOLVEMENTIMPORT";
		public const string H_S_LAST_INVOLVEMENT_LOAD_ID = "LASTINVOLVEMENTLOADID";
		
		private int m_nProdukcniSystemId;
		private string m_strNazev;
		private string m_strKod;
		private string m_strWSAdresa;
		private string m_strWSUzivatel;
		private string m_strWSHeslo;
		private DateTime m_dtLastBusinessImport;
		private DateTime m_dtLastInvolvementImport;
		private int m_nLastInvolvementLoadId;
		
		public int ProdukcniSystemId
		{
			get
			{
				return m_nProdukcniSystemId;
			}
			
		}
		public string Nazev
		{
			get
			{
				return m_strNazev;
			}
			
			set
			{
				m_strNazev = value;
			}
			
		}
		public string Kod
		{
			get
			{
				return m_strKod;
			}
			
		}
		public string WSAdresa
		{
			get
			{
				return m_strWSAdresa;
			}
			
		}
		public string WSAUzivatel
		{
			get
			{
				return m_strWSUzivatel;
			}
			
		}
		public string WSHeslo
		{
			get
			{
				return m_strWSHeslo;
			}
			
		}
		public DateTime LastBusinessUpdate
		{
			get
			{
				return m_dtLastBusinessImport;
			}
			
		}
		public DateTime LastInvolvementUpdate
		{
			get
			{
				return m_dtLastInvolvementImport;
			}
			
		}
		public int LastInvolvementLoadId
		{
			get
			{
				return m_nLastInvolvementLoadId;
			}
			
		}
		
		/// <summary>
		/// Both tables hold the same instances, so a change made to an object found by code is also
		/// seen when it is found by id. They are assigned only in RefreshData, and only the static
		/// constructor calls RefreshData.
		/// </summary>
		private static Hashtable hashKod;
		private static Hashtable hashId;
		/// <exception cref="System.ApplicationException"></exception>
		static ProdukcniSystem()
		{
			// The runtime runs this once, before the first static member access or instance
			// creation. If the load throws, the error surfaces as a TypeInitializationException
			// and the type cannot be used afterwards.
			RefreshData();
		}
		
		/// <summary>
		/// Matches NactiDataObjektuDelegate, so the base list loader can create and fill one new
		/// instance per reader row.
		/// </summary>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			ProdukcniSystem oProdukcniSystem = new ProdukcniSystem();
			
			oProdukcniSystem.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oProdukcniSystem;
		}
		
		protected override void  GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = ProdukcniSystem.OBJ_TYPE;
			// The id is an int, so the condition has no quotes. For example, id 5 gives
			// "PRODUKCNISYSTEMID=5".
			strPodminka = H_S_PRODUKCNI_SYSTEM_ID + "=" + this.m_nProdukcniSystemId;
			strRazeni = null;
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		protected override void  NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try
			{
				// The id, name, code, both import dates and the load id are read without a null
				// check. A NULL in any of these columns makes the Get call throw, and the catch
				// below wraps that error.
				m_nProdukcniSystemId = oReader.GetInt32(VratPoradiSloupce(ProdukcniSystem.H_S_PRODUKCNI_SYSTEM_ID, oColumnsMap));
				m_strNazev = oReader.GetString(VratPoradiSloupce(ProdukcniSystem.H_S_NAZEV, oColumnsMap));
				m_strKod = oReader.GetString(VratPoradiSloupce(ProdukcniSystem.H_S_KOD, oColumnsMap));
				
				// The web service columns may be NULL. They default to an empty string, so the
				// matching properties return "" rather than null for rows loaded here.
				m_strWSAdresa = "";
				if (!oReader.IsDBNull(VratPoradiSloupce(ProdukcniSystem.H_S_WS_ADRESA, oColumnsMap)))
				{
					m_strWSAdresa = oReader.GetString(VratPoradiSloupce(ProdukcniSystem.H_S_WS_ADRESA, oColumnsMap));
				}
				
				m_strWSUzivatel = "";
				if (!oReader.IsDBNull(VratPoradiSloupce(ProdukcniSystem.H_S_WS_UZIVATEL, oColumnsMap)))
				{
					m_strWSUzivatel = oReader.GetString(VratPoradiSloupce(ProdukcniSystem.H_S_WS_UZIVATEL, oColumnsMap));
				}
				
				m_strWSHeslo = "";
				if (!oReader.IsDBNull(VratPoradiSloupce(ProdukcniSystem.H_S_WS_HESLO, oColumnsMap)))
				{
					m_strWSHeslo = oReader.GetString(VratPoradiSloupce(ProdukcniSystem.H_S_WS_HESLO, oColumnsMap));
				}
				
				m_dtLastBusinessImport = oReader.GetDateTime(VratPoradiSloupce(ProdukcniSystem.H_S_LAST_BUSINESS_IMPORT, oColumnsMap));
				m_dtLastInvolvementImport = oReader.GetDateTime(VratPoradiSloupce(ProdukcniSystem.H_S_LAST_INVOLVEMENT_IMPORT, oColumnsMap));
				m_nLastInvolvementLoadId = oReader.GetInt32(VratPoradiSloupce(ProdukcniSystem.H_S_LAST_INVOLVEMENT_LOAD_ID, oColumnsMap));
				
				m_eStav = (StavObjektu) oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));
			}
			catch (System.Exception theException)
			{
				// Any read failure, such as a missing column or a NULL, is rethrown as an
				// ApplicationException with a localized message and the original error as the
				// inner exception.
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new System.ApplicationException(message, theException);
			}
		}
		
		/// <summary>
		/// Builds a new list but holds the same cached instances. When bPouzeNezrusene is false,
		/// every cached item is added. The order follows the enumeration order of the Hashtable,
		/// not the id order.
		/// </summary>
		public static ArrayList VratitSeznam(bool bPouzeNezrusene)
		{
			ArrayList seznam = new ArrayList();
			foreach (ProdukcniSystem ps in hashId.Values)
			{
				if (ps.IsValid || !bPouzeNezrusene)
				{
					seznam.Add(ps);
				}
			}
			
			return seznam;
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		private static ArrayList VratitSeznam(System.String strPodminka, System.String strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(ProdukcniSystem.OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		
		public static ProdukcniSystem VratitProdukcniSystem(int nProdukcniSystemId)
		{
			// Returns null when the id is not in the table, because a missing key gives null and
			// the "as" cast leaves it null.
			return hashId[nProdukcniSystemId] as ProdukcniSystem;
		}
		
		public static ProdukcniSystem VratitProdukcniSystem(System.String strKod)
		{
			// Matching is case-sensitive with the default Hashtable comparer. A null strKod makes
			// the indexer throw ArgumentNullException.
			return hashKod[strKod] as ProdukcniSystem;
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		public  void  UpadateLastBusinessImport(System.DateTime date, OracleTransaction oTran)
		{
			// When a transaction is given, its connection is used so the update runs inside that
			// transaction. Otherwise a new connection is taken from OracleHelper.
			OracleConnection conn;
			bool bCloseConn = false;
			if (oTran != null)
			{
				conn = oTran.Connection;
			}
			else
			{
				conn = OracleHelper.GetConnection();
			}
			
			if (conn == null)
			{
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
			}
			
			try
			{
				// bCloseConn is true only when this method opened the connection itself. The
				// finally block therefore closes only that connection and leaves an already open
				// transaction connection open.
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
					bCloseConn = true;
				}
				else
				{
					bCloseConn = false;
				}
				
				// The procedure receives the id and the date as positional parameters, in that
				// order.
				OracleHelper.ExecuteNonQuery(conn, oTran, "PRODUKCNI_SYSTEM_PKG.UpdateLastBusinessImport", new System.Object[]{m_nProdukcniSystemId, date});
				
				// The cached field changes only after the procedure call returns without error. On
				// failure it keeps its old value.
				m_dtLastBusinessImport = date;
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_UPDATE_DATA");
				throw new System.ApplicationException(message, theException);
			}
			finally
			{
				if (bCloseConn && conn != null && conn.State != System.Data.ConnectionState.Closed)
				{
					conn.Close();
				}
			}
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		public  void  UpadateLastInvolvementImport(System.DateTime date, OracleTransaction oTran)
		{
			// Uses the same connection handling as UpadateLastBusinessImport, but calls the
			// procedure for the involvement import date.
			OracleConnection conn;
			bool bCloseConn = false;
			if (oTran != null)
			{
				conn = oTran.Connection;
			}
			else
			{
				conn = OracleHelper.GetConnection();
			}
			
			if (conn == null)
			{
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
			}
			
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
					bCloseConn = true;
				}
				else
				{
					bCloseConn = false;
				}
				
				OracleHelper.ExecuteNonQuery(conn, oTran, "PRODUKCNI_SYSTEM_PKG.UpdateLastInvolvementImport", new System.Object[]{m_nProdukcniSystemId, date});
				
				// As with the business import, the cached date is set only after the procedure
				// call succeeds.
				m_dtLastInvolvementImport = date;
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_UPDATE_DATA");
				throw new System.ApplicationException(message, theException);
			}
			finally
			{
				if (bCloseConn && conn != null && conn.State != System.Data.ConnectionState.Closed)
				{
					conn.Close();
				}
			}
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		public  void  UpadateLastInvolvementLoadId(int loadId, OracleTransaction oTran)
		{
			// Uses the same connection handling, passing the id and the load id to the procedure.
			OracleConnection conn;
			bool bCloseConn = false;
			if (oTran != null)
			{
				conn = oTran.Connection;
			}
			else
			{
				conn = OracleHelper.GetConnection();
			}
			
			if (conn == null)
			{
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
			}
			
			try
			{
				if (conn.State != System.Data.ConnectionState.Open)
				{
					conn.Open();
					bCloseConn = true;
				}
				else
				{
					bCloseConn = false;
				}
				
				OracleHelper.ExecuteNonQuery(conn, oTran, "PRODUKCNI_SYSTEM_PKG.UpdateLastInvolvementLoadId", new System.Object[]{m_nProdukcniSystemId, loadId});
				
				// The load id is cached only after the call succeeds.
				m_nLastInvolvementLoadId = loadId;
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_UPDATE_DATA");
				throw new System.ApplicationException(message, theException);
			}
			finally
			{
				if (bCloseConn && conn != null && conn.State != System.Data.ConnectionState.Closed)
				{
					conn.Close();
				}
			}
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		private static void  RefreshData()
		{
			// Null arguments load every row. Both tables are sized to the row count.
			ICollection collection = VratitSeznam(null, null, null);
			hashKod = new Hashtable(collection.Count);
			hashId = new Hashtable(collection.Count);
			foreach (ProdukcniSystem ps in collection)
			{
				// If two rows share a code, the later row overwrites the earlier one in hashKod,
				// while hashId still holds both.
				hashKod[ps.m_strKod] = ps;
				hashId[ps.m_nProdukcniSystemId] = ps;
			}
		}
	}
}
