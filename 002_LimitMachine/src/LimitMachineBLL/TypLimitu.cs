using System;
using System.Collections;
using System.Data.OracleClient;
using System.Text;

using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
    /// <summary>
    /// Reprezentuje statickou rozkodovaci tabulku TYPLIMITU v DB s kódovými hodnotami typů limitů.
    /// </summary>
    [Serializable()]
    public class TypLimitu:DbData
    {
        /// <summary>
        /// Název pohledu v DB.
        /// </summary>
        public static string OBJ_TYPE = "TYPLIMITU";

        /// <summary>
        /// Název primárního klíče ID záznamu.
        /// </summary>
        public const string H_S_TYP_LIMITU_ID = "TYPLIMITUID";

        /// <summary>
        /// Název slupce obsahující název limitu.
        /// </summary>
        public const string H_S_NAZEV = "NAZEV";

        /// <summary>
        /// Název sloupce obsahující kód.
        /// </summary>
        public const string H_S_KOD = "CODE";


        private int m_nTypLimituId;
        private string m_strNazev;
        private string m_strKod;
        /// <summary>
        /// Hodnota primárního klíče o id záznamu.
        /// </summary>
        public int TypLimituId
        {
            get { return m_nTypLimituId;}
        }
        /// <summary>
        /// Název limitu.
        /// </summary>
        public string Nazev
        {
            get { return m_strNazev;}
            set { m_strNazev = value;}
        }
        /// <summary>
        /// Kód.
        /// </summary>
        public string Kod
        {
            get { return m_strKod;}
        }


        /// <summary>
        /// Both tables hold the same instances, so a type fetched by code and by id is one object
        /// and a changed Nazev shows through both.
        /// </summary>
        private static Hashtable hashKod;
        private static Hashtable hashId;

        /// <summary>
        /// Runs once per app domain and loads the whole table into the two caches. If the query
        /// fails, the exception surfaces as a TypeInitializationException and the type stays
        /// unusable until the process restarts.
        /// </summary>
        static TypLimitu()
        {
            RefreshData();
        }

        /// <summary>
        /// Row factory handed to DbData.VratitSeznam as a delegate; it creates one instance per
        /// reader row.
        /// </summary>
        internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
        {
            TypLimitu tl = new TypLimitu();

            tl.NactiDataObjektuInternal(oReader, oColumnsMap);
            return tl;
        }

        /// <summary>
        /// Returns the parameters used to read the record of this instance by its id.
        /// </summary>
        /// <param name="strView">name of the oracle data reader alias (rowsource access)</param>
        /// <param name="strRazeni">possible sorting used when retrieving data with this method</param>
        /// <param name="strPodminka">sql where clause selecting the record of this instance</param>
        protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
        {
            strView = OBJ_TYPE;
            // The condition is built from an int, so it holds only digits, e.g. id 5 gives
            // "TYPLIMITUID=5".
            strPodminka = TypLimitu.H_S_TYP_LIMITU_ID + "=" + this.m_nTypLimituId;
            strRazeni = null;
        }
        /// <summary>
        /// Plni ATRIBUTY objektu daty z databáze.
        /// Pokud chce nasledujici tridy vyuzit tuhle implementaci musí do ni vypsat
        /// nové atributy
        /// </summary>
        /// <exception cref="ApplicationException">pokud doslo k chybe pri manipulaci s atributem</exception>
        protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
        {
            try
            {
                // GetInt32 and GetString throw on a database null. Any null in these columns makes
                // the whole load fail with the ApplicationException below, which keeps the
                // original error as inner exception.
                m_nTypLimituId = oReader.GetInt32(VratPoradiSloupce(TypLimitu.H_S_TYP_LIMITU_ID,oColumnsMap));
                m_strNazev = oReader.GetString(VratPoradiSloupce(TypLimitu.H_S_NAZEV, oColumnsMap));
                m_strKod = oReader.GetString(VratPoradiSloupce(TypLimitu.H_S_KOD, oColumnsMap));                
                m_eStav = (StavObjektu) oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));
            }
            catch (System.Exception theException)
            {
                string message = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
                throw new System.ApplicationException(message, theException);
            }
        }

        /// <summary>
        /// Returns the cached limit types, optionally only the valid ones.
        /// 
        /// Zkratka: Vrací seznam typů limitů
        /// </summary> 
        /// <param name="bPouzeNezrusene">vracet pouze nezrusene typy limitu</param>
        /// <returns>Collection of dao objects</returns>
        public static ArrayList VratitSeznam(bool bPouzeNezrusene)
        {
            // Builds a new list on every call, so callers may change it. The elements are still
            // the shared cached instances, and their order follows Hashtable enumeration, which is
            // not defined.
            ArrayList seznam = new ArrayList();

            foreach (TypLimitu typLimitu in hashId.Values)
            {
                // With bPouzeNezrusene false every cached entry is returned, including cancelled
                // ones.
                if (typLimitu.IsValid || !bPouzeNezrusene)
                {
                    seznam.Add(typLimitu);
                }
            }

            return seznam;
        }

        /// <summary>
        /// Retrieves data from db by criteria and other query parameters and maps them
        /// into the collection of dao objects.
        ///
        /// Zkratka: Vrací seznam typů limitů
        /// </summary>
        /// <param name="strPodminka">three part sql where clause</param>
        /// <param name="strRazeni">possible sorting of data</param>
        /// <returns>Collection of dao objects retrieved using the criterias</returns>
        /// <exception cref="ApplicationException">If the connection is down or the db returns
        /// wrong data (not valid sql)</exception>
        private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
        {
            return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
        }
        /// <summary>
        /// Searches for the instance by its id ind returns it if found.
        /// 
        /// Zkratka: Vrací typ limitu podle id typu limitu
        /// </summary>
        /// <param name="nTypLimituId"></param>
        /// <returns>Typ limitu</returns>
        public static TypLimitu VratitTypLimitu(int nTypLimituId)
        {
            
            // A missing id gives null, not an exception. The key is a boxed int, so only an int
            // argument matches the keys stored in RefreshData.
            return hashId[nTypLimituId] as TypLimitu;
        }
        /// <summary>
        /// Searches for the instance by its kod ind returns it if found.
        /// 
        /// Zkratka: Vrací typ limitu podle kodu typu limitu
        /// </summary>
        /// <param name="strKod"></param>
        /// <returns>Typ limitu</returns>
        public static TypLimitu VratitTypLimitu(string strKod)
        {

            // A missing code gives null, but a null strKod makes the Hashtable throw
            // ArgumentNullException. Matching is case-sensitive.
            return hashKod[strKod] as TypLimitu;
        }

        private static void RefreshData()
        {
            // No condition, no ordering and no transaction, so every row is loaded, cancelled ones
            // included; filtering is done later in memory.
            ICollection seznam = TypLimitu.VratitSeznam(null, null, null);

            hashKod = new Hashtable(seznam.Count);
            hashId = new Hashtable(seznam.Count);

            foreach (TypLimitu typLimitu in seznam)
            {
                // If two rows share a code, the later row replaces the earlier one here, while
                // both stay reachable by id.
                hashKod[typLimitu.m_strKod] = typLimitu;
                hashId[typLimitu.m_nTypLimituId] = typLimitu;
            }
        }
    }


}

//===================================================================================
// Konec souboru 
//===================================================================================
