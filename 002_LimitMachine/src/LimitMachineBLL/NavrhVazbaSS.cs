/*
 * Holds a proposal to add, remove or change a link between a superior and a subordinate subject,
 * and loads and saves it through the DbData base class in an Oracle transaction. A new proposal is
 * built with the five-argument constructor and saved with Ulozit, which passes the fields by
 * position to NAVRH_VAZBA_SS_PKG.Ulozit and reads the assigned id back from the ANAVRHID output.
 * An existing proposal is loaded by id, and NactiDataObjektuInternal maps its columns. Zrusit and
 * Vyresit only change the state and then call Ulozit again. The static list methods build SQL
 * filter text and pass it to the base VratitSeznam, with NactiDataObjektu as the factory that
 * builds each row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Text;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	[Serializable]
	public class NavrhVazbaSS: DbData
	{	
		#region Constants
		/// <summary>
		/// Also used as the view name in GetReaderParam and in the private VratitSeznam.
		/// </summary>
		private const string OBJ_TYPE = "NAVRHVAZBASS";				//identifikator v IS CISELNIKY

		/// <summary>
		/// These column names are turned into reader ordinals through VratPoradiSloupce when a row
		/// is loaded.
		/// </summary>
		public const string H_S_NAVRH_ID = "NAVRHID";
		public const string H_S_VAZBA_ID = "VAZBAID";
		public const string H_S_AKCE_ID = "AKCEID";

		public const string H_S_NADRAZENY_SUBJEKT_ID = "NADRAZENYSUBJEKTID";
		public const string H_S_PODRAZENY_SUBJEKT_ID = "PODRAZENYSUBJEKTID";
		public const string H_S_NADRAZENY_SUBJEKT_NAZEV = "NADRAZENYSUBJEKTNAZEV";
		public const string H_S_PODRAZENY_SUBJEKT_NAZEV = "PODRAZENYSUBJEKTNAZEV";

		public const string H_S_TYP_VAZBY_ID = "TYPVAZBYID";
		public const string H_S_PODIL = "PODIL";
		
		public const string H_S_POZNAMKA = "POZNAMKA";

		public const string H_S_AUTOR_NAZEV = "AUTORNAZEV";
		public const string H_S_RESITEL_NAZEV = "RESITELNAZEV";
		public const string H_S_AUTOR_ID = "AUTORID";
		public const string H_S_RESITEL_ID = "RESITELID";
		public const string H_S_AUTOR_INFOMAIL = "AUTORINFOMAIL";

		public const string H_S_STAV_ID = "STAVID";
		/// <summary>
		/// Ulozit writes these values as ints, and loading casts AKCEID straight back, so the
		/// numbers must match the stored codes.
		/// </summary>
		public enum NavrhovanaAkce
		{
			Pridat = 1,
			Odstranit = 2,
			Zmenit = 3
		}

		/// <summary>
		/// Vlozen is the state of a new proposal and the state the unresolved-list filters select;
		/// on load, Zrusen maps the object to StavObjektu.Neaktivni.
		/// </summary>
		public enum StavNavrhu
		{
			Vlozen = 1,
			Vyresen = 2,
			Zrusen = 3
		}

		#endregion		
		#region Local Variables
		/// <summary>
		/// Stays 0 for a new proposal until Ulozit reads the id back; GetReaderParam builds its row
		/// filter from this value.
		/// </summary>
		private int m_nNavrhId;
		private NavrhovanaAkce m_eAkceId;

		private int m_nVazbaId;
		private int m_nPodrazenySubjektId;
		private int m_nNadrazenySubjektId;
		/// <summary>
		/// Here 0 means no link type: Ulozit sends null for it, and a null column loads back as 0.
		/// </summary>
		private int m_nTypVazbyId;
		private double m_fPodil;
		private string m_strPoznamka;
		private StavNavrhu m_eStavNavrhu;

		private string m_strAutorNazev;
		private string m_strResitelNazev;
		private int m_nAutorId;
		private int m_nResitelId;
		private bool m_bAutorInfoMail;
		#endregion

		#region Interface Properties
		public int NavrhId
		{
			get{ return m_nNavrhId; }
		}

		public NavrhovanaAkce Akce
		{
			get{return m_eAkceId;}
		}

		public int VazbaId
		{
			get{ return m_nVazbaId; }
		}

		public int NadrazenySubjektId
		{
			get{ return m_nNadrazenySubjektId; }
		}

		public int PodrazenySubjektId
		{
			get{ return m_nPodrazenySubjektId; }
		}

		public int TypVazbyId
		{
			get { return m_nTypVazbyId; }
		}

		public double Podil
		{
			get{ return m_fPodil; }
			set{ m_fPodil = value; }
		}

		public string Poznamka
		{
			get{ return m_strPoznamka; }
			set{ m_strPoznamka = value; }
		}

		public string AutorNazev
		{
			get{ return m_strAutorNazev; }
			set{ m_strAutorNazev = value; }
		}

		public string ResitelNazev
		{
			get{ return m_strResitelNazev; }
			set{ m_strResitelNazev = value; }
		}

		public int AutorId
		{
			get{ return m_nAutorId; }
			set{ m_nAutorId = value; }
		}

		public int ResitelId
		{
			get{ return m_nResitelId; }
			set{ m_nResitelId = value; }
		}

		public bool AutorInfoMail
		{
			get{ return m_bAutorInfoMail; }
			set{ m_bAutorInfoMail = value; }
		}

		public StavNavrhu Stav
		{
			get{ return m_eStavNavrhu; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The static NactiDataObjektu uses this empty constructor and then fills every field from
		/// the reader.
		/// </summary>
		public NavrhVazbaSS()
		{
			
		}
		
		//ke ulozeni noveho navrhu
		public NavrhVazbaSS( NavrhovanaAkce eAkceId,
							int nVazbaId,
							int nNadrazenySubjektId,
							int nPodrazenySubjektId,
							int nTypVazbyId)
		{	
			// Builds an unsaved proposal: NavrhId stays 0, the state starts as Vlozen, and the
			// text fields start as empty strings rather than null.
			m_eAkceId = eAkceId;
			m_nVazbaId = nVazbaId;
			m_nNadrazenySubjektId = nNadrazenySubjektId;
			m_nPodrazenySubjektId = nPodrazenySubjektId;
			m_nTypVazbyId = nTypVazbyId;

			m_eStavNavrhu = StavNavrhu.Vlozen;

			m_strPoznamka = "";

			m_strAutorNazev = "";
			m_strResitelNazev = "";
			m_nAutorId = 0;
			m_nResitelId = 0;
			m_bAutorInfoMail = false;
		}

		public NavrhVazbaSS( int nNavrhId,
			OracleTransaction oTrans
			)
		{
			// A zero or negative id is rejected before any database access; otherwise the fields
			// are filled from the database within oTrans.
			if( nNavrhId <= 0 )throw new System.ArgumentException( "nNavrhId" );
			m_nNavrhId = nNavrhId;
			NactiDataObjektu( oTrans );
		}

		#endregion
		
		#region Public Methods

		/// <summary>
		/// provede ulozeni navrhu
		/// </summary>
		/// <param name="oTrans"></param>
		public void Ulozit(OracleTransaction oTrans)
		{
			// The values carry no names, so their order here must match the parameters
			// NAVRH_VAZBA_SS_PKG.Ulozit expects.
			ArrayList arrParamIn = new ArrayList();		
			arrParamIn.Add(m_nNavrhId);			
			arrParamIn.Add((int)m_eAkceId);			
			arrParamIn.Add(m_nVazbaId);			
			arrParamIn.Add(m_nNadrazenySubjektId);			
			arrParamIn.Add(m_nPodrazenySubjektId);
			// A link type of 0 is sent as null and any other value as itself, so 4 is sent as 4.
			// The object cast gives both branches of the conditional a common type.
			arrParamIn.Add( m_nTypVazbyId == 0 ? null : (object)m_nTypVazbyId );
			arrParamIn.Add(m_fPodil);			
			arrParamIn.Add(m_strAutorNazev);			
			arrParamIn.Add(m_strResitelNazev);			
			arrParamIn.Add(m_nAutorId);			
			arrParamIn.Add(m_nResitelId);
			// The flag is stored as a character; loading treats only a leading 'Y' as true.
			arrParamIn.Add(m_bAutorInfoMail ? 'Y' : 'N' );			
			arrParamIn.Add((int)m_eStavNavrhu);						
			arrParamIn.Add(m_strPoznamka);			

			try
			{		
				Hashtable param;
				base.Ulozit("NAVRH_VAZBA_SS_PKG.Ulozit",arrParamIn, out param, oTrans );		
				// Keeping the returned id lets later Zrusit or Vyresit calls save the same row.
				this.m_nNavrhId = Convert.ToInt32(param["ANAVRHID" ]);
			}
			catch (Exception ex)
			{
				// Any failure, including converting the output parameter, is rethrown as
				// ApplicationException with a resource message, and the original is kept as the
				// inner exception.
				string strException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BUSINESS");
				throw new ApplicationException(strException,ex);
			}
		}

		/// <summary>
		/// zrusi navrh
		/// </summary>
		/// <param name="oTrans"></param>
		public void Zrusit( OracleTransaction oTrans)
		{
			// The state is changed before saving, so if Ulozit throws, the object still holds
			// Zrusen in memory.
			m_eStavNavrhu = StavNavrhu.Zrusen;
			Ulozit( oTrans );
		}
		
		#endregion
		#region NactiDataObjektu
		
		/// <summary>
		/// Row factory passed as a delegate to the base VratitSeznam.
		/// </summary>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			NavrhVazbaSS oNavrhVazbaSS = new NavrhVazbaSS();	
			oNavrhVazbaSS.NactiDataObjektuInternal( oReader, oColumnsMap );
			return oNavrhVazbaSS;
		}
		
		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			// The id is concatenated into the text, so id 42 gives "NAVRHID = 42".
			strPodminka = H_S_NAVRH_ID + " = " + this.m_nNavrhId ;
			strRazeni = null;
		}

		/// <summary>
		/// Prida data po nacteni z
		/// </summary>
		/// <param name="oReader"></param>
		/// <param name="oColumnsMap"></param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			// NAVRHID, AKCEID, both subject ids, PODIL and STAVID are read without a null check;
			// the remaining columns fall back to 0, "" or false.
			m_nNavrhId = oReader.GetInt32(VratPoradiSloupce(H_S_NAVRH_ID,oColumnsMap ));
			m_eAkceId = (NavrhovanaAkce)oReader.GetInt32(VratPoradiSloupce(H_S_AKCE_ID,oColumnsMap ));

			// Resetting each field before its null check stops a value from an earlier load
			// surviving when the column is null.
			m_nVazbaId = 0;
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_VAZBA_ID,oColumnsMap )))
				m_nVazbaId = oReader.GetInt32(VratPoradiSloupce(H_S_VAZBA_ID,oColumnsMap ));

			m_nNadrazenySubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_NADRAZENY_SUBJEKT_ID,oColumnsMap ));
			m_nPodrazenySubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_PODRAZENY_SUBJEKT_ID,oColumnsMap ));

			m_nTypVazbyId = 0;
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_TYP_VAZBY_ID,oColumnsMap )))
				m_nTypVazbyId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_VAZBY_ID,oColumnsMap ));

			m_fPodil = oReader.GetDouble(VratPoradiSloupce(H_S_PODIL,oColumnsMap ));
			
			m_strPoznamka = "";
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_POZNAMKA,oColumnsMap )))
				m_strPoznamka = oReader.GetString(VratPoradiSloupce(H_S_POZNAMKA,oColumnsMap ));

			m_strAutorNazev = "";
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_AUTOR_NAZEV,oColumnsMap )))
				m_strAutorNazev = oReader.GetString(VratPoradiSloupce(H_S_AUTOR_NAZEV,oColumnsMap ));

			m_strResitelNazev = "";
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_RESITEL_NAZEV,oColumnsMap )))
				m_strResitelNazev = oReader.GetString(VratPoradiSloupce(H_S_RESITEL_NAZEV,oColumnsMap ));

			m_nAutorId = 0;
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_AUTOR_ID,oColumnsMap )))
				m_nAutorId = oReader.GetInt32(VratPoradiSloupce(H_S_AUTOR_ID,oColumnsMap ));

			m_nResitelId = 0;
			if( ! oReader.IsDBNull(VratPoradiSloupce(H_S_RESITEL_ID,oColumnsMap )))
				m_nResitelId = oReader.GetInt32(VratPoradiSloupce(H_S_RESITEL_ID,oColumnsMap ));

			m_bAutorInfoMail = false;
			if( !oReader.IsDBNull(VratPoradiSloupce(H_S_AUTOR_INFOMAIL, oColumnsMap)) )
			{
				// Only the first character is compared, so "Y" and "Yes" both give true and
				// anything else gives false.
				System.Char seJeInfoMail = oReader.GetString(VratPoradiSloupce(H_S_AUTOR_INFOMAIL, oColumnsMap))[0];
				m_bAutorInfoMail = seJeInfoMail == 'Y';
			}

			m_eStavNavrhu = (StavNavrhu)oReader.GetInt32(VratPoradiSloupce(H_S_STAV_ID,oColumnsMap ));
			// Zrusen maps to Neaktivni; Vlozen and Vyresen map to Aktivni.
			m_eStav = m_eStavNavrhu == StavNavrhu.Zrusen ? StavObjektu.Neaktivni : StavObjektu.Aktivni;

			NactiSysDataObjektu(oReader,oColumnsMap);
		}
		
		#endregion

		/// <summary>
		/// Works like Zrusit: it sets the state to Vyresen and saves the whole proposal again.
		/// </summary>
		public void Vyresit(OracleTransaction oTrans)
		{
			m_eStavNavrhu = StavNavrhu.Vyresen;
			Ulozit( oTrans);
		}

		#region private static methods
		/// <summary>
		/// Fixes the view and the row factory so the public list methods only supply a filter, an
		/// ordering and a transaction.
		/// </summary>
		private static ArrayList VratitSeznam( string strPodminka, 
			string strRazeni, 
			OracleTransaction oTran )
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate( NavrhVazbaSS.NactiDataObjektu ), oTran );
		}
		#endregion

		/// <summary>
		/// Lists open proposals where the subject is the superior. For subject 7 the filter is
		/// "NADRAZENYSUBJEKTID=7 AND STAVID=1", the results are ordered by NAVRHID, and the query
		/// runs with no transaction.
		/// </summary>
		public static ICollection VratitSeznamNevyresenychVlastnika(int nSubjektId)
		{
            StringBuilder strPodminka = new StringBuilder();
            strPodminka.Append("NADRAZENYSUBJEKTID=" + nSubjektId);
            strPodminka.Append(" AND ");
            strPodminka.Append("STAVID=" + Convert.ToInt32(StavNavrhu.Vlozen));

            return VratitSeznam(strPodminka.ToString(), NavrhVazbaSS.H_S_NAVRH_ID, null);
		}

		/// <summary>
		/// Same as the superior-side list, but it matches the subject as the subordinate.
		/// </summary>
		public static ICollection VratitSeznamNevyresenychUcasti(int nSubjektId)
		{
            StringBuilder strPodminka = new StringBuilder();
            strPodminka.Append("PODRAZENYSUBJEKTID=" + nSubjektId);
            strPodminka.Append(" AND ");
            strPodminka.Append("STAVID=" + Convert.ToInt32(StavNavrhu.Vlozen));

            return VratitSeznam(strPodminka.ToString(), NavrhVazbaSS.H_S_NAVRH_ID, null);
		}

		public static ICollection VratitSeznam(DateTime dtOd, DateTime dtDo, string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			StringBuilder strbFilter = new StringBuilder();
			// The upper bound is moved to midnight after dtDo, so a dtDo of day D at 14:30 becomes
			// the start of day D+1 and rows created later on day D can still match.
			strbFilter.Append( Utils.OraDateBetweenSubQuery(NavrhVazbaSS.H_S_VYTVORENO_KDY, dtOd.Date, dtDo.AddDays( 1 ).Date) );

			// The extra condition is wrapped in parentheses so that an OR inside it cannot escape
			// the AND with the date filter.
			if( strPodminka != null && strPodminka.Length > 0 )
			{
				strbFilter.Append( " AND " );
				strbFilter.Append( "(" + strPodminka + ")" );
			}

			return VratitSeznam(strbFilter.ToString(), strRazeni, oTran);
		}
	}
}
