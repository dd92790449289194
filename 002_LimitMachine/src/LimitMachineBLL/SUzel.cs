using System;
using System.Collections;
using System.Data.OracleClient;
using Microsoft.Web.Services3;
using calvoLia.LimitMachine.LimitMachineDAL;
namespace calvoLia.LimitMachine.LimitMachineBLL{
	
	/// <summary> Trida popisujici obecny sluzebni uzel v hierarchi uzlu pro import
	/// (pr. univerzalni limitovy subjekt, virtualni subjekt).
	/// </summary>
	[Serializable()]
	public class SUzel:DbData, IPersistence
	{
		/// <summary> Typ uzlu.</summary>
		public enum UzelTyp
		{
			/// <summary>Unknown </summary>
			Unknown = 0,
			
			/// <summary> Subjekt.</summary>
			Subjekt = 1,
			
			/// <summary> Atributova mnozina.</summary>
			AtributovaMnozina = 2,
			
			/// <summary> Vyctova mnozina.</summary>
			VyctovaMnozina = 3,
			
			/// <summary> Virtualni uzel.</summary>
			Virtualni = 4
		}
		
		/// <summary>
		/// This base class only works through subclasses. Ulozit, Zrusit and the direct predecessor
		/// and successor methods throw until a subclass overrides them.
		/// </summary>
		public const System.String OBJ_TYPE = "SUZEL";
		
        public const System.String H_S_UZEL_ID = "SUZELID";
        public const System.String H_S_UZEL_TYP_ID = "SUZELTYPID";
        public const System.String H_S_OBJEKT_ID = "LOCALID";
		
		public const System.String H_S_NAZEV = "NAZEV";
		public const System.String H_S_KOD = "CODE";
		
		protected int m_nUzelId;
		protected System.String m_strKod = "";
		// kod odpovídající suzel.kod
		protected System.String m_strNazev = "";
		protected UzelTyp m_eUzelTyp;
		protected int m_nObjektId;
		
		/// <summary> Vrací ID uzelu.</summary>
		public int UzelId
		{
			get
			{
				return m_nUzelId;
			}
			
		}
		/// <summary> Typ uzlu (subjekt, atributova mnozina ...)</summary>
		public UzelTyp Typ
		{
			get
			{
				return m_eUzelTyp;
			}
			
		}
		/// <summary> Vrací ID objektu (prislusne atributove mnoziny, subjektu..., do ktereho uzel vstupuje.
		/// </summary>
		public int ObjektId
		{
			get
			{
				return m_nObjektId;
			}
			
		}
		
		public System.String Nazev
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
		
		public System.String Kod
		{
			get
			{
				// An empty or null code falls back to the object id as text, for example ObjektId
				// 42 gives "42".
				if ((m_strKod != null) && (m_strKod.Length > 0))
				{
					return m_strKod;
				}
				// fallback value
				return m_nObjektId.ToString();
			}
			set
			{
				m_strKod = value;
			}
			
		}
		
		protected SUzel()
		{
		}
		
		/// <param name="eUzelTyp">-typ uzlu,
		/// </param>
		protected SUzel(UzelTyp eUzelTyp):this()
		{
			m_eUzelTyp = eUzelTyp;
		}

		/// <exception cref="System.ApplicationException"></exception>
		protected override void  Ulozit(System.String strProc, ArrayList hodnotyParametru, out Hashtable outParameters, OracleTransaction oTrans)
		{
			// The node id is appended as the last procedure parameter. The procedure must return
			// AUZELID. If it does not, Convert.ToInt32(null) gives 0 and the id is reset to 0. The
			// key is removed so callers see only the remaining output parameters.
			hodnotyParametru.Add(this.m_nUzelId);
			base.Ulozit(strProc, hodnotyParametru, out outParameters, oTrans);
			
			m_nUzelId = System.Convert.ToInt32(outParameters["AUZELID"]);
			outParameters.Remove("AUZELID");
		}
		
		/// <exception cref="System.InvalidOperationException">polymorphic error
		/// </exception>
		public virtual void  Ulozit(OracleTransaction oTrans)
		{
			throw new System.InvalidOperationException("Polymorphism programming error.");
		}
		
		/// <exception cref="System.InvalidOperationException">polymorphic error
		/// </exception>
		public virtual void  Zrusit(OracleTransaction oTrans)
		{
			throw new System.InvalidOperationException("Polymorphism programming error.");
		}
		
