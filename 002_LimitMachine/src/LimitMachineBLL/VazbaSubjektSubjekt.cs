/*
 * Maps one row of VAZBASUBJEKTSUBJEKT, a link between a superior and a subordinate subject with a
 * link type, share and note. An instance is either loaded by link id or created new in the Aktivni
 * state. It is saved through the Oracle procedure VAZBA_SUBJEKT_SUBJEKT_PKG.Ulozit, which returns
 * the id. Zrusit does not delete the row; it saves it as Neaktivni, and nearly every query here
 * adds a STAV filter for Aktivni rows. Static queries build WHERE strings from ids. Most return
 * full objects, while two read only one id column through a reader they open and close themselves.
 * Connectivity checks are handed to KontrolaSouvislostiSkupiny.
 */
namespace calvoLia.LimitMachine.LimitMachineBLL
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.OracleClient;

	using calvoLia.LimitMachine.LimitMachineDAL;

	[Serializable]
	public class VazbaSubjektSubjekt : DbData, IPersistence
	{
		private const string OBJ_TYPE				= "VAZBASUBJEKTSUBJEKT";

		/// <summary>
		/// These column names are used both as reader map keys and inside the generated WHERE
		/// strings.
		/// </summary>
		public static string H_S_VAZBA_ID					= "VAZBAID";
		public static string H_S_NADRAZENY_SUBJEKT_ID		= "NADRIZENYSUBJEKTID";
		public static string H_S_PODRAZENY_SUBJEKT_ID		= "PODRIZENYSUBJEKTID";
		public static string H_S_TYP_VAZBY_ID				= "TYPVAZBYID";
		public static string H_S_PODIL						= "VAZBAPODIL";
		public static string H_S_POZNAMKA					= "POZNAMKA";

		private int m_nVazbaId;
		private int m_nNadrazenySubjektId;
		private int m_nPodrazenySubjektId;
		private int m_nTypVazbyId;
		private float m_fPodil;
		private string m_strPoznamka;


		public int VazbaId { get { return m_nVazbaId; } }
		public int NadrazenySubjektId { get { return m_nNadrazenySubjektId; } }
		public int PodrazenySubjektId { get { return m_nPodrazenySubjektId; } }
		public int TypVazbyId { get { return m_nTypVazbyId; } set { m_nTypVazbyId = value; } }
		public float Podil { get { return m_fPodil; } set { m_fPodil = value; } }
		public string Poznamka { get { return m_strPoznamka; } set { m_strPoznamka = value; } }


		/// <summary>
		/// Used by the row factory below and chained by both public constructors.
		/// </summary>
		protected VazbaSubjektSubjekt()
		{}

		public VazbaSubjektSubjekt(int nVazbaId, OracleTransaction oTran) : this()
		{
			// Ids of 0 or less are rejected. The constructor for new links leaves the id at 0
			// until the first save.
			if(nVazbaId <= 0)
				throw new ArgumentException("nVazbaId");

			// The id must be set before loading, because GetReaderParam builds its filter from it.
			m_nVazbaId = nVazbaId;
			this.NactiDataObjektu(oTran);
		}

		public VazbaSubjektSubjekt(int nNadrazenySubjektId, int nPodrazenySubjektId, 
			int nTypVazbyId, float fPodil, string strPoznamka) : this()
		{
			m_nNadrazenySubjektId = nNadrazenySubjektId;
			m_nPodrazenySubjektId = nPodrazenySubjektId;
			m_nTypVazbyId = nTypVazbyId;
			m_fPodil = fPodil;
			m_strPoznamka = strPoznamka;

			// A newly built link is always Aktivni until Zrusit is called.
			m_eStav = StavObjektu.Aktivni;
		}


		#region IPersistence Members

		public void Ulozit(OracleTransaction oTran)
		{
			try
			{
				// The order of this list follows the parameter order of the package procedure: id,
				// superior, subordinate, type, share, state, note.
				ArrayList parametry = new ArrayList();
				parametry.Add(m_nVazbaId);
				parametry.Add(m_nNadrazenySubjektId);
				parametry.Add(m_nPodrazenySubjektId);
				// A type of 0 is stored as NULL, which mirrors the read side, where NULL becomes
				// 0.
				parametry.Add((m_nTypVazbyId==0)? null : (object)m_nTypVazbyId);
				parametry.Add(m_fPodil);
				parametry.Add((int)m_eStav);
				parametry.Add(m_strPoznamka);

				Hashtable htVystupParams;
				base.Ulozit("VAZBA_SUBJEKT_SUBJEKT_PKG.Ulozit", parametry, out htVystupParams, oTran);
				// The id comes from the AVAZBAID output, so an object created with id 0 holds its
				// database id after the first save.
				m_nVazbaId = Convert.ToInt32(htVystupParams["AVAZBAID"]);
			}
			catch(Exception e)
			{				
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_SUBJECT_SUBJECT_BINDING");
				throw new System.ApplicationException(strMsg, e);
			}
		}

		public void Zrusit(OracleTransaction oTrans)
		{
			// Soft cancel: the state changes and the same save procedure is called. The row then
			// drops out of every query below that filters on Aktivni.
			m_eStav = StavObjektu.Neaktivni;
			this.Ulozit(oTrans);
		}

		#endregion

		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			VazbaSubjektSubjekt oVazba = new VazbaSubjektSubjekt();
			oVazba.NactiDataObjektuInternal(oReader, oColumnsMap);
			return oVazba;
		}

		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Id 12 gives "VAZBAID=12 AND STAV=" followed by the integer value of Aktivni. An
			// inactive link therefore matches no row when loaded by id.
			sb.Append(H_S_VAZBA_ID + "=" + m_nVazbaId.ToString());
			sb.Append(" AND ");
			sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));
			strPodminka = sb.ToString();
			strRazeni = null;
		}

		protected override void NactiDataObjektuInternal(OracleDataReader oReader, System.Collections.Hashtable oColumnsMap)
		{
			try
			{
				m_nVazbaId = oReader.GetInt32(VratPoradiSloupce(H_S_VAZBA_ID, oColumnsMap));
				m_nNadrazenySubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_NADRAZENY_SUBJEKT_ID, oColumnsMap));
				m_nPodrazenySubjektId = oReader.GetInt32(VratPoradiSloupce(H_S_PODRAZENY_SUBJEKT_ID, oColumnsMap));
				// The reset keeps the type at 0 when the column is NULL.
				m_nTypVazbyId = 0;
				if (!oReader.IsDBNull(VratPoradiSloupce(H_S_TYP_VAZBY_ID, oColumnsMap)))
					m_nTypVazbyId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_VAZBY_ID, oColumnsMap));
				// The share column is read without a NULL check, so a NULL share ends in the
				// wrapped exception.
				m_fPodil = oReader.GetFloat(VratPoradiSloupce(H_S_PODIL, oColumnsMap));
				// A NULL note is read as an empty string, so a loaded object never holds a null
				// note.
				m_strPoznamka = "";
				if (!oReader.IsDBNull(VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap)))
					m_strPoznamka = oReader.GetString(VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap));

				m_eStav = (StavObjektu)oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));

				NactiSysDataObjektu(oReader, oColumnsMap);
			}
			catch(Exception e)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new System.ApplicationException(strMsg, e);
			}		
		}

		private static ArrayList VratitSeznam(string strPodminka, string strRazeni, 
			OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new 
				DbData.NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}

		public static ArrayList VratitSeznamVazebSVlastniky(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
		{
			//Význam názvu proměnných není zcela zásadní, záleží na pohledu: 
			//kdo je v roli podřízeného (zde oSubjekt) a kdo v roli nadřízeného (vlastník)
			//Vyhledávají se všechny vazby, kde je oSubjekt v roli podřízeného
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Filtering on the subordinate column returns the active links in which oSubjekt is
			// the owned side.
			sb.Append(H_S_PODRAZENY_SUBJEKT_ID + "=" + oSubjekt.SubjektId.ToString());
			sb.Append(" AND ");
			sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));
			return VratitSeznam(sb.ToString(), null, oTran);
		}

		public static ArrayList VratitSeznamVazebSUcastmi(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
		{
			//Význam názvu proměnných není zcela zásadní, záleží na pohledu: 
			//kdo je v roli podřízeného (účastník) a kdo v roli nadřízeného (zde oSubjekt)
			//Vyhledávají se všechny vazby, kde je oSubjekt v roli nadřízeného

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Filtering on the superior column returns the active links in which oSubjekt is the
			// owner.
			sb.Append(H_S_NADRAZENY_SUBJEKT_ID + "=" + oSubjekt.SubjektId.ToString());
			sb.Append(" AND ");
			sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));
			return VratitSeznam(sb.ToString(), null, oTran);
		}

		public static VazbaSubjektSubjekt VratitVazbu(ZakladniSubjekt oNadrazenySubjekt, 
			ZakladniSubjekt oPodrazenySubjekt,
			int typVazbyId, OracleTransaction oTran)
		{
			//Význam názvu proměnných není zcela zásadní, záleží na pohledu: 
			//kdo je v roli podřízeného a kdo v roli nadřízeného
			//Vyhledávají se všechny vazby, kde je oNadrazenySubjekt v roli nadřízeného
			//a kde je oPodrazenySubjekt v roli podřízeného

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(H_S_NADRAZENY_SUBJEKT_ID + "=" + 
				oNadrazenySubjekt.SubjektId.ToString());
			sb.Append(" AND ");
			sb.Append(H_S_PODRAZENY_SUBJEKT_ID+ "=" + 
				oPodrazenySubjekt.SubjektId.ToString());
			sb.Append(" AND ");
			// A link saved with type 0 is stored as NULL, and in SQL "TYPVAZBYID=0" never matches
			// NULL. Passing 0 therefore finds no such link.
			sb.Append( H_S_TYP_VAZBY_ID + "=" + typVazbyId );
			sb.Append(" AND ");
			sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));

			ArrayList oVazby = VratitSeznam(sb.ToString(), null, oTran);

			VazbaSubjektSubjekt oVazba = null;

			// If several active links match, only the first is returned. The query sets no
			// ordering, so which one comes first is not fixed.
			if(oVazby.Count > 0)
				oVazba = (VazbaSubjektSubjekt)oVazby[0];

			return oVazba;
		}

        public static bool OverVazbuMeziSubjekty(int nSubjekt1, int nSubjekt2, ICollection typyVazeb, int nVnoreni)
        {
            KontrolaSouvislostiSkupiny oChecker = new KontrolaSouvislostiSkupiny();
            // A new checker is created for every call, and nVnoreni is passed through unchanged.
            return oChecker.OverVazbuMeziSubjekty(nSubjekt1, nSubjekt2, typyVazeb, nVnoreni);
        }

		public static ICollection VratitSeznamIdNadrizenych(int nPodrizenyId, 
			VazbaSubjektSubjekt oExcludeBinding, OracleTransaction oTran)
		{
			Boolean bClose = false;
			OracleConnection oConn;
			
			// With a transaction, the query runs on that transaction's connection, so it takes
			// part in that transaction. Without one, a connection comes from OracleHelper.
			if (oTran != null)
				oConn = oTran.Connection;
			else
				oConn = calvoLia.LimitMachine.LimitMachineDAL.OracleHelper.GetConnection();

			if(oConn == null)
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

			OracleDataReader oReader = null;

			try
			{
				// The connection is opened here only if needed, and bClose records that. A
				// connection that is already open, such as the caller's, is left open afterwards.
				if (oConn.State != ConnectionState.Open)
				{
					oConn.Open();
					bClose = true;
				}
				else
					bClose = false;

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(H_S_PODRAZENY_SUBJEKT_ID + "=" + nPodrizenyId);
				sb.Append(" AND ");
				sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));
				// When a link is given, its own row is removed from the result by id.
				if(oExcludeBinding != null)
				{
					sb.Append(" AND ");
					sb.Append(H_S_VAZBA_ID);
					sb.Append("<>");
					sb.Append(oExcludeBinding.VazbaId);
				}

				oReader = ExecuteReader(oConn, OBJ_TYPE, sb.ToString(), null, oTran);

				Hashtable oColumnsMap;
				calvoLia.LimitMachine.LimitMachineDAL.OracleHelper.MapReaderColumns(oReader, out oColumnsMap);

				ArrayList idList = new ArrayList();

				if(oReader.HasRows)
				{
					while(oReader.Read())
					{
						// Only the superior id is collected. Two active links to the same
						// superior, for example of different types, put that id in the list twice.
						int id = oReader.GetInt32(VratPoradiSloupce(H_S_NADRAZENY_SUBJEKT_ID, oColumnsMap));
						idList.Add(id);
					}
				}

				return idList;
			}
			catch(Exception e)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_SUBJECT_BINDING");
				throw new System.ApplicationException(strMsg, e);
			}
			finally
			{
				// The reader is always closed. The connection is closed only when this method
				// opened it.
				if (oReader != null)
				{
					if (!oReader.IsClosed)
						oReader.Close();
				}

				if (bClose)
				{	
					if (oConn != null)
					{
						if (oConn.State != ConnectionState.Closed)
							oConn.Close();
					}
				}
			}
		}		

		public static ICollection VratitSeznamIdPodrizenych(int nNadrizenyId, VazbaSubjektSubjekt oExcludeBinding,
			OracleTransaction oTran)
		{
			Boolean bClose = false;
			OracleConnection oConn;
			
			if (oTran != null)
				oConn = oTran.Connection;
			else
				oConn = calvoLia.LimitMachine.LimitMachineDAL.OracleHelper.GetConnection();

			if(oConn == null)
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

			OracleDataReader oReader = null;

			try
			{
				if (oConn.State != ConnectionState.Open)
				{
					oConn.Open();
					bClose = true;
				}
				else
					bClose = false;

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// Mirrors VratitSeznamIdNadrizenych with the roles swapped: it filters on the
				// superior column and collects subordinate ids.
				sb.Append(H_S_NADRAZENY_SUBJEKT_ID + "=" + nNadrizenyId);
				sb.Append(" AND ");
				sb.Append("STAV=" + Convert.ToInt32(StavObjektu.Aktivni));
				if(oExcludeBinding != null)
				{
					sb.Append(" AND ");
					sb.Append(H_S_VAZBA_ID);
					sb.Append("<>");
					sb.Append(oExcludeBinding.VazbaId);
				}

				oReader = ExecuteReader(oConn, OBJ_TYPE, sb.ToString(), null, oTran);

				Hashtable oColumnsMap;
				calvoLia.LimitMachine.LimitMachineDAL.OracleHelper.MapReaderColumns(oReader, out oColumnsMap);

				ArrayList idList = new ArrayList();

				if(oReader.HasRows)
				{
					while(oReader.Read())
					{
						int id = 
							oReader.GetInt32(VratPoradiSloupce(H_S_PODRAZENY_SUBJEKT_ID, oColumnsMap));
						idList.Add(id);
					}
				}

				return idList;
			}
			catch(Exception e)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_SUBJECT_BINDING");
				throw new System.ApplicationException(strMsg, e);
			}
			finally
			{
				if (oReader != null)
				{
					if (!oReader.IsClosed)
						oReader.Close();
				}

				if (bClose)
				{	
					if (oConn != null)
					{
						if (oConn.State != ConnectionState.Closed)
							oConn.Close();
					}
				}
			}
		}

		public static ArrayList VratitSeznam(MnozinovySubjekt oMnozina, OracleTransaction oTran)
		{
			ArrayList oPolozky = new ArrayList();
			// The procedure receives the set's ObjektId followed by a null second argument, packed
			// into an object array in this order.
			oPolozky.Add(oMnozina.ObjektId);
			oPolozky.Add(null);

			object[] objList = new object[oPolozky.Count];
			oPolozky.CopyTo(objList);

			return VratitSeznam("VAZBA_SUBJEKT_SUBJEKT_PKG.VratitSeznamMnozinovySubjekt", 
				objList, new DbData.NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}

	}
}
