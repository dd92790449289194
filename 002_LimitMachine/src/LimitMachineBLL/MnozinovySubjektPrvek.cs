using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;
using System.Text;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	#region ========================== MnozinovySubjektPrvek =========================
	/// <summary>
	/// Reprezentuje záznam pro načtení potomků množinového subjektu.
	/// </summary>
	public class MnozinovySubjektPrvek : DbData
	{
		#region ------------------------------- constants ------------------------------
		public const string OBJ_TYPE = "MNOZINOVYSUBJEKTPOTOMEK";

		public const string H_S_SUBJEKT_ID = "LOCALID";		// OID ZakladniSubjekt
		public const string H_S_NAZEV = "NAZEV";
		public const string H_S_MNOZINA_ID = "MNOZINOVYSUBJEKTID"; // OID MnozinovySubjekt
		public const string H_S_TYP_MNOZINY_ID = "TYPMNOZINYID";  // OID TypMnoziny
		public const string H_S_SILA_VAZBY = "SILAVAZBY";
		public const string H_S_PRIZNAK_VAZBY = "PRIZNAKVAZBY";
		public const string H_S_DUVOD_VAZBY_ID = "DUVODVAZBYID";  // OID Ciselnik	
		#endregion

		#region ------------------------------- variables -------------------------------
		private int m_nSubjektId;	
		private int m_nMnozinaId;
		private int m_nTypMnozinyId;
		private float m_fSilaVazby;
		private int m_nPriznakVazby;
		private int m_nDuvodVazbyId;
		
		private ZakladniSubjekt subject;
		private MnozinovySubjekt group;
		#endregion

		#region -------------------------- properties/events ---------------------------
		public int MnozinaId
		{
			get	{ return m_nMnozinaId; }
		}
		
		/// <summary>
		/// Loaded on first access with no transaction and then cached. Later changes in the
		/// database are not seen by this instance.
		/// </summary>
		public MnozinovySubjekt Mnozina
		{
			get
			{
				if (group == null)
				{
					group = new MnozinovySubjekt(m_nMnozinaId, null);
				}
				
				return group;
			}
			
		}
		
		public int SubjektId
		{
			get	{ return m_nSubjektId; }
		}
		
		/// <summary>
		/// Same lazy, cached load as Mnozina, with no transaction.
		/// </summary>
		public ZakladniSubjekt Subjekt
		{
			get
			{
				if (subject == null)
				{
					subject = new ZakladniSubjekt(m_nSubjektId, null);
				}
				
				return subject;
			}
		}
		
		public int TypMnozinyId
		{
			get { return m_nTypMnozinyId; }
		}
		
		/// <summary>
		/// Looked up on every access, nothing is cached here.
		/// </summary>
		public TypMnoziny TypMnoziny
		{
			get	{ return TypMnoziny.VratitTypMnoziny(m_nTypMnozinyId); }
		}
		
		public float SilaVazby
		{
			get { return m_fSilaVazby; }
		}
		
		public int PriznakVazby
		{
			get { return m_nPriznakVazby; }
		}
		
		public int DuvodVazbyId
		{
			get {return m_nDuvodVazbyId; }
		}
		#endregion

		#region --------------------------- constructor -----------------------------
		/// <summary>
		/// Defaultní konstruktor
		/// 
		/// Konstruuje instanci neinicializováného množinového subjektu.
		/// </summary>
		public MnozinovySubjektPrvek() : base() {}
		#endregion

		#region ------------------------------- metody -------------------------------
		/// <summary>
		/// Pomocna metoda, vola se z delegatu
		/// Z aktualniho cteciho bufferu precte data objektu a predha je do nove instance
		/// Novou instanci objektu vrati v navratove hodnote
		/// </summary>
		/// <param name="oReader"></param>
		/// <param name="oColumnsMap"></param>
		/// <returns></returns>
		/// <seealso cref="NactiDataObjektu"/>
		internal static new DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			MnozinovySubjektPrvek oRadek = new MnozinovySubjektPrvek();
			oRadek.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oRadek;
		}

		/// <summary>
		/// Vrací názvy parametrický pro danou třídu 
		/// </summary>
		///<param name="strView">Out - název collection,tabulky,view</param>
		///<param name="strPodminka">Out - podmínka pro SQL příkaz</param>
		///<param name="strRazeni">Out - řazení pro SQL příkaz</param>
		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			// This type cannot be loaded as a single object. Its rows come only through
			// VratitSeznam, and calling the base single-row load ends in NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Z aktualního čtecího bufferu přečte data objektu a předá je do instance
		/// </summary>
		/// <param name="oReader"></param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try 
			{
				m_nSubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_SUBJEKT_ID, oColumnsMap));
				m_nMnozinaId = oReader.GetInt32(VratPoradiSloupce(H_S_MNOZINA_ID, oColumnsMap));
				m_nTypMnozinyId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_MNOZINY_ID, oColumnsMap));
				// The column is read as an integer, so the float holds a whole number.
				m_fSilaVazby = oReader.GetInt32(VratPoradiSloupce(H_S_SILA_VAZBY, oColumnsMap));
				m_nPriznakVazby = oReader.GetInt32(VratPoradiSloupce(H_S_PRIZNAK_VAZBY, oColumnsMap));
				// A NULL reason column is kept as 0, so 0 means "no reason".
				m_nDuvodVazbyId = 0;
				if (!oReader.IsDBNull(VratPoradiSloupce(H_S_DUVOD_VAZBY_ID, oColumnsMap)))
				{
					m_nDuvodVazbyId = oReader.GetInt32(VratPoradiSloupce(H_S_DUVOD_VAZBY_ID, oColumnsMap));
				}
			}
			catch (Exception ex)
			{
				// Any read failure, such as a missing column or an unexpected NULL in a required
				// column, is rethrown as ApplicationException with the original inside.
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_SUBJEKT");
				throw new ApplicationException(strErrorMsg, ex);
			}
		}
	
		/// <summary>
		/// Pomocná funkce pro načítání objektů
		/// 
		/// Hlavní applikační logikou prostřednictvím parametrů strPodminka, strRazeni se získá seznam podsubjektů.
		/// </summary>
		private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		
		/// <summary>
		/// Načte z db podsubjekty dle zadaných parametrů
		/// </summary>
		/// <param name="bPouzeNezrusene">true, pokud se mají načítat pouze nezrušené subjekty (logické/fyzické).</param>
		/// <param name="strPodminka">Podmínka pro sql dotaz.</param>
		/// <param name="strRazeni">Řazení pro sql dotaz, default H_S_SUBJEKT_ID ASC.</param>
		/// <returns>ArrayList instancí</returns>
		public static ArrayList VratitSeznam(bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			StringBuilder strSqlPodminka = new StringBuilder();
			if (bPouzeNezrusene)
			{
				// Filters on the common state column by the numeric value of Aktivni.
				strSqlPodminka.Append(H_S_STAV + "=" + Convert.ToInt32(DbData.StavObjektu.Aktivni).ToString());
			}
			
			// Aplikační podmínka přijatá jako parametr
			if (strPodminka != null && strPodminka.Length > 0)
			{
				// " AND " only when the state filter is present. With no state filter and an empty
				// condition, an empty condition is passed on.
				if (strSqlPodminka.Length > 0) 
				{
					strSqlPodminka.Append(" AND ");
				}
				// Parentheses keep the caller's OR terms from escaping the state filter.
				strSqlPodminka.Append("(" + strPodminka + ")");
			}
			return VratitSeznam(strSqlPodminka.ToString(), strRazeni, oTran);
		}
		#endregion
	}
	#endregion
}