		/// <summary> Nacte data Objektu .
		/// 
		/// </summary>
		/// <param name="oReader">- zdroj dat (Oracle datareader)
		/// </param>
		/// <param name="oColumnsMap">- tabulka ulozeni dat ze zdroje dat
		/// </param>
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			// This goes through VratitUzel, which picks the concrete subclass by node type, so
			// list reads produce subclass instances rather than bare SUzel.
			return VratitUzel(oReader, oColumnsMap);
		}
		
		protected override void  GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			strPodminka = H_S_UZEL_ID + " = " + m_nUzelId;
			strRazeni = null;
		}
		
		/// <summary> Plni ATRIBUTY objektu daty z databáze.
		/// Pokud chce nasledujici tridy vyuzit tuhle implementaci musí do ni vypsat
		///   nové atributy nově vytvořenou třídou.
		/// </summary>
		/// <param name="oReader">data z databáze</param>
		/// <param name="oColumnsMap">definice požadovaných dat</param>
		/// <exception cref="System.ApplicationException"></exception>
		protected override void  NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try
			{
				m_nUzelId = oReader.GetInt32(VratPoradiSloupce(H_S_UZEL_ID, oColumnsMap));
				m_eUzelTyp = (UzelTyp) oReader.GetInt32(VratPoradiSloupce(H_S_UZEL_TYP_ID, oColumnsMap));                
				m_nObjektId = oReader.GetInt32(VratPoradiSloupce(H_S_OBJEKT_ID, oColumnsMap));
				
				// The node columns are read first, and the shared system columns are then read by
				// the base class.
				NactiSysDataObjektu(oReader, oColumnsMap);
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_NODE");
				throw new System.ApplicationException(message, theException);
			}
		}
		
		/// <exception cref="System.ApplicationException"></exception>
		/// <exception cref="NoDataFoundException">je-li sluzebni uzel nenalezen
		/// </exception>
		public static void  VratitObjektId(int nUzelId, out UzelTyp eUzelTyp, out int nLocalId, OracleTransaction oTran)
		{
			// This method always opens its own connection. The reader and the connection are both
			// closed in finally.
			OracleConnection conn = OracleHelper.GetConnection();
			if (conn == null)
			{
				throw new System.ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
			}
			
			OracleDataReader reader = null;
			try
			{
				conn.Open();
				
				System.String strPodminka = H_S_UZEL_ID + "=" + nUzelId;
				reader = ExecuteReader(conn, OBJ_TYPE, strPodminka, "", null);
				
				Hashtable oColumnsMap;
				OracleHelper.MapReaderColumns(reader, out oColumnsMap);
				
				// At most the first row is used. No row raises NoDataFoundException, which is
				// rethrown unwrapped so callers can tell "not found" from other failures.
				if (reader.HasRows && reader.Read())
				{
					eUzelTyp = (UzelTyp) reader.GetInt32(VratPoradiSloupce(H_S_UZEL_TYP_ID, oColumnsMap));
					nLocalId = reader.GetInt32(VratPoradiSloupce(H_S_OBJEKT_ID, oColumnsMap));
				}
				else
				{
					throw new NoDataFoundException(OBJ_TYPE, H_S_UZEL_ID, nUzelId);
				}
			}
			catch (NoDataFoundException)
			{
				throw ;
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new System.ApplicationException(message, theException);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				
				if (conn != null && conn.State != System.Data.ConnectionState.Closed)
				{
					conn.Close();
				}
			}
		}
		
		/// <summary> Vrátí uzel v čase.
		/// 
		/// </summary>
		/// <param name="nUzelId">identifikátor uzlu</param>
		/// <param name="oTran">transakce</param>
		/// <returns>nová instance uzlu</returns>
		/// <exception cref="System.ApplicationException">pokud se nepodařilo načíst konkrétní typy uzlů<br></br> pokud se nepodařilo načíst informace o uzlu z databáze
		/// </exception>
		public static SUzel VratitUzel(int nUzelId, OracleTransaction oTran)
		{
			UzelTyp eUzelTyp;
			int nLocalId;
			// Resolving the node is two steps: the node id gives the type and local id, and the
			// concrete object is then built from those.
			VratitObjektId(nUzelId, out eUzelTyp, out nLocalId, oTran);
			
			return VratitUzel(eUzelTyp, nLocalId, oTran);
		}
		
		/// <summary> Vrací uzel včetně objektu v daném čase.  
		/// 
		/// </summary>
		/// <param name="eUzelTyp">typ uzlu - subjektu, atributové množiny, virtuálního uzlu</param>
		/// <param name="nLocalId">ID objektu - subjektu, atributové množiny, virtuáního uzlu</param>
		/// <param name="oTran">transakce</param>
		/// <returns>nová instance
		/// </returns>
		/// <exception cref="System.ApplicationException">pokud se nepodařilo načíst informace o uzlu z databáze
		/// </exception>
		public static SUzel VratitUzel(UzelTyp eUzelTyp, int nLocalId, OracleTransaction oTran)
		{
			SUzel uzl = null;
			try
			{
				// Only VyctovaMnozina is handled. Every other type, including Subjekt, raises
				// EX_MSG_BAD_NODE_TYPE, and the catch below wraps it again as
				// EX_MSG_CANNOT_GET_NODE.
				switch (eUzelTyp)
				{
					
					case UzelTyp.VyctovaMnozina: 
						uzl = new MnozinovySubjekt(nLocalId, oTran);
						break;
						
					default: 
						System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_BAD_NODE_TYPE");
						throw new System.ApplicationException(message);
					
				}
			}
			catch (System.Exception theException)
			{
				System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_NODE");
				throw new System.ApplicationException(message, theException);
			}
			return uzl;
		}

        /// <summary> Vrací uzel v čase.
        /// 
        /// </summary>
        /// <param name="oReader">vstupní tok dat</param>
        /// <param name="oColumnsMap">mapa sloupců vstupních dat </param>
        /// <returns>instance uzlu</returns>
        /// <exception cref="System.ApplicationException">pokud se nepodařilo načíst informace o uzlu z toku dat
        /// </exception>
        public static SUzel VratitUzel(OracleDataReader oReader, Hashtable oColumnsMap)
        {
            if (oReader == null)
            {
                throw new ArgumentNullException("oReader");
            }
            SUzel uzl = null;
            try
            {
                UzelTyp eUzelTyp = (UzelTyp)oReader.GetInt32(VratPoradiSloupce(H_S_UZEL_TYP_ID, oColumnsMap));
                // If the change-stamp column is in the map, the reader carries the full object row
                // and the instance is built directly. Otherwise a separate query by local id runs
                // outside any transaction.
                if (oColumnsMap[H_S_RAZITKO_POSLEDNI_ZMENY] != null)
                {
                    switch(eUzelTyp)
                    {
                        case UzelTyp.VyctovaMnozina:
                            uzl = (SUzel)MnozinovySubjekt.NactiDataObjektu(oReader, oColumnsMap);
                            break;
                        default:
                            System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_BAD_NODE_TYPE");
                            throw new System.ApplicationException(message);
                    }
                }
                else
                {
                    // nejsme schopni sestavit instanci ze samotnych
                    // dat, ale musime na to jit pres identifikator uzlu.                  
                    int nLocalId = oReader.GetInt32(VratPoradiSloupce(H_S_OBJEKT_ID, oColumnsMap));
                    uzl = VratitUzel(eUzelTyp, nLocalId, null);
                }
            }
            catch (System.Exception theException)
            {
                System.String message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_PRODUKT");
                throw new System.ApplicationException(message, theException);
            }
            return uzl;
        }

		/// <exception cref="System.ApplicationException"></exception>
		private static ArrayList VratitSeznam(System.String strPodminka, System.String strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
		}
		
		/// <summary> Vrací seznam přímých předků uzlu.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">polymorfni metoda
		/// </exception>
		public virtual ArrayList VratitSeznamPrimychPredku(OracleTransaction oTran)
		{
			throw new System.InvalidOperationException("Polymorphism programming error.");
		}
		
		/// <summary> Vrací seznam přímých potomků uzlu.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">polymorfni metoda
		/// </exception>
		public virtual ArrayList VratitSeznamPrimychPotomku(OracleTransaction oTran)
		{
			throw new System.InvalidOperationException("Polymorphism programming error.");
		}
		
		/// <summary> Vraci seznam absolutních předků daného uzlu.</summary>
		/// <exception cref="System.ApplicationException"></exception>
		public virtual ArrayList VratitSeznamVsechPredku(OracleTransaction oTran)
		{
			// This recurses through each direct predecessor. The ancestors of each direct
			// predecessor come first and the direct predecessors come last. For example, with
			// parents B and C of A, and D as the parent of B, the result is D, B, C. A shared
			// ancestor appears once per path, and the hierarchy must be acyclic or the recursion
			// never ends.
			ArrayList seznam = new ArrayList();
			
			ArrayList primiPredci = VratitSeznamPrimychPredku(oTran);
			
			foreach (SUzel primyPredek in primiPredci)
			{
				seznam.AddRange(primyPredek.VratitSeznamVsechPredku(oTran));
			}
			
			seznam.AddRange(primiPredci);
			
			return seznam;
		}
	}
}
