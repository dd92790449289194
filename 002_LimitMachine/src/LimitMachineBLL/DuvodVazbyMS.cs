using System;
using System.Collections;
using System.Data.OracleClient;
using System.Linq;
using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL {
    /// <summary>
    /// DuvodVazbyMS
    /// </summary>
    [Serializable]
    public class DuvodVazbyMS : DbData {
        public static string OBJ_TYPE = "DUVODVAZBYMS";
        public const string H_S_DUVOD_VAZBY_MS_ID = "DUVODVAZBYMSID";
        public const string H_S_TYP_MNOZINY_ID = "TYPMNOZINYID";
        public const string H_S_NAZEV = "NAZEV";
        public const string H_S_KOD = "CODE";

        private int m_nDuvodVazbyMSId;
        private int m_nTypMnozinyId;
        private string m_strNazev;
        private string m_strKod;
        private static Hashtable hashKod;
        private static Hashtable hashId;

        #region Public properties

        public int DuvodVazbyMSId {
            get {
                return m_nDuvodVazbyMSId;
            }
        }

        public int TypMnozinyId {
            get {
                return m_nTypMnozinyId;
            }
        }

        public string Nazev {
            get {
                return m_strNazev;
            }
        }

        public string Kod {
            get {
                return m_strKod;
            }
        }

        #endregion

        /// <summary>
        /// Typy důvodů vazeb při koncentraci rizik
        /// </summary>
        public enum Type {
            /// <summary>
            /// Lookup by type uses the enum member name as CODE, so each name must equal a CODE
            /// value exactly. The numeric values play no part in that lookup.
            /// </summary>
            ECONOMICAL = 1,
            OWNERSHIP = 2,
            VIADEPUTY = 3,
            EDOUTOFGCC = 4,
        }

        #region Static methods

        /// <summary>
        /// Static constructor
        /// </summary>
        static DuvodVazbyMS() {
            // A load failure here leaves the type unusable, because every later access throws
            // TypeInitializationException.
            RefreshData();
        }

        /// <summary>
        /// Creates new instance of DuvodVazbyMS from OracleDataReader
        /// </summary>
        /// <param name="oReader">OracleDataReader</param>
        /// <param name="oColumnsMap">Hashtable with column aliases as keys and column ordinals as values</param>
        /// <returns></returns>
        internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap) {
            // Create instance
            DuvodVazbyMS oInstance = new DuvodVazbyMS();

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
            // Example: id 3 gives "DUVODVAZBYMSID=3".
            strPodminka = H_S_DUVOD_VAZBY_MS_ID + "=" + m_nDuvodVazbyMSId;
            strRazeni = null;
        }

        /// <summary>
        /// Method reads data from DuvodVazbyMS instance loaded from database (used by GET operation)
        /// </summary>
        /// <param name="oReader">Instance of OracleDataReader</param>
        /// <param name="oColumnsMap">Hashtable where key = column name, value = ordinal</param>
        protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap) {
            try {
                m_nDuvodVazbyMSId = oReader.GetInt32(VratPoradiSloupce(H_S_DUVOD_VAZBY_MS_ID, oColumnsMap));
                m_nTypMnozinyId = oReader.GetInt32(VratPoradiSloupce(H_S_TYP_MNOZINY_ID, oColumnsMap));
                m_strNazev = oReader.GetString(VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
                m_strKod = oReader.GetString(VratPoradiSloupce(H_S_KOD, oColumnsMap));
                m_eStav = (StavObjektu)oReader.GetInt32(VratPoradiSloupce(H_S_STAV, oColumnsMap));
            }
            catch (Exception ex) {
                // Připrave text chyby
                string msgException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
                throw new ApplicationException(msgException, ex);
            }
        }


        #endregion

        /// <summary>
        /// Returns loaded DuvodVazbyMS items ordered by name
        /// </summary>
        public static ArrayList VratitSeznam(bool bPouzeNezrusene) {
            ArrayList retVal = new ArrayList();

            // Hashtable keeps no order, so the list is sorted here on every call. OrderBy on
            // strings uses the current culture, which can differ from the Czech database sort.
            foreach (DuvodVazbyMS item in hashId.Values.Cast<DuvodVazbyMS>().OrderBy(dv => dv.Nazev)) {
                if (item.IsValid || !bPouzeNezrusene) {
                    retVal.Add(item);
                }
            }

            return retVal;
        }


        private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran) {
            return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(NactiDataObjektu), oTran);
        }

        /// <summary>
        /// Za pomoci identifikátoru vrací referenci na instanci třídy reprezentující daný důvod vazby
        /// </summary>
        /// <param name="nDuvodVazbyMSId">identifikátor důvodu vazby</param>
        /// <returns>instance třídy reprezentující daný důvod vazby</returns>
        public static DuvodVazbyMS VratitDuvodVazbyMS(int nDuvodVazbyMSId) {
            // An unknown id returns null.
            return hashId[nDuvodVazbyMSId] as DuvodVazbyMS;
        }


        /// <summary>
        /// Za pomoci kódu vrací referenci na instanci třídy reprezentující daný důvod vazby
        /// </summary>
        /// <param name="strKod">kód důvodu vazby</param>
        /// <returns>instance třídy reprezentující daný důvod vazby</returns>
        public static DuvodVazbyMS VratitDuvodVazbyMS(string strKod) {
            return hashKod[strKod] as DuvodVazbyMS;
        }

        /// <summary>
        /// Vrací referenci na instanci třídy reprezentující daný důvod vazby
        /// </summary>
        /// <param name="reasonType">typ důvodu vazby</param>
        /// <returns></returns>
        public static DuvodVazbyMS VratitDuvodVazbyMS(DuvodVazbyMS.Type reasonType) {
            // Example: Type.OWNERSHIP looks up the code "OWNERSHIP". If that code is absent, the
            // result is null.
            return VratitDuvodVazbyMS(reasonType.ToString());
        }

        private static void RefreshData() {
            // The ordering is non-empty, so the Czech NLS_SORT is applied, though only the hash
            // tables keep the result and they lose the order.
            ICollection collAll = VratitSeznam(null, H_S_NAZEV, null);

            hashKod = new Hashtable(collAll.Count);
            hashId = new Hashtable(collAll.Count);

            foreach (DuvodVazbyMS item in collAll) {
                // If a code or id appears twice, the later row wins.
                hashKod[item.m_strKod] = item;
                hashId[item.m_nDuvodVazbyMSId] = item;
            }
        }

    }
}
