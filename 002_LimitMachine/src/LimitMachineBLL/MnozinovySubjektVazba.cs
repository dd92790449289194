using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.OracleClient;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	#region ========================== MnozinovySubjektVazba =========================
	/// <summary>
	/// Reprezentuje vazbu na množinový subjekt (má parent roli).
	/// (Hiberarchie mnozin kopíruje hierarchii zákl. subjektů.)
	/// </summary>
	public class MnozinovySubjektVazba : DbData, IPersistence
	{
		#region ------------------------------- constants ------------------------------
		public const string OBJ_TYPE = "MNOZINOVYSUBJEKTVAZBA";

		public const string H_S_MNOZINA_ID = "MNOZINOVYSUBJEKTID";
		public const string H_S_SUBJEKT_ID = "ZAKLADNISUBJEKTID";
		public const string H_S_SILA_VAZBY = "SILAVAZBY";
		public const string H_S_PRIZNAK_VAZBY = "PRIZNAKVAZBY";
		public const string H_S_DUVOD_VAZBY_ID = "DUVODVAZBYID";
		#endregion
		#region ------------------------------- variables -------------------------------

		private int m_nSubjektId;				// OID ZakladniSubjekt
		private int m_nMnozinaId;				// OID MnozinovySubjekt
		private float m_fSilaVazby;
		private int m_nPriznakVazby;
		private int m_nDuvodVazbyId;			// OID Ciselnik
		#endregion
		#region -------------------------- properties/events ---------------------------
		public int MnozinaId
		{
			get { return m_nMnozinaId; }
			set { m_nMnozinaId = value; }
		}
		
		public int SubjektId
		{
			get { return m_nSubjektId; }
			set { m_nSubjektId = value; }
		}
		
		public float SilaVazby
		{
			get { return m_fSilaVazby; }
			// The setter clamps instead of rejecting: 150 becomes 100 and -5 becomes 0.
			// Aktualizovat rejects the same values instead.
			set 
			{
				if (value > 100)
				{
					m_fSilaVazby = 100;
				}
				else if (value < 0)
				{
					m_fSilaVazby = 0;
				}
				else
				{
					m_fSilaVazby = value;
				}
			}
		}
		
		public int PriznakVazby
		{
			get { return m_nPriznakVazby; }
			set { m_nPriznakVazby = value; }
		}
		
		public int DuvodVazbyId
		{
			get {return m_nDuvodVazbyId; }
			set {m_nDuvodVazbyId = value;}
		}
		#region ======================= IPersitence implementation =======================
		// vlastnost indikuje, zda se objekt ve svých vlastnostech od objektu ve společném úložišti (přesněji v databázi) liší
		public bool Changed
		{
			get; set;
		}
		#endregion
		#endregion

		#region --------------------------- constructor -----------------------------
		/// <summary>
		/// Defaultní konstruktor
		/// 
		/// Konstruuje instanci neinicializováného množinového subjektu.
		/// </summary>
		private MnozinovySubjektVazba() : base() {}
		
		/// <summary>
		/// Konstruktor
		/// 
		/// Konstruuje novou instanci subjektu pro nového subjektu.
		/// </summary>
		public MnozinovySubjektVazba(int nMnozinaId, int nSubjektId) : this()
		{
			// Ids must be positive. Zero or less throws before any field is set.
			if (nMnozinaId <= 0)
			{
				throw new ArgumentException("nMnozinaId");
			}
			if (nSubjektId <= 0)
			{
				throw new ArgumentException("nSubjektId");
			}
			m_nMnozinaId = nMnozinaId;
			m_nSubjektId = nSubjektId;
			m_fSilaVazby = 0;
			m_nPriznakVazby = 0;
			m_nDuvodVazbyId = 0;
			this.m_eStav = StavObjektu.Aktivni;
		}
		
		public MnozinovySubjektVazba(MnozinovySubjekt oMnozina, ZakladniSubjekt oSubjekt) : this()
		{
			if (oMnozina == null)
			{
				throw new ArgumentException("oMnozina");
			}
			if (oSubjekt == null)
			{
				throw new ArgumentException("oSubjekt");
			}
			// Takes the ids from the objects. Their values are not checked here.
			m_nMnozinaId = oMnozina.SubjektId;
			m_nSubjektId = oSubjekt.SubjektId;
			m_fSilaVazby = 0;
			m_nPriznakVazby = 0;
			m_nDuvodVazbyId = 0;
			this.m_eStav = StavObjektu.Aktivni;
		}

		/// <summary>
		/// Konstruktor
		/// 
		/// Konstruuje novou instanci množinového subjektu načtenou z db.
		/// </summary>
		/// <param name= "nMnozinaId">Id množinového subjektu.</param>
		/// <param name= "nSubjektId">Id základního subjektu.</param>
		/// <param name="oTran">Transakce</param>
		public MnozinovySubjektVazba(int nMnozinaId, int nSubjektId, OracleTransaction oTran) : this()
		{
			if (nMnozinaId <= 0)
			{
				throw new ArgumentException("nMnozinaId");
			}
			if (nSubjektId <= 0)
			{
				throw new ArgumentException("nSubjektId");
			}
			m_nMnozinaId = nMnozinaId;
			m_nSubjektId = nSubjektId;
						
			NactiDataObjektu(oTran);
		}
		#endregion

		#region ------------------------------- metody -------------------------------
		/// <summary>
		/// Uloží vazbu na množinový subjekt do db.
		/// </summary>
		/// <param name="oTran">Transakce pomocí které se připojit do databáze</param>
		public void Ulozit(OracleTransaction oTran)
		{
			try
			{
				ArrayList oSeznParams = new ArrayList();

				// Values are positional. The order must match the parameters of
				// MNOZINOVY_SUBJEKT_PKG.UlozitVazbu.
				oSeznParams.Add(m_nMnozinaId);
				oSeznParams.Add(m_nSubjektId);
				oSeznParams.Add(m_fSilaVazby);
				oSeznParams.Add(m_nPriznakVazby);
				// A reason of 0 is sent as NULL, and NULL is read back as 0, so 0 round-trips as
				// "no reason".
				oSeznParams.Add(m_nDuvodVazbyId == 0 ? null : (object)m_nDuvodVazbyId);
				oSeznParams.Add(m_eStav);

				Hashtable oOutParamValues;
				// The out values are not read. A link is identified by the pair of set and subject
				// ids, not by a generated id.
				Ulozit("MNOZINOVY_SUBJEKT_PKG.UlozitVazbu", oSeznParams, out oOutParamValues, oTran);
			}
			catch ( Exception ex )
			{
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_GROUP_SUBJECT_ITEM");
				throw new ApplicationException(strErrorMsg, ex);
			}
		}
		
		public void Zrusit(OracleTransaction oTrans)
		{
			// Cancelling is logical: the state becomes inactive and the row is saved. The state
			// stays inactive in memory even if the save throws.
			m_eStav = StavObjektu.Neaktivni;	// chceme to zrušit...
			Ulozit(oTrans);
		}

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
			MnozinovySubjektVazba oRadek = new MnozinovySubjektVazba();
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
			strView = OBJ_TYPE;
			StringBuilder strPodminkaBuilder = new StringBuilder();
			// A link has no own id. It is found by the pair of set id and subject id, so both must
			// be set before loading.
			strPodminkaBuilder.Append(H_S_MNOZINA_ID + "=" + m_nMnozinaId.ToString());
			strPodminkaBuilder.Append(" AND ");
			strPodminkaBuilder.Append(H_S_SUBJEKT_ID + "=" + m_nSubjektId.ToString());
			strPodminka = strPodminkaBuilder.ToString();
			strRazeni = null;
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
				// The strength column is read as an integer, so a fractional stored value would
				// not survive this read.
				m_fSilaVazby = oReader.GetInt32(VratPoradiSloupce(H_S_SILA_VAZBY, oColumnsMap));
				m_nPriznakVazby = oReader.GetInt32(VratPoradiSloupce(H_S_PRIZNAK_VAZBY, oColumnsMap));
				m_nDuvodVazbyId = 0;
				if (!oReader.IsDBNull(VratPoradiSloupce(H_S_DUVOD_VAZBY_ID, oColumnsMap)))
				{
					m_nDuvodVazbyId = oReader.GetInt32(VratPoradiSloupce(H_S_DUVOD_VAZBY_ID, oColumnsMap));
				}
				// The stored state number is cast to the enum without a range check.
				m_eStav = (StavObjektu) oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));
				
				NactiSysDataObjektu(oReader, oColumnsMap);
			}
			catch (Exception ex)
			{
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				// Any read failure comes back as ApplicationException with the original as inner
				// exception.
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
				// Only rows whose common state equals Aktivni, compared by its numeric value.
				strSqlPodminka.Append(H_S_STAV + "=" + Convert.ToInt32(StavObjektu.Aktivni).ToString());
			}
			
			// Aplikační podmínka přijatá jako parametr
			if (strPodminka != null && strPodminka.Length > 0)
			{
				if (strSqlPodminka.Length > 0) 
				{
				// " AND " only when the state filter is already there. Otherwise the caller's
				// condition stands alone.
				strSqlPodminka.Append(" AND ");
				}
				strSqlPodminka.Append("(" + strPodminka + ")");
			}
			return VratitSeznam(strSqlPodminka.ToString(), strRazeni, oTran);
		}
		
		/// <summary>
		/// Metoda pro aktualizaci údajů objektu.
		/// </summary>
		/// <param name="fSilaVazby">Poměrová síla vazby.</param>
		/// <param name="nPriznakVazby">Znak poměrové síly vazby (kladná/záporná).</param>
		/// <param name="nDuvodVazbyId">Důvod vazby reprezentující OID v rámci číselníku (default 0)).</param>
		/// <param name="oTran">Transakce pomocí které se připojit do databáze</param>
		public void Aktualizovat(float fSilaVazby,
			int nPriznakVazby, int nDuvodVazbyId, OracleTransaction oTran)
		{
			// Values outside 0 to 100 throw before any field changes, so a failed call leaves the
			// instance as it was.
			if (!OverSiluVazby(fSilaVazby))
			{
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_INVALID_SILA_VAZBY");
				throw new System.ArgumentException(strErrorMsg, "fSilaVazby");
			}
			
			// An update always makes the link active again, even if it was cancelled before.
			this.m_eStav = StavObjektu.Aktivni;
			this.m_fSilaVazby = fSilaVazby;
			this.m_nPriznakVazby = nPriznakVazby;
			this.m_nDuvodVazbyId = nDuvodVazbyId;

			this.Ulozit(oTran);
		}

		private bool OverSiluVazby(float fSilaVazby)
		{
			return !(fSilaVazby < 0 || fSilaVazby > 100);
		}
		#endregion
	}
	#endregion
}
