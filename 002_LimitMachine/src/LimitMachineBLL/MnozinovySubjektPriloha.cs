using System;
using System.Collections;
using System.Data.OracleClient;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	#region ========================== MnozinovySubjektPriloha ==========================
	/// <summary>
	/// Příloha množinového subjektu.
	/// </summary>
	[Serializable()]
	public class MnozinovySubjektPriloha : DbData
	{
		#region ------------------------------- constants ------------------------------
		/// <summary>
		/// View or table name read by the base class for this type, both for a single row and for
		/// lists.
		/// </summary>
		private const string OBJ_TYPE = "MNOZINOVYSUBJEKTPRILOHA";

		public const string H_S_MNOZINOVY_SUBJEKT_PRILOHA_ID = "MNOZINOVYSUBJEKTPRILOHAID";
		public const string H_S_SUBJEKT_ID = "SUBJEKTID";
		public const string H_S_PRILOHA_ID = "PRILOHAID";
		public const string H_S_STATUS = "STATUS";
		#endregion

		#region ------------------------------- variables -------------------------------
		private int m_nMnozinovySubjektPrilohaId;
		private int m_nSubjektId;
		private int m_nPrilohaId;
		// 1 - aktivní | 0 - neaktivní
		private int m_nStatus;
		#endregion

		#region -------------------------- properties/events ---------------------------
		public int MnozinovySubjektPrilohaId
		{
			get { return m_nMnozinovySubjektPrilohaId; }
		}

		public int SubjektId
		{
			get { return m_nSubjektId; }
		}

		public int PrilohaId
		{
			get { return m_nPrilohaId; }
		}

		public int Status
		{
			get { return m_nStatus; }
		}

		public bool IsValid
		{
			// Only status 1 counts as valid. Any other stored value, not just 0, gives false.
			get { return (m_nStatus == 1); }
		}
		#endregion

		#region --------------------------- constructor -----------------------------
		/// <summary>
		/// Defaultní konstruktor
		/// 
		/// Konstruuje instanci s neinicializovanými proměnnými.
		/// </summary>
		public MnozinovySubjektPriloha() : base() { }
		
		/// <summary>
		/// Konstruktor
		/// 
		/// Konstruuje novou instanci pro novou přílohu.
		/// </summary>
		public MnozinovySubjektPriloha(
			int nSubjektId, int nPrilohaId) : this()
		{
			m_nMnozinovySubjektPrilohaId = 0;
			m_nSubjektId = nSubjektId;
			m_nPrilohaId = nPrilohaId;
			m_nStatus = 1;
		}

		/// <summary>
		/// Konstruktor
		/// 
		/// Konstruuje instanci s načtenou hodnotou z db.
		/// </summary>
		/// <param name="nMnozinovySubjektPrilohaId">Id.</param>
		/// <param name="oTrans">Transakce.</param>
		public MnozinovySubjektPriloha(int nMnozinovySubjektPrilohaId, OracleTransaction oTrans) : this()
		{
			// An id of zero or less cannot name a stored row. Zero is what a new, unsaved instance
			// carries.
			if (nMnozinovySubjektPrilohaId <= 0)
			{
				throw new System.ArgumentException("nMnozinovySubjektPrilohaId");
			}
			m_nMnozinovySubjektPrilohaId = nMnozinovySubjektPrilohaId;
			NactiDataObjektu(oTrans);
		}
		#endregion
		#region ------------------------------- metody -------------------------------
		/// <summary>
		/// Metoda pro uložení instance objektu do db.
		/// </summary>
		/// <param name="oTrans">Transakce pomocí které se připojit do databáze.</param>
		public void Ulozit(OracleTransaction oTrans)
		{
			// The list has no names, so the order of the Add calls is what matches values to the
			// procedure's parameters. Keep it in step with the procedure.
			ArrayList oSeznParams = new ArrayList();
			oSeznParams.Add(m_nMnozinovySubjektPrilohaId);
			oSeznParams.Add(m_nSubjektId);
			oSeznParams.Add(m_nPrilohaId);
			oSeznParams.Add(m_nStatus);
			try
			{
				Hashtable hashOutParamValues;
				Ulozit("MNOZINOVY_SUBJEKT_PRILOHA_PKG.Ulozit", oSeznParams, out hashOutParamValues, oTrans);
				// Writes back the id returned by the stored procedure, so a later save of this
				// instance sends that id and not 0.
				m_nMnozinovySubjektPrilohaId = Convert.ToInt32(hashOutParamValues["AMNOZINOVYSUBJEKTPRILOHAID"]);
			}
			catch (Exception ex)
			{
				// Any failure, including a missing or unconvertible out value, reaches the caller
				// as ApplicationException with the original as inner exception.
				string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BUSINESS");
				throw new ApplicationException(strErrorMsg, ex);
			}
		}
		/// <summary>
		/// Metoda pro zrušení objektu (změna stavu z aktivního na neaktivní).
		/// </summary>
		/// <param name="oTrans">Transakce pomocí které se připojit do databáze.</param>
		public void Zrusit(OracleTransaction oTrans)
		{
			// Removal is logical: the row stays and its status becomes 0. The status changes
			// before saving, so it stays 0 in memory even if the save throws.
			m_nStatus = 0;
			Ulozit(oTrans);
		}
		#region Native data object storage implementation
		internal static new DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			MnozinovySubjektPriloha oMnozinoveSubjektyPrilohy = new MnozinovySubjektPriloha();
			oMnozinoveSubjektyPrilohy.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oMnozinoveSubjektyPrilohy;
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

			// The row is found by id only, so the id must be set before loading.
			strPodminka = "MNOZINOVYSUBJEKTPRILOHAID = " + m_nMnozinovySubjektPrilohaId;
			strRazeni = null;
		}

		/// <summary>
		/// Z aktualního čtecího bufferu přečte data objektu a předá je do instance
		/// </summary>
		/// <param name="oReader"></param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			m_nMnozinovySubjektPrilohaId = oReader.GetInt32(
				VratPoradiSloupce(H_S_MNOZINOVY_SUBJEKT_PRILOHA_ID, oColumnsMap));
			m_nSubjektId = oReader.GetInt32(
				VratPoradiSloupce(H_S_SUBJEKT_ID, oColumnsMap));
			m_nPrilohaId = oReader.GetInt32(
				VratPoradiSloupce(H_S_PRILOHA_ID, oColumnsMap));
			m_nStatus = oReader.GetInt32(
				VratPoradiSloupce(H_S_STATUS, oColumnsMap));
		
			NactiSysDataObjektu(oReader, oColumnsMap);
		}
	
		/// <summary>
		/// Pomocná funkce pro načítání objektů
		/// 
		/// Hlavní applikační logikou prostřednictvím parametrů strPodminka, strRazeni se získá seznam příloh.
		/// </summary>
		/// <param name="strPodminka">Podmínka pro sql dotaz.</param>
		/// <param name="strRazeni">Řazení pro sql dotaz.</param>
		/// <returns>ArrayList instancí</returns>
		private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		#endregion
		#region Business methods
		/// <summary>
		/// Metoda pro načtení seznamu příloh množinového subjektu.
		/// </summary>
		/// <param name="nSubjektId">Id subjektu.</param>
		/// <returns>ArrayList instancí</returns>
		public static ArrayList VratitSeznamProMnozinovySubjekt(int nSubjektId)
		{
			System.Text.StringBuilder oPodminkaBuilder = new System.Text.StringBuilder();
			oPodminkaBuilder.Append("SUBJEKTID=" + nSubjektId);
			// Sorted by creation time and read with no transaction.
			return VratitSeznam(oPodminkaBuilder.ToString(), H_S_VYTVORENO_KDY, null);
		}
		
		/// <summary>
		/// Načte všechny objekty dle zadaných parametrů.
		/// </summary>
		/// <param name="strPodminka">Podmínka pro sql dotaz.</param>
		/// <param name="strRazeni">Řazení pro sql dotaz, default H_S_VYTVORENO_KDY ASC.</param>
		/// <returns>ArrayList instancí</returns>
		public static System.Collections.ICollection VratitSeznam(DateTime dtOd, DateTime dtDo,
			string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			System.Text.StringBuilder oPodminkaBuilder = new System.Text.StringBuilder();
			// Both ends are cut to midnight and the end moves one day on, so the whole last day is
			// covered. An end of 09:30 on some day becomes midnight at the start of the next day.
			oPodminkaBuilder.Append(Utils.OraDateBetweenSubQuery(H_S_VYTVORENO_KDY, dtOd.Date, dtDo.AddDays(1).Date));
			
			/// aplikační podmínka přijatá jako parametr
			if (strPodminka != null && strPodminka.Length > 0)
			{
				oPodminkaBuilder.Append(" AND ");
				// The caller's condition is wrapped in parentheses so an OR inside it stays under
				// the date range. A null or empty condition adds nothing.
				oPodminkaBuilder.Append("(" + strPodminka + ")");
			}

			return VratitSeznam(oPodminkaBuilder.ToString(), strRazeni, oTran);
		}
		#endregion
		#endregion
	}
	#endregion
}
