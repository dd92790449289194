using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;
using System.Text;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	#region ========================== NavrhPrvekMS =========================
	/// <summary>
	/// Návrh na změnu v množinovém subjektu viz vazba.
	/// </summary>
	public class NavrhPrvekMS : DbData
	{
		#region ------------------------------- enum -------------------------------
		/// <summary>
		/// Navrhovaná akce.
		/// </summary>
		public enum NavrhovanaAkce
		{
			/// <summary>
			/// These numbers are written to and read from the database as plain integers. Changing
			/// them changes the meaning of stored rows.
			/// </summary>
			Pridat = 1,
			Odstranit = 2,
			Zmenit = 3
		}

		/// <summary>
		/// Stav návrhu.
		/// </summary>
		public enum StavNavrhu
		{
			/// <summary>
			/// Stored as integers like NavrhovanaAkce, so the values must stay fixed.
			/// </summary>
			Vlozen = 1,
			Vyresen = 2,
			Zrusen = 3
		}
		#endregion
		#region ------------------------------- constants ------------------------------
		private const string OBJ_TYPE = "NAVRHPRVEKMS";

		public const string H_S_NAVRH_ID = "NAVRHID";
		public const string H_S_AKCE_ID = "AKCEID";
		public const string H_S_ZAKLADNI_SUBJEKT_ID = "ZAKLADNISUBJEKTID";
		public const string H_S_MNOZINOVY_SUBJEKT_ID = "MNOZINOVYSUBJEKTID";
		public const string H_S_ZAKLADNI_SUBJEKT_NAZEV = "ZAKLADNISUBJEKTNAZEV";
		public const string H_S_MNOZINOVY_SUBJEKT_NAZEV = "MNOZINOVYSUBJEKTNAZEV";
		public const string H_S_POZNAMKA = "POZNAMKA";
		public const string H_S_AUTOR_NAZEV = "AUTORNAZEV";
		public const string H_S_RESITEL_NAZEV = "RESITELNAZEV";
		public const string H_S_STAV_ID = "STAVID";
		#endregion
		#region ------------------------------- variables -------------------------------
		private int m_nNavrhId;				// OID
		private NavrhovanaAkce m_eAkceId;	// OID
		private int m_nMnozinovySubjektId;  // OID mnozinoveho subjektu
		private int m_nZakladniSubjektId;	// OID zakladniho subjektu
		private string m_strPoznamka;		// poznamka
		private StavNavrhu m_eStavNavrhu;
		private string m_strResitelNazev;
		private string m_strAutorNazev;
		#endregion
		#region -------------------------- properties/events ---------------------------
		public int NavrhId
		{
			get { return m_nNavrhId; }
		}
		
		public NavrhovanaAkce Akce
		{
			get { return m_eAkceId; }
		}
		
		public int MnozinovySubjektId
		{
			get { return m_nMnozinovySubjektId; }
		}
		
		public int ZakladniSubjektId
		{
			get { return m_nZakladniSubjektId; }
		}
		
		public string Poznamka
		{
			get { return m_strPoznamka; }
			set { m_strPoznamka = value; }
		}
		
		public string AutorNazev
		{
			get { return m_strAutorNazev; }
			set { m_strAutorNazev = value; }
		}
		
		public string ResitelNazev
		{
			get { return m_strResitelNazev; }
			set { m_strResitelNazev = value; }
		}
		
		public StavNavrhu Stav
		{
			get	{ return m_eStavNavrhu; }
		}
		#endregion
		#region --------------------------- constructor -----------------------------
		/// <summary>
		/// Default konstruktor
		/// </summary>
		public NavrhPrvekMS() : base() {}
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="eAkceId">ID navrhovane akce</param>
		/// <param name="nMnozinovySubjektId">ID mnozinoveho subjektu</param>
		/// <param name="nZakladniSubjektId">ID zakladniho subjektu</param>
		public NavrhPrvekMS(NavrhovanaAkce eAkceId, int nMnozinovySubjektId,
			int nZakladniSubjektId)
		{
			m_eAkceId = eAkceId;
			m_nMnozinovySubjektId = nMnozinovySubjektId;
			m_nZakladniSubjektId = nZakladniSubjektId;
			m_eStavNavrhu = StavNavrhu.Vlozen;
			// Empty strings, not null, match what a load of NULL columns gives.
			m_strPoznamka = "";
			m_strAutorNazev = "";
			m_strResitelNazev = "";
		}

		/// <summary>
		/// Konstruktor pro nacteni z db
		/// </summary>
		/// <param name="nNavrhId">ID navrhu</param>
		/// <param name="oTrans">Transakce</param>
		public NavrhPrvekMS(int nNavrhId, OracleTransaction oTrans) : this()
		{
			// Zero or less cannot name a stored proposal.
			if (nNavrhId <= 0)
			{
				throw new ArgumentException("nNavrhId");
			}
			m_nNavrhId = nNavrhId;

			NactiDataObjektu(oTrans);
		}
		#endregion
		#region ------------------------------- metody -------------------------------
		/// <summary>
		/// Ulozeni navrhu do db
		/// </summary>
		/// <param name="oTrans">Transakce pomocí které se připojit do databáze</param>
		public void Ulozit(OracleTransaction oTrans)
		{
			// The order of Add calls must match the parameters of NAVRH_PRVEK_MS_PKG.Ulozit. Enums
			// are sent as their integer values.
			ArrayList oSeznParams = new ArrayList();
			oSeznParams.Add(m_nNavrhId);
			oSeznParams.Add((int) m_eAkceId);
			oSeznParams.Add(m_nMnozinovySubjektId);
			oSeznParams.Add(m_nZakladniSubjektId);
			oSeznParams.Add(m_strAutorNazev);
			oSeznParams.Add(m_strResitelNazev);
			oSeznParams.Add((int) m_eStavNavrhu);
			oSeznParams.Add(m_strPoznamka);

			try
			{
				Hashtable oOutParamValues;
				Ulozit("NAVRH_PRVEK_MS_PKG.Ulozit", oSeznParams, out oOutParamValues, oTrans);
				// The id returned by the procedure is kept, so later saves of this instance send
				// it.
				m_nNavrhId = Convert.ToInt32(oOutParamValues["ANAVRHID"]);
			}
			catch (Exception ex)
			{
				// Any failure, including a missing out value, is wrapped in ApplicationException
				// with the original inside.
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BUSINESS");
				throw new ApplicationException(strErrorMsg, ex);
			}
		}
		
		/// <summary>
		/// Zruseni navrhu - ulozeni do db se stavem zruseny
		/// </summary>
		/// <param name="oTrans">Transakce</param>
		public void Zrusit(OracleTransaction oTrans)
		{
			// The state is set before saving and is not restored if the save throws.
			m_eStavNavrhu = StavNavrhu.Zrusen;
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
			NavrhPrvekMS oRadek = new NavrhPrvekMS();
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
			strPodminka = "NAVRHID=" + m_nNavrhId;
			strRazeni = null;
		}

		/// <summary>
		/// Z aktualního čtecího bufferu přečte data objektu a předá je do instance
		/// </summary>
		/// <param name="oReader"></param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			m_nNavrhId = oReader.GetInt32(VratPoradiSloupce(H_S_NAVRH_ID, oColumnsMap));
			m_eAkceId = (NavrhovanaAkce) oReader.GetInt32(VratPoradiSloupce(H_S_AKCE_ID, oColumnsMap));
			m_nMnozinovySubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_MNOZINOVY_SUBJEKT_ID, oColumnsMap));
			m_nZakladniSubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_ZAKLADNI_SUBJEKT_ID, oColumnsMap));
			// NULL text columns become empty strings, so these properties are not null after a
			// load.
			m_strPoznamka = "";
			if (!oReader.IsDBNull(VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap)))
			{
				m_strPoznamka = oReader.GetString(VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap));
			}
			m_strAutorNazev = "";
			if (!oReader.IsDBNull(VratPoradiSloupce(H_S_AUTOR_NAZEV, oColumnsMap)))
			{
				m_strAutorNazev = oReader.GetString(VratPoradiSloupce(H_S_AUTOR_NAZEV, oColumnsMap));
			}
			m_strResitelNazev = "";
			if (!oReader.IsDBNull(VratPoradiSloupce(H_S_RESITEL_NAZEV, oColumnsMap)))
			{
				m_strResitelNazev = oReader.GetString(VratPoradiSloupce(H_S_RESITEL_NAZEV, oColumnsMap));
			}
			// The stored number is cast without checking, so an unknown value gives an unnamed
			// enum member.
			m_eStavNavrhu = (StavNavrhu) oReader.GetInt32(VratPoradiSloupce(H_S_STAV_ID, oColumnsMap));
			// Only a cancelled proposal counts as inactive for the common state. A resolved one
			// stays active.
			m_eStav = (m_eStavNavrhu == StavNavrhu.Zrusen) ? StavObjektu.Neaktivni : StavObjektu.Aktivni;

			NactiSysDataObjektu(oReader, oColumnsMap);
		}
		
		/// <summary>
		/// Oznaceni navrhu za vyresen
		/// </summary>
		/// <param name="oTrans">Transakce</param>
		public void Vyresit(OracleTransaction oTrans)
		{
			// Same order as Zrusit: the state changes first, then the save.
			m_eStavNavrhu = StavNavrhu.Vyresen;
			Ulozit(oTrans);
		}

		/// <summary>
		/// Pomocná funkce pro načítání objektů
		/// 
		/// Hlavní applikační logikou prostřednictvím parametrů strPodminka, strRazeni se získá seznam návrhů.
		/// </summary>
		/// <param name="strPodminka">Podmínka pro sql dotaz.</param>
		/// <param name="strRazeni">Řazení pro sql dotaz, default H_S_VYTVORENO_KDY ASC.</param>
		/// <returns>ArrayList instancí</returns>
		public static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		
		/// <summary>
		/// Načte z db navrhy dle zadaných parametrů
		/// </summary>
		/// <param name="dtOd">Čas návrhu od.</param>
		/// <param name="dtDo">Čas návrhu do.</param>
		/// <param name="strPodminka">Podmínka pro sql dotaz.</param>
		/// <param name="strRazeni">Řazení pro sql dotaz, default H_S_VYTVORENO_KDY ASC.</param>
		/// <returns>ArrayList instancí</returns>
		public static System.Collections.ICollection VratitSeznam(DateTime dtOd, DateTime dtDo,
			string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			/// aplikační podmínka - časová oblast
			StringBuilder strSqlPodminka = new StringBuilder();
			// The end date moves to the next midnight, so proposals created at any time on the
			// last day are included. An end of 09:30 becomes midnight at the start of the
			// following day.
			strSqlPodminka.Append(Utils.OraDateBetweenSubQuery(H_S_VYTVORENO_KDY, dtOd.Date, dtDo.AddDays(1).Date));

			/// aplikační podmínka přijatá jako parametr
			if (strPodminka != null && strPodminka.Length > 0)
			{
				strSqlPodminka.Append(" AND ");
				// The caller's condition is put in parentheses after the date range. A null or
				// empty condition adds nothing.
				strSqlPodminka.Append("(" + strPodminka + ")");
			}

			return VratitSeznam(strSqlPodminka.ToString(), strRazeni, oTran);
		}
		#endregion
	}
	#endregion
}
