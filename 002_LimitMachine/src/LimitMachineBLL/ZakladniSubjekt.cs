/*
 * Represents a subject stored in the Oracle table or view named by OBJ_TYPE and enriched from the
 * SubjectDirectoryService web service. Loading happens in two steps: the inherited reader logic
 * fills the base fields, then NactiDataObjektuInternal asks the directory for the same local ID
 * and overwrites code, name, status and the currently valid attributes. Only the infoklient ID and
 * the corporate flag always come from the database columns. Saving goes through the stored
 * procedure ZAKLADNI_SUBJEKT_PKG.Ulozit, and on a first save the new ID is taken back from its
 * output parameters. The static helpers find subjects by database condition or by directory
 * search, and list direct predecessors and successors as DataViews.
 */
using System;
using System.Web;
using System.Data;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.OracleClient;
using System.Globalization;
using SubjebelleTix.Base.SubjectDirectoryService;
using calvoLia.LimitMachine.WebService;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
    //! Základní (výchozí) data o subjektu registrovaná v systému  
    [Serializable()]
    public class ZakladniSubjekt : SUzel, IPersistence
    {
        #region Data
        /// <summary>
        /// Shared directory client used by every instance and static helper. It is created once in
        /// the static constructor, so all calls in the AppDomain go through this one object.
        /// </summary>
        public static SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService SubjectDirectoryService;

        /// <summary>
        /// Used as the view or table name both in GetReaderParam and in the list query in
        /// VratitSeznam.
        /// </summary>
        private static string OBJ_TYPE = "ZAKLADNISUBJEKT";

        /// <summary>
        /// Column names for database reads and conditions. H_S_RC and H_S_SWIFT also serve as
        /// directory attribute codes and search-mask codes, while the IC attribute is matched with
        /// the literal "IC", not H_S_ICO ("ICO").
        /// </summary>
        internal const string H_S_SUBJEKT_ID = "LOCALID";
        public const string H_S_INFOKLIENT_ID = "INFOKLIENTID";
        public const string H_S_TS_KOD = "TSCODE";
        public const string H_S_MIDAS_KOD = "MIDASCODE";
        public const string H_S_COCONUT_KOD = "COCONUTCODE";
        public const string H_S_JMENO = "JMENO";
        public const string H_S_PRIJMENI = "PRIJMENI";
        public const string H_S_FIRMA = "FIRMA";
        public const string H_S_RC = "RC";
        public const string H_S_ICO = "ICO";
        public const string H_S_SWIFT = "SWIFT";
        public const string H_S_CORPORATE_FLAG = "CORPORATEFLAG";
        public const string H_S_DATUM_NAROZENI = "DATUMNAROZENI";

        /// <summary>
        /// Zero means no infoklient link. Ulozit sends it as null, and NactiDataObjektuInternal
        /// resets it to 0 when the column is DB null.
        /// </summary>
        protected long   m_nInfoklientId = 0;                                   //!< Infoklient ID

        protected string m_strRc = null;                                        //!< Rodne cislo
        protected string m_strIco = null;                                       //!< IC
        protected string m_strSwift = null;                                     //!< SWIFT kod
        protected bool   m_bCorporateFlag = false;                              //!< Priznak firmy
        /// <summary>
        /// After a directory load this holds the BirthDate attribute reformatted as a short date in
        /// the current culture, not the raw ISO text.
        /// </summary>
        protected string m_strDatumNarozeni = null;                             //!< Datum narozeni nebo IC
        protected string m_strStatus;                                           //!< Status from SD.
        protected string m_strQuoted;                                           //!< Issued securities quoted.

        #endregion
        #region Properties
        //! ID skupiny

        public int SubjektId
        {
            get
            {
                // The subject ID is the inherited object ID. It stays 0 until the first Ulozit
                // stores the ID returned by the procedure.
                return m_nObjektId;
            }
        }

        //! Infoklient ID

        public long InfoKlientId
        {
            get
            {
                return m_nInfoklientId;
            }

            set
            {
                // Negative values are rejected. Zero is still allowed and is treated as "no
                // infoklient" when saving.
                if (value < 0) throw new System.ArgumentException("InfoKlientId");
                m_nInfoklientId = value;
            }
        }

        //! Rodne cislo

        public string Rc
        {
            get
            {
                return m_strRc;
            }

            set
            {
                m_strRc = value;
            }
        }

        //! IC

        public string Ico
        {
            get
            {
                return m_strIco;
            }

            set
            {
                m_strIco = value;
            }
        }

        //! SWIFT

        public string Swift
        {
            get
            {
                return m_strSwift;
            }

            set
            {
                m_strSwift = value;
            }
        }

        //! Priznak firmy

        public bool CorporateFlag
        {
            get
            {
                return m_bCorporateFlag;
            }
        }

        //! Datum narozeni nebo IC

        public string DatumNarozeni
        {
            get
            {
                return m_strDatumNarozeni;
            }

            set
            {
                m_strDatumNarozeni = value;
            }
        }

        //! Status

        public string Status
        {
            get
            {
                return m_strStatus;
            }

            set
            {
                m_strStatus = value;
            }
        }

        //! Issued securities quoted.

        public string Quoted
        {
            get
            {
                return m_strQuoted;
            }

            set
            {
                m_strQuoted = value;
            }
        }

        #endregion

        #region Public methods

        //! Enum hodnoty urcujici kod identifikace subjektu
        public enum IdentCodeType
        {
            Infoklient = 1         		//!< aSKupina je infoklient skupina
            , Midas                         //!< aSKupina je midas skupina
            , RegistrationNumber            //!< aSKupina je registracni cislo, europejsky standard je IČ.
        };

        //! Enum hodnoty urcujici kod hledaneho subjektu

        public enum SearchMaskType
        {
            /// <summary>
            /// The order matters only inside VyhledatSubjekt, where each value is mapped to a
            /// directory mask code.
            /// </summary>
            Ic = 0                       //!< aSkupina je IC
            , Rc                           //!< aSkupina je RC
            , Swift                        //!< aSkupina je SWIFT
            , PartnerId                    //!< aSkupina je ID Partnera
        };

        /// <summary>
        /// Fixes the node type to Subjekt. Callers use this bare constructor when the fields are
        /// filled afterwards from a reader, as the NactiDataObjektu factory does.
        /// </summary>
        protected ZakladniSubjekt()
            : base(SUzel.UzelTyp.Subjekt)
        {
        }

        /// <summary>
        /// Creates a new, unsaved, active subject. ID 0 makes the next Ulozit insert it and take
        /// the generated ID.
        /// </summary>
        public ZakladniSubjekt(string strNazev)
            : this()
        {
            m_nObjektId = 0;
            m_strNazev = strNazev;
            m_eStav = StavObjektu.Aktivni;
        }

        public ZakladniSubjekt(int nSubjektId, OracleTransaction oTran)
            : this()
        {
            // IDs of zero or less are rejected before any database access, because 0 means "not
            // yet saved".
            if (nSubjektId <= 0) throw new ArgumentException("nSubjektId");
            m_nObjektId = nSubjektId;
            // Loads the record at once through the inherited loading method, using the given
            // transaction.
            NactiDataObjektu(oTran);
        }

        static ZakladniSubjekt()
        {
            // Runs once, before first use of the type, so SubjectDirectoryService is ready for the
            // static search and listing methods too.
            ZakladniSubjekt.SubjectDirectoryService = calvoLia.LimitMachine.WebService.Utils.CreateSubjectDirectorytService();
        }
        #endregion

        #region Public methods

        //! Ulozeni
        /*!
          \param oTrans - otevrena transakce, jestlize je null, pak se pouzije autonomni transakce
        */

        public override void Ulozit(OracleTransaction oTrans)
        {
            try
            {
                // The order of items must match the positional parameters of
                // ZAKLADNI_SUBJEKT_PKG.Ulozit, as the trailing comments name them. Adding or
                // removing an entry shifts every later parameter.
                ArrayList oList = new ArrayList();
                oList.Add(m_nObjektId);													// p_aSubjektId               
                // An empty code is sent as null, the same as a missing code.
                oList.Add((m_strKod != null && m_strKod.Length > 0) ? m_strKod : null);	// p_cSubjektKod                
                oList.Add(m_strNazev);													// p_cNazev         
                // The cast to object is needed so the conditional can yield either null or the
                // boxed long.
                oList.Add((m_nInfoklientId == 0) ? null : (object) m_nInfoklientId);    // p_aInfoklientId
                // Subjekt od 2.4.2002 nemusi mit k dispozici parametry 
                // v infoklientu vnesene pri akceptaci
                oList.Add(null);	// p_cTskod	
                oList.Add(null);	// p_cMidasKod	
                oList.Add(null);   	// p_cCoconutKod	
                oList.Add(null);	// p_cDatumNarozeni
                oList.Add(null);	// p_cJmeno
                oList.Add(null);	// p_cPrijmeni
                oList.Add(null);	// p_cFirma
                oList.Add(null);    // p_cRc	
                oList.Add(null);	// p_cIco
                oList.Add(null);	// p_cSwift
                // The state is passed as its enum's integer value.
                oList.Add((int)m_eStav);  // p_nStav

                Hashtable outParams;
                // outParams receives the procedure's output values keyed by name. A null
                // transaction is allowed here, as the method's doc comment explains.
                base.Ulozit("ZAKLADNI_SUBJEKT_PKG.Ulozit", oList, out outParams, oTrans);

                // Only a first save reads back ASUBJEKTID. An existing subject keeps its ID.
                if (m_nObjektId == 0)
                    m_nObjektId = Convert.ToInt32(outParams["ASUBJEKTID"]);
            }
            catch (System.Exception ex)
            {
                // Any failure, including one from the base call or the ID conversion, is rewrapped
                // with a localized message and keeps the original as the inner exception.
                string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BASIC_SUBJECT");
                throw new ApplicationException(strMsg, ex);
            }
        }

        //! Zruseni ulozeni

        public override void Zrusit(OracleTransaction oTran)
        {
            // Cancelling a basic subject is not supported, so every call throws, whatever
            // transaction is passed.
            string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_CANCEL_BASIC_SUBJECT");
            throw new ApplicationException(strMsg);
        }

        //! Subjektu seznam predchudcu

        public static DataView PrimiPredchudci(int subjectId)
        {
            SubjectInfo[] predecessors;
            // The directory works with string local codes, so the int ID is converted.
            // predecessors is only read when the status is OK.
            Status stat = SubjectDirectoryService.GetLocalSubjectDirectPredecessor(subjectId.ToString(), out predecessors);

            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("SDSubjectId"));
            dt.Columns.Add(new System.Data.DataColumn("PartyId"));
            dt.Columns.Add(new System.Data.DataColumn("Name"));
            dt.Columns.Add(new System.Data.DataColumn("Status"));
            dt.Columns.Add(new System.Data.DataColumn("StatusText"));
            dt.Columns.Add(new System.Data.DataColumn("StatusDate"));

            // On any status other than OK the method returns an empty but fully shaped view, so
            // callers can bind it without checking for null.
            if (stat.Code == StatusCode.OK)
            {
                for (int i = 0; i < predecessors.Length; ++i)
                {
                    System.Data.DataRow row = dt.NewRow();
                    int sdSubjectId = predecessors[i].Id;

                    row["SDSubjectId"] = sdSubjectId;
                    row["PartyId"] = predecessors[i].MasterSubject.Code;
                    row["Name"] = predecessors[i].MasterSubject.Name;
                    row["Status"] = predecessors[i].MasterSubject.Status;
                    // The comparison is case-sensitive, so only exactly "ACTIVE" shows as active.
                    // Any other value, including null, shows as inactive.
                    row["StatusText"] = ((predecessors[i].MasterSubject.Status == "ACTIVE") ? "Aktivní" : "Neaktivní");
                    row["StatusDate"] = predecessors[i].MasterSubject.StatusDate;
                    dt.Rows.Add(row);
                }
            }

            // Predecessors are sorted by name. The successor list below is left in service order.
            dt.DefaultView.Sort = "Name";
            return dt.DefaultView;
        }

        //! Subjektu seznam naslednickych subjektu

        public static DataView Naslednici(int subjectId)
        {
            SubjectInfo[] successorsFirstLevel;
            // Same pattern as PrimiPredchudci, with an extra Level column.
            Status stat = SubjectDirectoryService.GetLocalSubjectSuccessor(subjectId.ToString(), out successorsFirstLevel);

            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(new System.Data.DataColumn("Level"));
            dt.Columns.Add(new System.Data.DataColumn("SDSubjectId"));
            dt.Columns.Add(new System.Data.DataColumn("PartyId"));
            dt.Columns.Add(new System.Data.DataColumn("Name"));
            dt.Columns.Add(new System.Data.DataColumn("Status"));
            dt.Columns.Add(new System.Data.DataColumn("StatusText"));
            dt.Columns.Add(new System.Data.DataColumn("StatusDate"));

            if (stat.Code == StatusCode.OK)
            {
                for (int i = 0; i < successorsFirstLevel.Length; ++i)
                {
                    System.Data.DataRow row = dt.NewRow();
                    int sdSubjectId = successorsFirstLevel[i].Id;

                    // Level is the 1-based position in the returned array, so the third successor
                    // gets Level 3.
                    row["Level"] = i + 1;
                    row["SDSubjectId"] = sdSubjectId;
                    row["PartyId"] = successorsFirstLevel[i].MasterSubject.Code;
                    row["Name"] = successorsFirstLevel[i].MasterSubject.Name;
                    row["Status"] = successorsFirstLevel[i].MasterSubject.Status;
                    row["StatusText"] = ((successorsFirstLevel[i].MasterSubject.Status == "ACTIVE") ? "Aktivní" : "Neaktivní");
                    row["StatusDate"] = successorsFirstLevel[i].MasterSubject.StatusDate;
                    dt.Rows.Add(row);
                }
            }

            return dt.DefaultView;
        }


        //! Nacteni dat objektu
        /*!
          \param  oReader - otevreny reader
          \param  oColumnsMap - pole mapujici fyzicke cislo sloupce na definovany alias
          \return vrati vytvoreny objekt, naplneny daty
        */
        internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
        {
            // Serves as the factory passed as a delegate to VratitSeznam. It uses the protected
            // constructor because the reader supplies the ID and the fields.
            ZakladniSubjekt oSubjekt = new ZakladniSubjekt();
            oSubjekt.NactiDataObjektuInternal(oReader, oColumnsMap);

            return oSubjekt;
        }
        #endregion

        #region Protected methods
        //! Vraceni parametru pro reader
        /*!
          \param  strView - cil dotazu - view nebo tabulka
          \param  strPodminka - podminka
          \param  strRazeni - razeni
        */
        protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
        {
            strView = OBJ_TYPE;
            // The condition is built from the current ID, for example ID 42 gives "LOCALID=42".
            // The ID is an int, so no quoting is needed.
            strPodminka = H_S_SUBJEKT_ID + "=" + m_nObjektId;
            strRazeni = null;
        }

        //! Nacteni dat objektu
        /*!
          \param  oReader - otevreny reader
          \param  oColumnsMap - pole mapujici fyzicke cislo sloupce na definovany alias
        */
        protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
        {
            try
            {
                // The base call must run first: it sets m_nObjektId and the database name that the
                // directory lookup and the fallback below rely on.
                base.NactiDataObjektuInternal(oReader, oColumnsMap);

                Subject subject;
                // Every loaded subject costs one web service call, which also applies to each row
                // of a VratitSeznam result.
                Status stat = ZakladniSubjekt.SubjectDirectoryService.GetLocalSubject(this.m_nObjektId.ToString(), out subject);

                if (stat.Code == StatusCode.OK && subject != null)
                {
                    // The directory values replace the code, name and status read from the
                    // database.
                    m_strKod = subject.Id.ToString(); // => kod je interní ID subjektu ve SD.
                    m_strNazev = subject.Name;
                    m_strStatus = subject.Status;

                    foreach (SubjectAttribute attribute in subject.Attribute)
                    {
                        // Only attributes valid right now are applied. For example, ValidFrom
                        // yesterday with no ValidTo is taken, while ValidTo earlier today is
                        // skipped. If two valid attributes share a code, the later one in the
                        // array wins.
                        if (attribute.ValidFrom <= DateTime.Now && (!attribute.ValidToSpecified || attribute.ValidTo > DateTime.Now))
                        {
                            switch (attribute.Code)
                            {
                                case H_S_RC:
                                    m_strRc = attribute.Value;
                                    break;
                                case "IC":
                                    m_strIco = attribute.Value;
                                    break;
                                case H_S_SWIFT:
                                    m_strSwift = attribute.Value;
                                    break;
                                case "BirthDate":
                                    // The service value must be exactly yyyy-MM-dd, or ParseExact
                                    // throws and the whole load fails. For example, 1980-03-15
                                    // becomes 15.03.1980 under a Czech culture and 3/15/1980 under
                                    // en-US.
                                    m_strDatumNarozeni = DateTime.ParseExact(attribute.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("d");
                                    break;
                                case "StockExchangeListedCompany":
                                    m_strQuoted = attribute.Value;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // When the directory lookup does not succeed, the database name is kept with
                    // the prefix "(!SD)". Code, status and attributes then stay as the base load
                    // left them.
                    m_strNazev = "(!SD)" + oReader.GetString(DbData.VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
                }

                // The value is reset first so a reused object never keeps a stale ID when the
                // column is null.
                m_nInfoklientId = 0;

                if (!oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_INFOKLIENT_ID, oColumnsMap)))
                {
                    m_nInfoklientId = oReader.GetInt32(DbData.VratPoradiSloupce(H_S_INFOKLIENT_ID, oColumnsMap));
                }

                m_bCorporateFlag = false;

                if (!oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_CORPORATE_FLAG, oColumnsMap)))
                {
                    // A nonzero integer gives true, and zero gives false.
                    m_bCorporateFlag = Convert.ToBoolean(oReader.GetInt32(DbData.VratPoradiSloupce(H_S_CORPORATE_FLAG, oColumnsMap)));
                }

                // Every loaded subject is marked active, whatever the database or the directory
                // status says.
                m_eStav = StavObjektu.Aktivni;
            }
            catch (System.Exception ex)
            {
                // Reader, directory and parsing errors all come out as one ApplicationException
                // that keeps the cause as its inner exception.
                string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
                throw new ApplicationException(strMsg, ex);
            }
        }

        //! Vraceni seznamu primych predku touhoto uzlu
        /*!
          \param  oTran - otevrena transakce, jestlize je null, pak se pouzije connection autonomni transakce
          \return seznam objektu tridy SUzel
        */
        public override ArrayList VratitSeznamPrimychPredku(OracleTransaction oTran)
        {
            // A basic subject has no predecessor nodes in this hierarchy, so an empty list is
            // returned without a database call.
            return new ArrayList(0);
        }

        //! Vraceni seznamu primych potomku touhoto uzlu
        /*!
          \param  oTran - otevrena transakce, jestlize je null, pak se pouzije connection autonomni transakce
          \return seznam objektu tridy SUzel
        */
        public override ArrayList VratitSeznamPrimychPotomku(OracleTransaction oTran)
        {
            // Likewise, it never has child nodes.
            return new ArrayList(0);
        }

        //! Nacteni seznamu zakladnich subjektu podle podminky
        /*!
          \param  strPodminka - podminka
          \param  oTran - aktivni transakce
          \return nactene objekty
        */
        private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
        {
            // Queries the OBJ_TYPE view and builds each row into a ZakladniSubjekt through the
            // factory above.
            return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate(ZakladniSubjekt.NactiDataObjektu), oTran);
        }

        //! Vyhledani subjektu podle kodu subjektu
        /*!
          \param  maskType - Typ hledané masky.
          \param  mask - Hledaná maska.
          \return nactene objekty
        */
        public static ArrayList VyhledatSubjekt(SearchMaskType maskType, string mask)
        {
            var searchMask = new SearchMask();

            switch (maskType)
            {
                case SearchMaskType.Ic:
                    // Search codes are the directory's attribute codes. IC uses the literal "IC",
                    // the same code NactiDataObjektuInternal matches.
                    searchMask.Code = "IC";
                    break;

                case SearchMaskType.Rc:
                    searchMask.Code = H_S_RC;
                    break;

                case SearchMaskType.Swift:
                    searchMask.Code = H_S_SWIFT;
                    break;

                case SearchMaskType.PartnerId:
                    searchMask.Code = "SIEBEL";
                    break;
                default:
                    // Any value outside the four enum members, for example a cast integer, is
                    // rejected.
                    throw new NotSupportedException("maskType");
            }

            searchMask.Value = mask;

            LocalSubjectInfo[] subjects;
            // The search asks for at most two hits, which is enough to tell a unique match from an
            // ambiguous one.
            Status stat = SubjectDirectoryService.SearchLocalSubject(new[] { searchMask}, 2, out subjects);

            ArrayList subjList = null;
            // Returns null when the call fails or nothing is found, so callers must check for null
            // before reading Count.
            if (stat.Code == StatusCode.OK && subjects != null && subjects.Length > 0)
            {
                if (subjects.Length == 1)
                {
                    subjList = new ArrayList(1);

                    // LocalCode must be a positive integer string, or the conversion or the
                    // constructor throws. The subject is loaded with a null transaction.
                    subjList.Add(new ZakladniSubjekt(Convert.ToInt32(subjects[0].LocalCode), null));
                }
                else
                {
                    // With two or more hits no subject is loaded, and the caller gets a list with
                    // Count 2 and both entries null.
                    subjList = new ArrayList(2);
                    subjList.Add(null);
                    subjList.Add(null);
                }
            }

            return subjList;
        }

        #endregion

        #region Static methods

        //! Nacteni zakladniho subjektu na zaklade identifikace
        /*!
          \param  identCodeType - typ identifikace subjektu
          \param  subjectCode - kod subjektu
          \param  oTran - aktivni transakce
          \return nactene objekty
        */
        public static ZakladniSubjekt VratitSubjekt(IdentCodeType identCodeType, string subjectCode, OracleTransaction oTran)
        {
            ZakladniSubjekt basicSubj = null;

            string condition;

            switch (identCodeType)
            {
                case IdentCodeType.Infoklient:
                    // The code must be numeric: Convert.ToInt64 throws on other text, and a null
                    // code converts to 0, giving "INFOKLIENTID=0".
                    condition = H_S_INFOKLIENT_ID + "=" + Convert.ToInt64(subjectCode);
                    break;
                case IdentCodeType.Midas:
                    // Text codes are quoted with embedded single quotes doubled, so O'Neil becomes
                    // MIDASCODE='O''Neil'. A null code becomes an empty string literal.
                    condition = H_S_MIDAS_KOD + "='" + (subjectCode ?? "").Replace("'", "''") + "'";
                    break;
                case IdentCodeType.RegistrationNumber:
                    condition = H_S_ICO + "='" + (subjectCode ?? "").Replace("'", "''") + "'";
                    break;
                default:
                    throw new System.Exception("Internal error: Unknown external subject directory.");
            }

            ArrayList objList = ZakladniSubjekt.VratitSeznam(condition, null, oTran);

            if (objList.Count > 0)
            {
                // More than one matching row is treated as an identification conflict and throws
                // instead of picking one.
                if (objList.Count > 1) // duplicity v identifikaci!
                    throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_PARTNERID_DUPLICITY"));

                basicSubj = (ZakladniSubjekt)objList[0];
            }

            // Returns null when no row matches.
            return basicSubj;
        }

        #endregion

        #region Implementace metod tridy Essk

        //! Vrati vsechny podily toho subjektu ve vsech skupinach

        public ArrayList VratitPodilyVeSkupinach(System.Data.OracleClient.OracleTransaction oTran)
        {
            // The lookups of shares and links are delegated to Essk and VazbaSubjektSubjekt, which
            // receive this subject and the caller's transaction.
            return Essk.VratitPodilyVeSkupinach(this, oTran);
        }

        //! Vrati vsechny vazby se subjekty v roli vlastniku, se kterym tento subjekt je ve vazbe
        public System.Collections.ICollection VratitSeznamVazebSVlastniky(OracleTransaction oTran)
        {
            return VazbaSubjektSubjekt.VratitSeznamVazebSVlastniky(this, oTran);
        }

        //! Vrati vsechny vazby se subjekty v roli ucastnika, se kterym tento subjekt je ve vazbe
        public System.Collections.ICollection VratitSeznamVazebSUcastmi(OracleTransaction oTran)
        {
            return VazbaSubjektSubjekt.VratitSeznamVazebSUcastmi(this, oTran);
        }
        #endregion

    }
}
