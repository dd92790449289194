using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OracleClient;
using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL {
    /// <summary>
    /// Reference data cached in static tables when the type is first used. Lookups and
    /// VratitSeznam(bool) read only these tables, so rows changed in the database are not seen for
    /// the life of the process.
    /// </summary>
    [Serializable]
    public class Country : DbData {
        public static string OBJ_TYPE = "COUNTRY";
        public const string H_S_COUNTRY_ID = "COUNTRYID";
        public const string H_S_NAZEV      = "NAZEV";
        public const string H_S_KOD        = "CODE";

        private int    m_nCountryId;
        private string m_strNazev;
        private string m_strKod;
        private static Hashtable hashKod;
        private static Hashtable hashId;
        private static List<Country> listCountries;

        #region Public properties

        public int CountryId {
            get {
                return m_nCountryId;
            }
        }

        public string Nazev {
            get {
                return m_strNazev;
            }
            set {
                m_strNazev = value;
            }
        }

        public string Kod {
            get {
                return m_strKod;
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Static constructor
        /// </summary>
        static Country() {
            // Runs once per AppDomain. If the database load throws here, every later use of
            // Country throws TypeInitializationException, and there is no retry.
            RefreshData();
        }

        /// <summary>
        /// Creates new instance of Country from OracleDataReader
        /// </summary>
        /// <param name="oReader">OracleDataReader</param>
        /// <param name="oColumnsMap">Hashtable with column aliases as keys and column ordinals as values</param>
        /// <returns></returns>
        internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap) {
            // Create instance
            Country oInstance = new Country();

            // Load data
            oInstance.NactiDataObjektuInternal(oReader, oColumnsMap);
            return oInstance;
        }
        #endregion

        #region Instance methods


        /// <summary>
        /// Helper method used in NactiDataObjektu method. 
        /// </summary>
        /// <param name="strView">View name</param>
        /// <param name="strPodminka">WHERE clause</param>
        /// <param name="strRazeni">ORDERING clause</param>
        protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni) {
            strView = OBJ_TYPE;
            // The id is an int, so it needs no quoting. Example: id 42 gives "COUNTRYID=42".
            strPodminka = "COUNTRYID=" + m_nCountryId;
            strRazeni = null;
        }

        /// <summary>
        /// Method reads data of Country instance loaded from database (used by GET operation)
        /// </summary>
        /// <param name="oReader">Instance of OracleDataReader</param>
        /// <param name="oColumnsMap">Hashtable where key = column name, value = ordinal</param>
        protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap) {
            try {
                m_nCountryId = oReader.GetInt32(VratPoradiSloupce(H_S_COUNTRY_ID, oColumnsMap));
                m_strNazev   = oReader.GetString(VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
                m_strKod     = oReader.GetString(VratPoradiSloupce(H_S_KOD, oColumnsMap));
                // The raw integer is cast to StavObjektu without a range check. Any value other
                // than 1 makes IsValid false.
                m_eStav      = (StavObjektu)oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));
            }
            catch (Exception ex) {
                // Prepare user friendly message
                string strErrorMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
                throw new ApplicationException(strErrorMsg, ex);
            }
        }


        public static ArrayList VratitSeznam(bool bPouzeNezrusene) {
            ArrayList retVal = new ArrayList();
            foreach (Country tempItem in listCountries) {
                // When bPouzeNezrusene is false, all rows are returned, including inactive ones.
                if (tempItem.IsValid || !bPouzeNezrusene) {
                    retVal.Add(tempItem);
                }
            }

            return retVal;
        }


        private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran) {
            return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
        }

        /// <summary>
        /// Za pomoci identifikátoru vrací referenci na instanci třídy reprezentující danou zemi
        /// </summary>
        /// <param name="nCountryId">identifikátor země</param>
        /// <returns>instance třídy reprezentující danou zemi</returns>
        public static Country VratitCountry(int nCountryId) {
            // A missing id returns null, not an exception, because the Hashtable indexer yields
            // null and "as" keeps it null.
            return hashId[nCountryId] as Country;
        }


        /// <summary>
        /// Za pomoci kódu vrací referenci na instanci třídy reprezentující danou zemi
        /// </summary>
        /// <param name="strKod">kód země</param>
        /// <returns>instance třídy reprezentující danou zemi</returns>
        public static Country VratitCountry(string strKod) {
            return hashKod[strKod] as Country;
        }

        private static void RefreshData() {
            // The ordering is non-empty, so the base loader switches the session to Czech sorting.
            // listCountries keeps this order, and VratitSeznam(bool) relies on it.
            ICollection collAll = VratitSeznam(null, "Nazev ASC", null);

            hashKod = new Hashtable(collAll.Count);
            hashId = new Hashtable(collAll.Count);
            listCountries = new List<Country>();
            foreach (Country item in collAll) {
                // If a code or id appears twice, the later row replaces the earlier one in the
                // hash tables, while listCountries keeps both.
                hashKod[item.m_strKod] = item;
                hashId[item.m_nCountryId] = item;
                listCountries.Add(item);
            }

        }

        #endregion
    }
}
