using System;
using System.Data;
using System.Data.OracleClient;
using System.Collections;

using System.Text;

using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// Třída definující Limit. Je zde uchováváno několik instancí definic limitů
	/// (týkajících se daného subjektu) v závislosti na tom jak probíhá schvalování.
	/// V každé instanci jsou uloženy informace o Omezení, Platnost Od, Platnost DO,
	/// Valididitě a Maturitě. V závislosti na stav (viz. SMVZ_Pausal_Limits.Stav)
	/// již bud probranéhdo u schválené ci zamítnuté.
	/// </summary>
	/// 
	[Serializable]
	public class Limit : DbData, IPersistence, ICloneable
	{
		#region ..Constants..

		/// <summary>
		/// Used both as the name of the view read by GetReaderParam and as the source name for the
		/// list queries.
		/// </summary>
		protected const string OBJ_TYPE = "LIMIT";
		/// <summary>Id uloženého limitu. Klíč v tabulce Limit</summary>
		public const string H_S_LIMIT_ID = "LIMITID";
		/// <summary>Id složky (smlouvy) ze které tento limit vznikl</summary>
		public const string H_S_SLOZKA_ID = "SLOZKAID"; 
		/// <summary>Id uzlu definujicího strukturu limitu. Klíč </summary>
		public const string H_S_SUZEL_ID = "SUZELID"; 
		/// <summary>Příznak, že SUzel je použit pro stanovení limitu</summary>
		public const string H_S_PUZEL_ID = "PUZELID"; 
		/// <summary>Id druhu limitu, na kterém tato uložená definice XML
		/// limitu záleží</summary>
		public const string H_S_DRUH_LIMITU_ID = "DRUHLIMITUID"; 
		/// <summary>Typ angažovanosti limitu. Má určující vliv na konečný 
		/// výpočet limitu, pokud je stanoven na více než P-uzlech. </summary>
		public const string H_S_TYP_ANGAZOVANOSTI_ID ="TYPANGAZOVANOSTIID"; 
		/// <summary>Vlafní výše limitu nebo počet uvěrovaných instrumentů
		/// v závislosti na DruhLimitu </summary>
		public const string H_S_OMEZENI = "OMEZENI"; 
		/// <summary>Měna v níž vyjauřuje Omezeni</summary>
		public const string H_S_MENA_ID = "MENAID"; 
		/// <summary>Od platného dne je nově vytažený limit evaluován a použit jako limit</summary>
		public const string H_S_PLATNOST_OD = "PLATNOSTOD"; 
		/// <summary>Do dne kdy tento limit bude použit pro evaluací limitu</summary>
		public const string H_S_PLATNOST_DO = "PLATNOSTDO"; 
		/// <summary>Délka validity limitu. Vstupuje do CreditChecku instrumentů.
		/// Při CC instrumentu jsou odečteny pouze instrumenty, kterým ještě nevyprši
		/// datum validity nová litmity</summary>
		public const string H_S_VALIDITA_MESICE = "VALIDITAMESICE"; 
		/// <summary>S jakým datem datem bude limit dokončen</summary>
		public const string H_S_VALIDITA_DATUM = "VALIDITADATUM"; 
		/// <summary>Doba, po kterou mohou být po kompletní příjetí nového Limitu vytvářeny
		/// individualní limity. Z technických důvodů není Maximum délka implementována.</summary>
		public const string H_S_MATURITA_MESICE = "MATURITAMESICE"; 
		/// <summary>S jakým datem datem bude limit dokončen</summary>
		public const string H_S_MATURITA_DATUM = "MATURITADATUM"; 
		/// <summary>Zda limit má být exportován do systému</summary>
		public const string H_S_EXPORTOVAT ="EXPORTOVAT"; 
		/// <summary>Zda je třeba kontrolovat stav vůči subjektům pro vytvoření kolen</summary>
		public const string H_S_KONTROLOVAT = "KONTROLOVAT"; 
		public const string H_S_DEFAULT = "DEFAULTFLAG"; // DEFAULTNÍ limit
		public const string H_S_STAV_ID = "STAVID"; // Stav limitu

		#endregion

		#region ..Types..

		/// <summary>
		/// The numeric values are stored in STAVID and are written as literals into query
		/// conditions below, so renumbering them changes which stored rows match.
		/// </summary>
		public enum StavLimitu 
		{
			Simulovan = 1, 
			Rezervovan = 2,
			Zrusen = 3,
			Schvalen = 4,
			Aktivovan = 5
		}


		#endregion

		#region ..Data fileds..

		/// <summary>Id definice uloženého limitu</summary>
		protected int m_nLimitId = 0;
		/// <summary>Reference SUzel v rámci definice limitu. P-uzel v rámci definice je pouze jeden</summary>
		protected int m_nSUzelId = 0;
		/// <summary>P-Uzel v rámci definice jeden</summary>
		protected int m_nPUzelId = 0;
		/// <summary>Druh limitu ke kterému se definice limitu vztahuje</summary>
		protected int m_nDruhLimituId = 0;
		/// <summary>Na jakoe typ angažovanosti je stanoven limit</summary>
		protected int m_nTypAngazovanostiId = 0;
		/// <summary>Výše limitu </summary>
		protected decimal m_decOmezeni = decimal.Zero;
		/// <summary>Měna limitu</summary>
		protected int m_nMenaId = 0;
		/// <summary>Platnost limitu Od</summary>
		protected DateTime m_dtPlatnostOd = DateTime.MinValue;
		/// <summary>Platnost limitu Do</summary>
		protected DateTime m_dtPlatnostDo;
		/// <summary>Platnosdt VYplyva z platnoOd a platnostDO?!?!  
		/// Validita instrumentu</summary>
		protected int m_nValidita = 0; 
		/// <summary>S jakým datem je validita ukptčena</summary>
		protected DateTime m_dtValidita;
		/// <summary>Maximální doba, po kterou je nový limit funkční s tím, že mohou být 
		/// v této době vznikat individuální limity.</summary>
		protected int m_nMaturita = 0; 
		/// <summary>S jakým datem je maturita ukončena</summary>
		protected DateTime m_dtMaturita;
		/// <summary>Zda limit má být evaluován</summary>
		protected bool m_bExportovat = false; 
		/// <summary>Zda kolena vůči subjektům se mají kontrolovat</summary>
		protected bool m_bKontrolovat = false; 
		/// <summary>Definice Defaultního limitu</summary>
		protected bool m_bDefault = false; 
		/// <summary>Smlouva v rámci které vznikla tato definice limitu</summary>
		protected int m_nSlozkaId = 0;
		/// <summary>Stav v němž se definice uloženého limitu nachází</summary>
		protected Limit.StavLimitu m_eStavLimitu;

		#endregion

		#region ..Properties..
		/// <summary>Id definice uloženého limitu</summary>
		public int LimitId
		{
			// LimitId has no setter; it changes only by loading or by the id returned on the first
			// save.
			get{ return m_nLimitId; }
		}
		/// <summary>Reference SUzel v rámci definice limitu. P-uzel v rámci definice je pouze jeden</summary>
		public int SUzelId
		{
			get{ return m_nSUzelId; }
		}
		/// <summary>P-Uzel v rámci definice jeden</summary>
		public int PUzelId
		{
			get{ return m_nPUzelId; }
		}
		/// <summary>Druh limitu ke kterému se definice limitu vztahuje</summary>
		public int DruhLimituId
		{
			get{ return m_nDruhLimituId; }
			set{ m_nDruhLimituId = value; }
		}
		/// <summary>Na jakoe typ angažovanosti je stanoven limit</summary>
		public int TypAngazovanostiId
		{
			get{ return m_nTypAngazovanostiId; }
			set{ m_nTypAngazovanostiId = value; }
		}
		/// <summary>Výše limitu </summary>
		public decimal Omezeni
		{
			get{ return m_decOmezeni; }
		}
		/// <summary>Měna limitu</summary>
		public int MenaId
		{
			get{ return m_nMenaId; }
		}
		/// <summary>Platnost limitu Od</summary>
		public DateTime PlatnostOd
		{
			get{ return m_dtPlatnostOd; }
		}
		/// <summary>Platnost limitu Do</summary>
		public DateTime PlatnostDo
		{
			get{ return m_dtPlatnostDo; }
		}
		/// <summary>Platnosdt VYplyva z platnoOd a platnostDO?!?!  
		/// Validita instrumentu</summary>
		public int ValiditaMesice
		{
			get{ return m_nValidita; }
			set{ m_nValidita = value; }
		}
		/// <summary>Maximální doba, po kterou je nový limit funkční s tím, že mohou být 
		/// v této době vznikat individuální limity.</summary>
		public int MaturitaMesice
		{
			get{ return m_nMaturita; }
			set{ m_nMaturita = value; }
		}
		/// <summary>S jakým datem je validita ukptčena</summary>
		public DateTime ValiditaDatum
		{
			get{ return m_dtValidita; }
			set{ m_dtValidita = value; }
		}
		/// <summary>S jakým datem je maturita ukončena</summary>
		public DateTime MaturitaDatum
		{
			get{ return m_dtMaturita; }
			set{ m_dtMaturita = value; }
		}
		/// <summary>Zda limit má být evaluován</summary>
		public bool Exportovat
		{
			get{ return m_bExportovat;}
			set{ m_bExportovat = value; }
		}
		/// <summary>Zda kolena vůči subjektům se mají kontrolovat</summary>
		public bool Kontrolovat
		{
			get{ return m_bKontrolovat;}
			set{ m_bKontrolovat = value; }
		}
		/// <summary>Definice Defaultního limitu</summary>
		public bool IsDefault
		{
			get{ return m_bDefault;}
			set{ m_bDefault = value; }
		}
		/// <summary>Smlouva v rámci které vznikla tato definice limitu</summary>
		public int SlozkaId
		{
			get{ return m_nSlozkaId; }
			set{ m_nSlozkaId = value; }
		}
		/// <summary>Stav v němž se definice uloženého limitu nachází</summary>
		public Limit.StavLimitu Stav
		{
			get{ return m_eStavLimitu;}
		}

		#endregion
		
		#region ..Constructors..
		//-----------------------
		protected Limit() { }
		/// <summary>Parametricky konstruktor. Ze zadaného ID načte info o limitu.</summary>
		/// <param name="nLimitID">ID limitu</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		public Limit(int nLimitId, OracleTransaction oTran)
		{
			// Zero and negative ids are rejected; an id of 0 is reserved for an instance that has
			// not been saved yet.
			if( !(nLimitId > 0) )
				throw new ArgumentException("nLimitId");

			m_nLimitId = nLimitId;
			// Loading uses the view and condition supplied by GetReaderParam.
			NactiDataObjektu(oTran);
		} // constructor
		#endregion
		
		#region ..Instance methods..

		public virtual void Ulozit(OracleTransaction oTrans)
		{
			try
			{
				// Kontrola plyatnosti uchovane v DB
				ParamCheck(oTrans);

				// The values carry no names, so their order is what binds them to the parameters
				// of LIMIT_PKG.Ulozit; adding, removing or reordering an entry shifts every value
				// after it.
				ArrayList oParams = new ArrayList();
				oParams.Add(m_nLimitId);
				// A SlozkaId of 0 is written as a database null, and loading turns a null back
				// into 0, so 0 means "no contract" in both directions.
				oParams.Add(m_nSlozkaId == 0 ? null : (object)m_nSlozkaId);
				oParams.Add(m_nSUzelId);
				oParams.Add(m_nPUzelId);
				oParams.Add(m_nDruhLimituId);
				oParams.Add(m_nTypAngazovanostiId);
				oParams.Add(m_decOmezeni);
				oParams.Add(m_nMenaId);
				oParams.Add(m_dtPlatnostOd);
				oParams.Add(m_dtPlatnostDo);
				oParams.Add(m_nValidita);
				oParams.Add(m_nMaturita);
				oParams.Add(m_dtValidita);
				oParams.Add(m_dtMaturita);
				oParams.Add(m_bExportovat);
				oParams.Add(m_bKontrolovat);
				oParams.Add(m_bDefault);
				oParams.Add((int)m_eStavLimitu);

				Hashtable oOutputPars;
				base.Ulozit("LIMIT_PKG.Ulozit", oParams, out oOutputPars, oTrans);
				// An id of 0 means the row is new; the id assigned by the package comes back in
				// the output parameter ALIMITID and is kept on the instance, so the next Ulozit
				// updates the same row.
				if (m_nLimitId == 0)
					m_nLimitId = Convert.ToInt32(oOutputPars["ALIMITID"]);
			}
			catch(Exception ex)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_LIMIT");
				throw new ApplicationException(strMsg, ex);
			}
		}

		public void Zrusit(OracleTransaction oTran)
		{
			// The state is changed before saving, so if Ulozit throws, the instance keeps Zrusen
			// although the stored row still has its previous state.
			m_eStavLimitu = Limit.StavLimitu.Zrusen;
			Ulozit(oTran);
		}

		/// <summary>Metoda provádí jednoduchou kontrrolu, zda datumy OD a DO nejsou přehozeny
		/// (vrací chybu v případě "chyby")</summary>
		/// <param name="oTrans">Transakce</param>
		private void ParamCheck(OracleTransaction oTrans)
		{
			// Equal dates pass, so a limit valid for a single day is allowed; only reversed dates
			// are rejected.
			if (m_dtPlatnostOd > m_dtPlatnostDo)
				throw new ArgumentException(ResManager.VratHlaskuVyjimky("EX_MSG_LIMIT_PARAM"));
		}
		#endregion

		#region ..Static methods..

		/// <summary>Metoda vytvoří a naplní instanci tétho třídy aktuální řádkem předaného 
		/// čtecího datového prostoru </summary>
		/// <param name="oReader">Datový prostor, ze kterého jsou informace v naplňované instanci získány.</param>
		/// <param name="oColumsMap">Mapování sloupců datového prostru</param>
		/// <returns>Naplněná instance.</returns>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap) 
		{ 
			// The protected constructor leaves every field at its default until the reader row
			// fills it.
			Limit oLimit = new Limit();
			oLimit.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oLimit; 		
		} 
		#endregion

		#region ..Instance methods..
		
		/// <summary>Metoda naplní parametry potřebné pro získání dat třídy ze zdroje dat. </summary>
		/// <param name="strView">Název pohledu, ze kterého jsou informace získávány </param>
		/// <param name="strPodminka">Podmínka, mocí které jsou získávány jen některé záznamy ze zdroje.</param>
		/// <param name="strRazeni">řazení záznamů</param>
		protected override void GetReaderParam(out string strView,out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			// The condition is plain SQL text, for example "LIMITID=42".
			strPodminka = H_S_LIMIT_ID + "=" + m_nLimitId;
			strRazeni = null;
		}

		/// <summary>Metoda volaná ze statické metody NactiDataObjektu. Naplní daty, 
		/// které získá z aktuálního řádku naplňovanou instanci.</summary>
		/// <param name="oReader">Datový prostor, ze kterého jsou informace v naplňované instanci získány.</param>
		/// <param name="oColumnsMap">Mapování sloupců datového prostoru.</param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try
			{
				m_nLimitId = oReader.GetInt32(VratPoradiSloupce(H_S_LIMIT_ID, oColumnsMap));
				m_nSUzelId = oReader.GetInt32(VratPoradiSloupce(H_S_SUZEL_ID, oColumnsMap));
				m_nPUzelId = oReader.GetInt32(VratPoradiSloupce(H_S_PUZEL_ID, oColumnsMap)); 
				m_nDruhLimituId = oReader.GetInt32(VratPoradiSloupce(H_S_DRUH_LIMITU_ID, oColumnsMap));
				m_nTypAngazovanostiId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_ANGAZOVANOSTI_ID, oColumnsMap));
				m_decOmezeni = oReader.GetDecimal(VratPoradiSloupce(H_S_OMEZENI, oColumnsMap));
				m_nMenaId = oReader.GetInt32(VratPoradiSloupce(H_S_MENA_ID, oColumnsMap));
				// The time of day is dropped, so the validity bounds are whole days.
				m_dtPlatnostOd = oReader.GetDateTime( VratPoradiSloupce(H_S_PLATNOST_OD, oColumnsMap)).Date;
				m_dtPlatnostDo = oReader.GetDateTime(VratPoradiSloupce(H_S_PLATNOST_DO, oColumnsMap)).Date;
				m_nValidita = oReader.GetInt32(VratPoradiSloupce(H_S_VALIDITA_MESICE, oColumnsMap)); 
				m_nMaturita = oReader.GetInt32(VratPoradiSloupce(H_S_MATURITA_MESICE, oColumnsMap));
				m_dtValidita = oReader.GetDateTime(VratPoradiSloupce(H_S_VALIDITA_DATUM, oColumnsMap)).Date;
				m_dtMaturita = oReader.GetDateTime(VratPoradiSloupce(H_S_MATURITA_DATUM, oColumnsMap)).Date;
				// The flags are stored as numbers; any non-zero value reads as true.
				m_bExportovat = Convert.ToBoolean(oReader.GetInt32(VratPoradiSloupce(H_S_EXPORTOVAT, oColumnsMap)));
				m_bKontrolovat = Convert.ToBoolean(oReader.GetInt32( VratPoradiSloupce(H_S_KONTROLOVAT, oColumnsMap)));
				m_bDefault = Convert.ToBoolean(oReader.GetInt32(VratPoradiSloupce(H_S_DEFAULT, oColumnsMap)));
				m_nSlozkaId = 0;
				// SLOZKAID may be null; it is then left at 0, which Ulozit writes back as null.
				if(!oReader.IsDBNull(VratPoradiSloupce(H_S_SLOZKA_ID, oColumnsMap)) )
				{
					m_nSlozkaId = oReader.GetInt32(VratPoradiSloupce(H_S_SLOZKA_ID, oColumnsMap));
				}

				m_eStavLimitu = (Limit.StavLimitu) oReader.GetInt32(VratPoradiSloupce(H_S_STAV_ID, oColumnsMap));
				// Only a cancelled limit counts as inactive for the base class; all other states
				// count as active.
				m_eStav = m_eStavLimitu == Limit.StavLimitu.Zrusen ? StavObjektu.Neaktivni : StavObjektu.Aktivni;

				// The base class system data is read last, after the limit's own columns.
				NactiSysDataObjektu(oReader, oColumnsMap);
			} 
			catch(Exception ex)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new ApplicationException(strMsg, ex);
			} 
		}
		#endregion		

		#region ..Static methods..

		/// <summary>Metoda vrací instance této třídy jako instance třídy ArrayList 
		/// na základě testovacího kritéria předaného v parametru.</summary>
		/// <param name="strPodminka">Testovací kritérium vracených objektů.</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Pole instanci Limit</returns>
		private static ArrayList VratitSeznam(string strPodminka, OracleTransaction oTran)
		{
			// Rows come back with the highest LIMITID first, and VratitAktualniLimit takes the
			// first covering limit in that order.
			return DbData.VratitSeznam(OBJ_TYPE, strPodminka, H_S_LIMIT_ID + " DESC",
				new NactiDataObjektuDelegate(NactiDataObjektu), oTran);		
		}

		/// <summary>Metoda vrací seznamlimitů (kolekci Limit)
		/// </summary>
		/// <param name="bPouzeNezrusene">false = Všechny limity, true = 
		/// Pouze Nezrušené </param>
		/// <param name="strPodminka">Dodatečná podmínka pro výběr seznamu</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Seznam limitů</returns>
		public static ArrayList VratitSeznam(bool bPouzeNezrusene, string strPodminka, OracleTransaction oTran)
		{
			StringBuilder strPodminky = new StringBuilder();
			// Every state except Zrusen is listed explicitly, so a state added to StavLimitu is
			// excluded here until it is added to this list.
			if (bPouzeNezrusene)
			{
				strPodminky.Append(H_S_STAV_ID);
				strPodminky.Append(" IN (");
				strPodminky.Append(((int) StavLimitu.Simulovan).ToString() + ", ");
				strPodminky.Append(((int) StavLimitu.Rezervovan).ToString() + ", ");
				strPodminky.Append(((int) StavLimitu.Schvalen).ToString() + ", ");
				strPodminky.Append(((int) StavLimitu.Aktivovan).ToString());
				strPodminky.Append(")");
			}
			// The caller's condition is wrapped in parentheses so that an OR inside it cannot
			// escape the AND with the state filter.
			if (strPodminka != null && strPodminka.Length > 0)
			{
				// AND is written only when the state filter precedes; with no state filter and no
				// extra condition, the condition stays empty.
				if (strPodminky.Length > 0)
					strPodminky.Append(" AND ");				
				strPodminky.Append("(" + strPodminka + ")");
			}

			return VratitSeznam(strPodminky.ToString(), oTran);
		}

		/// <summary>Metoda vrací seznam limitů v daném stavu</summary>
		/// <param name="eStavLimitu">Stav limitu</param>
		/// <param name="strPodminka">Dodatečná podmínka pro výběr seznamu</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Seznam limitů daného stavu</returns>
		public static ArrayList VratitSeznam(Limit.StavLimitu eStavLimitu, string strPodminka, OracleTransaction oTran)
		{
			StringBuilder strPodminky = new StringBuilder();
			strPodminky.Append(H_S_STAV_ID + "=" + ((int) eStavLimitu).ToString());			
			// Unlike the overload above, the state filter is always present, so the AND is
			// unconditional.
			if (strPodminka != null && strPodminka.Length > 0)
			{
				strPodminky.Append(" AND ");				
				strPodminky.Append("(" + strPodminka + ")");
			}

			return VratitSeznam(strPodminky.ToString(), oTran);
		}

		/// <summary>Metoda vrací seznamlimitů (kolekci Limit), které jsou 
		/// defaultní.
		/// </summary>
		/// <param name="bPouzeNezrusene">false = Všechny limity, true = 
		/// Pouze Nezrušené </param>
		/// <param name="strPodminka">Dodatečná podmínka pro výběr seznamu</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Seznam defaultních limitů</returns>
		public static ArrayList VratitSeznamDefaultnich(bool bPouzeNezrusene, string strPodminka,  OracleTransaction oTran)
		{
			StringBuilder strPodminky = new StringBuilder();
			// Convert.ToInt32(true) is 1, giving "DEFAULTFLAG=1".
			strPodminky.Append(H_S_DEFAULT + "=" + Convert.ToInt32(true));
			if (strPodminka != null && strPodminka.Length > 0)
			{
				strPodminky.Append(" AND ");
				strPodminky.Append("(" + strPodminka + ")");
			}
			// The combined text is wrapped again by the overload, for example "STAVID IN (...) AND
			// (DEFAULTFLAG=1 AND (x))".
			return VratitSeznam(bPouzeNezrusene, strPodminky.ToString(), oTran);
		}

		/// <summary>Metoda vrací seznam limitů (kolekci Limit), které jsou 
		/// rezervovány, akceptovány nebo aktivovány a pokrývají daný
		/// časový interval. Parametr bPouzeAktivovane určuje, že se budou
		/// vybírat pouze aktivované</summary>
		/// <param name="bPouzeAktivovane">true = pouze schválené a aktivované limity</param>
		/// <param name="dtPlatnostOd">Od kterého data hledat platnost</param>
		/// <param name="dtPlatnostDo">Do kterého data hledat platnost</param>
		/// <param name="strPodminka">Dodatečná podmínka pro výběr seznamu</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Seznam pro daný čas platných limitů</returns>
		public static ArrayList VratitSeznamRelevantnich(bool bPouzeAktivovane, 
			DateTime dtPlatnostOd, DateTime dtPlatnostDo,
			string strPodminka,  OracleTransaction oTran)
		{
			StringBuilder strPodminky = new StringBuilder();
			strPodminky.Append(H_S_STAV_ID);
			strPodminky.Append(" IN (");
			// Without bPouzeAktivovane, reserved limits are included as well; simulated and
			// cancelled limits never are.
			if (!bPouzeAktivovane)
			{			
				strPodminky.Append(((int)StavLimitu.Rezervovan).ToString() + ",");
				strPodminky.Append(((int)StavLimitu.Schvalen).ToString() + ",");
			}
			strPodminky.Append(((int)StavLimitu.Schvalen).ToString() + ",");
			strPodminky.Append(((int)StavLimitu.Aktivovan).ToString());
			strPodminky.Append(") ");
			// DateTime.MaxValue and DateTime.MinValue stand for an open end and add no condition.
			// Otherwise the test is an inclusive interval overlap: a query for 1.3. to 31.3.
			// matches a limit valid from 15.2. to 1.3., because PLATNOSTOD 15.2. <= 31.3. and
			// PLATNOSTDO 1.3. >= 1.3.
			if(dtPlatnostDo < DateTime.MaxValue) 
			{
				strPodminky.Append(" AND ");
				strPodminky.Append(Utils.OraDateCompareSubQuery(H_S_PLATNOST_OD, dtPlatnostDo, "<="));		
			}
			if ( dtPlatnostOd > DateTime.MinValue) 
			{
				strPodminky.Append(" AND ");
				strPodminky.Append(Utils.OraDateCompareSubQuery(H_S_PLATNOST_DO, dtPlatnostOd, ">="));		
			}
			if (strPodminka != null && strPodminka.Length > 0)
			{
				strPodminky.Append(" AND ");
				strPodminky.Append("(" + strPodminka + ")");
			}
			return VratitSeznam(strPodminky.ToString(), oTran);
		}

		/// <summary>Metoda vrací nejaktuálnější za parametrem předaným limity 
		/// jednotlivých kombinací Druh X TypAngažovanosti.</summary>
		/// <param name="oSeznamLimitu">Seznam limitů</param>
		/// <param name="dtDate">Datum pracovní limitu</param>
		/// <returns>Kolekně limituů</returns>
		public static ICollection VratitAktualniLimity(ArrayList oSeznamLimitu, DateTime dtDate)
		{
			Hashtable oMap = new Hashtable();

			if (oSeznamLimitu != null)
			{
				// The first limit seen for a key is kept whatever its dates are. Any later limit
				// in the list whose validity covers dtDate replaces it, so when several cover the
				// date, the last one in list order wins.
				foreach(Limit oLimit in oSeznamLimitu)
				{
					// The key joins the kind and the exposure type, for example "3|1" for
					// DruhLimituId 3 and TypAngazovanostiId 1, so each combination gives at most
					// one result.
					Limit oCurrentLimit = (Limit) oMap[oLimit.DruhLimituId.ToString() + "|" + oLimit.TypAngazovanostiId.ToString()];
					if(oCurrentLimit == null)
					{
						oCurrentLimit = oLimit;
					}
					else
					{
						if(oLimit.PlatnostOd <= dtDate && oLimit.PlatnostDo >= dtDate)
						{
							oCurrentLimit = oLimit;
						}
					}
					oMap[oLimit.DruhLimituId.ToString() + "|" + oLimit.TypAngazovanostiId.ToString()] = oCurrentLimit;
				}
			}
			// A Hashtable gives its values in no defined order; a null list gives an empty
			// collection.
			return oMap.Values;
		}

		/// <summary>Vraci limit z daneho seznamu limitu, ktery je v poli platnosti pro zadany den</summary>
		/// <param name="oSeznamLimitu">seznam limitu, ze ktereho se ma vybrat</param>
		/// <param name="dtDate">datum</param>
		/// <returns>limit nebo null</returns>
		public static Limit VratitAktualniLimit(ArrayList oSeznamLimitu, DateTime dtDate)
		{
			Limit oLimit = null;
			if (oSeznamLimitu != null)
			{
				// Returns the first limit in list order whose validity includes dtDate, and null
				// when the list is null or nothing matches. Both bounds are inclusive.
				foreach(Limit oCurrLimit in oSeznamLimitu)
				{
					if(oCurrLimit.PlatnostOd <= dtDate && oCurrLimit.PlatnostDo >= dtDate)
					{
						oLimit = oCurrLimit;
						break;
					}
				}
			}
			return oLimit;
		}

		/// <summary>Pomocna struktura pro obsahujici skutecne vyuziti konkretniho typu limitu na danem produkcnim systemu.</summary>
		public class SystemLimitInfo
		{
			/// <summary>Id typu produkcniho systemu</summary>
			public int TypLimituId;
			/// <summary>Skutecny limit produkcniho systemu</summary>
			public Decimal Limit_CZK;
			/// <summary>Skutecne vyuziti limitu</summary>
			public Decimal CC_CZK;
			/// <summary>Skutecne disponibilni volni prostor</summary>
			public Decimal NC_CZK;
			/// <summary>Datum</summary>
			public DateTime Datum;
		}

		/// <summary>Nacte z poolu produkcnich systemu  skutecne hierarchicky roztridene limity, ke kteremu maji uvedene produkcni systemy pristup.</summary>
		/// <param name="nSubjektId">Id subjektu, pro ktery se maji nahrat infrormace o limitech.</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Hashtable s Id produkcnich systemu a jednotlivymi seznamy objektu SystemLimitInfo typu VystemLimitInfo.</returns>
		public static Hashtable VratitSubjektLimitInfo(int nSubjektId, OracleTransaction oTran)
		{
			Hashtable oResult = new Hashtable();
			OracleConnection oConn;
			bool bCloseConnection = false;
			// With a transaction, its connection is reused so the read sees the transaction's
			// uncommitted changes.
			if( oTran != null )
				oConn = oTran.Connection;
			else
				oConn = OracleHelper.GetConnection();
			if( oConn == null )
				throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

			OracleDataReader oReader = null;
			try 
			{
				// bCloseConnection records whether this method opened the connection; only a
				// connection opened here is closed in finally, so a caller's open connection stays
				// open.
				if (oConn.State == ConnectionState.Open)
					bCloseConnection = false;
				else 
				{
					oConn.Open();
					bCloseConnection = true;
				}

				oReader = OracleHelper.ExecuteReader(oConn, oTran, "LIMIT_PKG.SubjektLimitInfo", new object[]{nSubjektId, null});
				// With no rows, the result is an empty Hashtable, not null.
				if (oReader.HasRows)
				{
					Hashtable oColumnsMap;
					OracleHelper.MapReaderColumns(oReader, out oColumnsMap);
					while (oReader.Read())
					{						
						int nPsId = oReader.GetInt32( VratPoradiSloupce("PRODUKCNISYSTEMID", oColumnsMap) );
						SystemLimitInfo oInfo = new SystemLimitInfo();
						oInfo.TypLimituId = 0;
						// A null TYPLIMITUID is reported as 0.
						if(!oReader.IsDBNull( VratPoradiSloupce("TYPLIMITUID", oColumnsMap) ))
						{
							oInfo.TypLimituId = oReader.GetInt32( VratPoradiSloupce("TYPLIMITUID", oColumnsMap) );
						}
						oInfo.Limit_CZK = oReader.GetDecimal( VratPoradiSloupce("LIMIT_CZK", oColumnsMap) );
						oInfo.CC_CZK = oReader.GetDecimal( VratPoradiSloupce("CC_CZK", oColumnsMap) );
						oInfo.NC_CZK = oReader.GetDecimal( VratPoradiSloupce("NC_CZK", oColumnsMap) );
						oInfo.Datum = oReader.GetDateTime( VratPoradiSloupce("DATUM", oColumnsMap) );
						
						// Rows are grouped by production system id; each key holds an ArrayList of
						// SystemLimitInfo in the order the rows were read.
						ArrayList oList = oResult[nPsId] as ArrayList;
						if( oList == null )
							oList = new ArrayList(1);
						oList.Add(oInfo);

						// Storing the list again is needed only for a list created above; for an
						// existing list it is the same reference.
						oResult[nPsId] = oList;
					}
				}

				return oResult;
			}
			catch(Exception ex)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBJECT_LIST");
				throw new ApplicationException(strMsg, ex); 
			}
			finally 
			{
				// The reader is closed before the connection it reads from.
				if (oReader != null && !oReader.IsClosed)
					oReader.Close();
				if (bCloseConnection && oConn != null && oConn.State != ConnectionState.Closed)
					oConn.Close();
			}
		}

		/// <summary>Nacte z poolu produkcnich systemu  skutecne hierarchicky roztridene limity, ke kteremu maji uvedene produkcni systemy pristup.</summary>
		/// <param name="nMnozinaId">Id mnoziny subjektu, pro kterou se maji nahrat infrormace o limitech.</param>
		/// <param name="oTran">Existující transakce nebo null</param>
		/// <returns>Hashtable s Id produkcnich systemu a jednotlivymi seznamy objektu SystemLimitInfo typu VystemLimitInfo.</returns>
		public static Hashtable VratitMnozinaLimitInfo(int nMnozinaId, OracleTransaction oTran)
		{
			Hashtable oResult = new Hashtable();
			OracleConnection oConn;
			bool bCloseConnection = false;
			if( oTran != null )
				oConn = oTran.Connection;
			else
				oConn = OracleHelper.GetConnection();
			if( oConn == null )
				throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

			OracleDataReader oReader = null;
			try 
			{
				// As above, only a connection opened here is closed in finally.
				if (oConn.State == ConnectionState.Open)
					bCloseConnection = false;
				else 
				{
					oConn.Open();
					bCloseConnection = true;
				}

				// Same shape and grouping as VratitSubjektLimitInfo, but for a set of subjects
				// identified by nMnozinaId.
				oReader = OracleHelper.ExecuteReader(oConn, oTran, "LIMIT_PKG.MnozinaLimitInfo", new object[]{nMnozinaId, null});
				if (oReader.HasRows)
				{
					Hashtable oColumnsMap;
					OracleHelper.MapReaderColumns(oReader, out oColumnsMap);
					while (oReader.Read())
					{						
						int nPsId = oReader.GetInt32( VratPoradiSloupce("PRODUKCNISYSTEMID", oColumnsMap) );
						SystemLimitInfo oInfo = new SystemLimitInfo();
						oInfo.TypLimituId = 0;
						// A null TYPLIMITUID is reported as 0.
						if(!oReader.IsDBNull( VratPoradiSloupce("TYPLIMITUID", oColumnsMap) ))
						{
							oInfo.TypLimituId = oReader.GetInt32( VratPoradiSloupce("TYPLIMITUID", oColumnsMap) );
						}
						oInfo.Limit_CZK = oReader.GetDecimal( VratPoradiSloupce("LIMIT_CZK", oColumnsMap) );
						oInfo.CC_CZK = oReader.GetDecimal( VratPoradiSloupce("CC_CZK", oColumnsMap) );
						oInfo.NC_CZK = oReader.GetDecimal( VratPoradiSloupce("NC_CZK", oColumnsMap) );
						oInfo.Datum = oReader.GetDateTime( VratPoradiSloupce("DATUM", oColumnsMap) );
						
						// Rows are grouped by production system id into lists of SystemLimitInfo.
						ArrayList oList = oResult[nPsId] as ArrayList;
						if( oList == null )
							oList = new ArrayList(1);
						oList.Add(oInfo);

						oResult[nPsId] = oList;
					}
				}

				return oResult;
			}
			catch(Exception ex)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBJECT_LIST");
				throw new ApplicationException(strMsg, ex); 
			}
			finally 
			{
				if (oReader != null && !oReader.IsClosed)
					oReader.Close();
				if (bCloseConnection && oConn != null && oConn.State != ConnectionState.Closed)
					oConn.Close();
			}
		}

		/// <summary>Returns a copy of current instance.</summary>
		/// <remarks><para>This method becomes a virtual method because of what<br />
		/// is has to perform.</para></remarks>
		/// <returns>Copy of current instance.</returns>
		public virtual object Clone()
		{
			throw new InvalidOperationException("Polymorphism programming error.");
		}

		#endregion
	}	
}
