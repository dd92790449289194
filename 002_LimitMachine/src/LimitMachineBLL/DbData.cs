/*
 * Serves as the abstract base for objects loaded from Oracle. It holds the record status, audit
 * fields (who and when created or modified, last-change stamp) and an optional CoreData user
 * context. The static VratitSeznam overloads open a reader, either through SYS_PKG.OpenView for a
 * view with condition and ordering or through a named procedure. They map the columns once and
 * call a per-row delegate to build the instances. NactiDataObjektu loads one instance through the
 * abstract GetReaderParam and NactiDataObjektuInternal. Ulozit appends user and audit values to a
 * procedure's parameters and copies the returned timestamps back.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL {
    [Serializable]
    public abstract class DbData {
        // Stav záznamu
        public enum StavObjektu {
            /// <summary>
            /// Only Aktivni makes IsValid true; both Neaktivni and Unknown count as not valid.
            /// </summary>
            Neaktivni = 0,
            Aktivni = 1,
            Unknown = -1
        }

        #region Column name constants

        /// <summary>
        /// Subclasses read this column in NactiDataObjektuInternal and cast it straight to
        /// StavObjektu.
        /// </summary>
        public const string H_S_STAV = "STAV";

        public const string H_S_POSLEDNI_ZMENA_KDY = "LASTMODIFIEDAT";

        // Internal interface
        internal const string H_S_POSLEDNI_ZMENA_KYM = "LASTMODIFIEDBY";

        public const string H_S_VYTVORENO_KDY = "CREATEDAT";

        // Internal interface
        internal const string H_S_VYTVORENO_KYM = "CREATEDBY";

        // Internal interface
        internal const string H_S_RAZITKO_POSLEDNI_ZMENY = "TIME_STAMP";

        #endregion

        /// <summary>
        /// Stays Unknown, so IsValid is false, until a subclass loads the STAV column.
        /// </summary>
        protected StavObjektu m_eStav = StavObjektu.Unknown;
        /// <summary>
        /// Ulozit refuses to run while this is null, so it must be assigned before any save.
        /// </summary>
        private CoreData m_oCoredata = null;

        /// <summary>
        /// The audit fields default to the construction time and to user -1 until
        /// NactiSysDataObjektu or a successful Ulozit overwrites them.
        /// </summary>
        protected DateTime m_dtUpraveno = DateTime.Now;
        protected int m_nUpraveno = -1;

        protected DateTime m_dtVytvoreno = DateTime.Now;
        protected int m_nVytvoreno = -1;

        protected DateTime m_dtRazitkoPosledniZmeny = DateTime.Now;

        public DbData() {
        }

        public DbData(DateTime dtUpraveno, int nUpraveno, DateTime dtVytvoreno, int nVytvoreno, DateTime dtRazitkoPosledniZmeny)
            : this() {
            m_dtUpraveno = dtUpraveno;
            m_nUpraveno = nUpraveno;
            m_dtVytvoreno = dtVytvoreno;
            m_nVytvoreno = nVytvoreno;
            m_dtRazitkoPosledniZmeny = dtRazitkoPosledniZmeny;
        }

        public bool IsValid {
            get {
                return m_eStav == StavObjektu.Aktivni;
            }
        }

        public DateTime UpravenoKdy {
            get { return m_dtUpraveno; }
            set { m_dtUpraveno = value; }
        }

        public int UpravenoKym {
            get { return m_nUpraveno; }
            set { m_nUpraveno = value; }
        }

        public DateTime VytvorenoKdy {
            get {
                return m_dtVytvoreno;
            }
            set {
                m_dtVytvoreno = value;
            }
        }

        public int VytvorenoKym {
            get {
                return m_nVytvoreno;
            }
            set {
                m_nVytvoreno = value;
            }
        }

        public DateTime RazitkoPosledniZmeny {
            get {
                return m_dtRazitkoPosledniZmeny;
            }
            set {
                m_dtRazitkoPosledniZmeny = value;
            }
        }

        public CoreData CoreData {
            get {
                return m_oCoredata;
            }
            set {
                m_oCoredata = value;
            }
        }

        /// <summary>
        /// Builds one instance from the reader's current row, using the column map produced by
        /// OracleHelper.MapReaderColumns.
        /// </summary>
        public delegate DbData NactiDataObjektuDelegate(OracleDataReader oReader, Hashtable oColumnsMap);

        /// <summary>
        /// Uses the transaction's connection when oTran is given, otherwise a new one from
        /// OracleHelper. Returns an empty list, never null, when no rows match.
        /// </summary>
        public static ArrayList VratitSeznam(string strView, string strPodminka, string strRazeni, NactiDataObjektuDelegate nactiData,
                                                OracleTransaction oTran) {
            OracleConnection spoj;
            // Set to true only when this call opened the connection, so the finally block closes
            // only connections it opened itself.
            bool nesitSpojeni = false;
            if (oTran != null) {
                spoj = oTran.Connection;
            }
            else {
                spoj = OracleHelper.GetConnection();
            }

            if (spoj == null) {
                // Připojení nebylo navázáno
                throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
            }

            OracleDataReader dataReader = null;

            try {
                if (spoj.State != ConnectionState.Open) {
                    spoj.Open();
                    nesitSpojeni = true;
                }
                // Runs only when an ordering is given. ALTER SESSION changes the whole Oracle
                // session, so later sorts on the same connection also use this collation.
                if (!string.IsNullOrEmpty(strRazeni)) {
                    OracleCommand command = new OracleCommand("ALTER SESSION SET NLS_SORT = 'XCZECH_PUNCTUATION'");
                    command.Connection = spoj;
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }

                dataReader = ExecuteReader(spoj, strView, strPodminka, strRazeni, oTran);

                ArrayList lstObj = new ArrayList();

                // The column map is built once per result and shared by every row passed to the
                // delegate.
                if (dataReader.HasRows) {
                    Hashtable colHash;
                    OracleHelper.MapReaderColumns(dataReader, out colHash);

                    while (dataReader.Read()) {
                        lstObj.Add(nactiData(dataReader, colHash));
                    }
                }
                return lstObj;
            }
            catch (Exception ex) {
                // Připrave text chyby
                string msgException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_OBJECT_LIST");
                // Every failure, including one thrown by the delegate, reaches the caller as an
                // ApplicationException with the original as inner exception.
                throw new ApplicationException(msgException, ex);
            }
            finally {
                // The reader is always closed, but a caller's transaction connection is left open
                // for the caller to commit or roll back.
                if ((dataReader != null) && (!dataReader.IsClosed)) {
                    dataReader.Close();
                }
                if (nesitSpojeni && (spoj != null) && (spoj.State != ConnectionState.Closed)) {
                    spoj.Close();
                }
            }
        }

        /// <summary>
        /// Same flow as the view overload, but it runs strProcName with the positional oParam
        /// values and never sets the session sort order.
        /// </summary>
        public static ArrayList VratitSeznam(string strProcName, object[] oParam, NactiDataObjektuDelegate nactiData,
                                                OracleTransaction oTran) {
            OracleConnection spoj;
            bool nesitSpojeni = false;
            if (oTran != null) {
                spoj = oTran.Connection;
            }
            else {
                spoj = OracleHelper.GetConnection();
            }

            if (spoj == null) {
                // Připojení nebylo navázáno
                throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
            }

            OracleDataReader dataReader = null;

            try {
                if (spoj.State != ConnectionState.Open) {
                    spoj.Open();
                    nesitSpojeni = true;
                }
                else {
                    nesitSpojeni = false;
                }

                dataReader = OracleHelper.ExecuteReader(spoj, oTran, strProcName, oParam);
                ArrayList lstObj = new ArrayList();

                if (dataReader.HasRows) {
                    Hashtable colHash;
                    OracleHelper.MapReaderColumns(dataReader, out colHash);

                    while (dataReader.Read()) {
                        lstObj.Add(nactiData(dataReader, colHash));
                    }
                }
                return lstObj;
            }
            catch (Exception ex) {
                // Připrave text chyby
                string msgException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBJECT_LIST");
                throw new ApplicationException(msgException, ex);
            }
            finally {
                if ((dataReader != null) && (!dataReader.IsClosed)) {
                    dataReader.Close();
                }
                if (nesitSpojeni && (spoj != null) && (spoj.State != ConnectionState.Closed)) {
                    spoj.Close();
                }
            }

        }

        /// <summary>
        /// Loads data of this object from the view given by GetReaderParam
        /// </summary>
        /// <param name="oTran"></param>
        protected void NactiDataObjektu(OracleTransaction oTran) {
            // Loads this instance from the first row returned for the view and condition that the
            // subclass supplies.
            OracleConnection spoj;
            bool nesitSpojeni = false;
            if (oTran != null) {
                spoj = oTran.Connection;
            }
            else {
                spoj = OracleHelper.GetConnection();
            }

            if (spoj == null) {
                // Připojení nebylo navázáno
                throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));
            }

            string strView, strPodminka, strRazeni;
            // Collect the reader parameters
            GetReaderParam(out strView, out strPodminka, out strRazeni);

            OracleDataReader dataReader = null;
            // Load data
            try {
                if (spoj.State != ConnectionState.Open) {
                    spoj.Open();
                    nesitSpojeni = true;
                }
                else {
                    nesitSpojeni = false;
                }

                dataReader = ExecuteReader(spoj, strView, strPodminka, strRazeni, oTran);

                // Only the first row is read and any further rows are ignored. No row at all
                // raises NoDataFoundException.
                if (dataReader.HasRows && dataReader.Read()) {
                    Hashtable colHash;
                    OracleHelper.MapReaderColumns(dataReader, out colHash);
                    NactiDataObjektuInternal(dataReader, colHash);
                }
                else {
                    // No data available
                    throw new NoDataFoundException(strView, strPodminka);
                }
            }
            catch (NoDataFoundException) {
                // Rethrown as is, so callers can tell "not found" apart from the wrapped
                // ApplicationException raised for every other failure.
                throw;
            }
            catch (Exception ex) {
                // Připrave text chyby
                string msgException = string.Format(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_LOAD_OBJECT"), strView, strPodminka);
                throw new ApplicationException(msgException, ex);
            }
            finally {
                if ((dataReader != null) && (!dataReader.IsClosed)) {
                    dataReader.Close();
                }
                if (nesitSpojeni && (spoj != null) && (spoj.State != ConnectionState.Closed)) {
                    spoj.Close();
                }
            }
        }

        /// <summary>
        /// Supplies the view name, WHERE condition and ordering (null allowed) that
        /// NactiDataObjektu uses to find this object's row.
        /// </summary>
        protected abstract void GetReaderParam(out string strView, out string strPodminka, out string strRazeni);

        /// <summary>
        /// Fills the subclass's fields from the reader's current row. Each column is looked up with
        /// VratPoradiSloupce, which throws when a column is absent.
        /// </summary>
        protected abstract void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap);

        /// <summary>
        /// Reads the five audit columns. The base class never calls it, so the audit fields keep
        /// their defaults unless a subclass calls it.
        /// </summary>
        protected virtual void NactiSysDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap) {
            m_dtUpraveno = oReader.GetDateTime(VratPoradiSloupce(H_S_POSLEDNI_ZMENA_KDY, oColumnsMap));
            m_nUpraveno = oReader.GetInt32(VratPoradiSloupce(H_S_POSLEDNI_ZMENA_KYM, oColumnsMap));
            m_dtVytvoreno = oReader.GetDateTime(VratPoradiSloupce(H_S_VYTVORENO_KDY, oColumnsMap));
            m_nVytvoreno = oReader.GetInt32(VratPoradiSloupce(H_S_VYTVORENO_KYM, oColumnsMap));
            m_dtRazitkoPosledniZmeny = oReader.GetDateTime(VratPoradiSloupce(H_S_RAZITKO_POSLEDNI_ZMENY, oColumnsMap));
        }

        /// <summary>
        /// Requires CoreData with UserId of 0 or more. CreateCoreData() gives 0 and passes, while a
        /// plain new CoreData() keeps -1 and is rejected.
        /// </summary>
        protected virtual void Ulozit(string strProc, ArrayList hodnotyParametru, out Hashtable outParameters, OracleTransaction oTrans) {
            if (this.CoreData == null) {
                Trace.WriteLine("Nejsou zadány CoreData pro " + this.ToString());
#pragma warning disable CA2201 // Do not raise reserved exception types
                throw new ApplicationException("Nejsou zadany CoreData pro " + this.ToString());
#pragma warning restore CA2201 // Do not raise reserved exception types
            }
            if (this.CoreData.UserId < 0) {
                Trace.WriteLine("Není nastaven uzivatel pro ukladani " + this.ToString());
#pragma warning disable CA2201 // Do not raise reserved exception types
                throw new ApplicationException("Není nastaven uzivatel pro ukladani " + this.ToString());
#pragma warning restore CA2201 // Do not raise reserved exception types
            }

            // This runs only after the checks above, so userId is always CoreData.UserId here.
            int userId = 0;
            if (this.CoreData != null) {
                userId = this.CoreData.UserId;
            }
            // Mutates the caller's list by appending user id, last-change stamp, created and
            // modified, so the procedure's parameter list must end with these four in this order.
            // For example, a caller list [id, name] becomes a six-item array.
            hodnotyParametru.Add(userId);
            hodnotyParametru.Add(m_dtRazitkoPosledniZmeny);
            hodnotyParametru.Add(m_dtVytvoreno);
            hodnotyParametru.Add(m_dtUpraveno);
            object[] pole = new object[hodnotyParametru.Count];
            hodnotyParametru.CopyTo(pole);


            try {
                // outParameters receives the procedure's output values keyed by name, including
                // the three audit keys read below.
                int nRows = OracleHelper.ExecuteNonQuery(oTrans, strProc, out outParameters, pole);

                // Zero affected rows counts as a failed save.
                if (nRows == 0) {
                    string msgException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_DATA");
                    throw new ApplicationException(msgException);
                } else {
                    // Created and modified times are stored before the stamp check, so a failed
                    // check still leaves them updated.
                    m_dtVytvoreno = Convert.ToDateTime(outParameters["ACREATEDAT"]);
                    m_dtUpraveno = Convert.ToDateTime(outParameters["ALASTMODIFIEDAT"]);
                    DateTime timestamp = Convert.ToDateTime(outParameters["ATIMESTAMP"]);
                    // The new stamp may equal the held one but must not be older than it; an older
                    // stamp aborts the save.
                    if (m_dtRazitkoPosledniZmeny > timestamp) {
                        throw new ApplicationException("New timestamp is incorrect. Proc " + strProc + ", old " + m_dtRazitkoPosledniZmeny.ToString("dd.MM.yyyy HH:mm:ss.ffffff") + ", new " + timestamp.ToString("dd.MM.yyyy HH:mm:ss.ffffff"));
                    }
                    m_dtRazitkoPosledniZmeny = timestamp;
                    // The audit keys are removed so the caller receives only its own output
                    // parameters.
                    outParameters.Remove("ACREATEDAT");
                    outParameters.Remove("ALASTMODIFIEDAT");
                    outParameters.Remove("ATIMESTAMP");
                    // Only the modifier id is updated; VytvorenoKym keeps its previous value.
                    m_nUpraveno = userId;
                }
            }
            catch (Exception) {
                // On any failure the caller's outParameters variable ends up null rather than
                // holding a partial table.
                outParameters = null;
                throw;
            }
        }

        #region Instance methods

        /// <summary>
        /// Method gets ordinal for column by name
        /// </summary>
        /// <param name="strJmenoSloupce"></param>
        /// <returns></returns>
        public static int VratPoradiSloupce(string strJmenoSloupce, Hashtable oColumnsMap) {
            // The map holds boxed ordinals keyed by column name; a missing name gives null here.
            object poradi = oColumnsMap[strJmenoSloupce];
            if (poradi == null) {
                // A column absent from the result throws ArgumentOutOfRangeException carrying the
                // missing column name.
                throw new ArgumentOutOfRangeException("strJmenoSloupce", strJmenoSloupce,
                    ResManager.VratHlaskuVyjimky("EX_MSG_COLUMN_NOT_FOUND"));
            }
            return Convert.ToInt32(poradi);
        }


        #endregion

        /// <summary>
        /// Gets content of view as OracleDataReader
        /// </summary>
        /// <param name="oDbSpojeni"></param>
        /// <param name="strView"></param>
        /// <param name="strPodminka"></param>
        /// <param name="strRazeni"></param>
        /// <param name="oTrans"></param>
        /// <returns></returns>
        public static OracleDataReader ExecuteReader(OracleConnection oDbSpojeni, string strView, string strPodminka,
            string strRazeni, OracleTransaction oTrans) {
            // Builds the four positional parameters of SYS_PKG.OpenView: object name, condition,
            // ordering and the output cursor.
            OracleParameter[] pole = new OracleParameter[4];

            OracleParameter param = new OracleParameter("aObjekt", strView);
            param.Direction = ParameterDirection.Input;
            param.DbType = DbType.String;
            pole[0] = param;

            OracleParameter paramPodmienka;
            // A null or empty condition is sent as DBNull; the ordering below follows the same
            // rule.
            if (strPodminka == null || strPodminka.CompareTo(string.Empty) == 0) {
                paramPodmienka = new OracleParameter("aPodminka", DBNull.Value);
            }
            else {
                paramPodmienka = new OracleParameter("aPodminka", strPodminka);
            }
            paramPodmienka.Direction = ParameterDirection.Input;
            paramPodmienka.DbType = DbType.String;
            pole[1] = paramPodmienka;

            OracleParameter paramRazeni;
            if (strRazeni == null || strRazeni.CompareTo(string.Empty) == 0) {
                paramRazeni = new OracleParameter("aRazeni", DBNull.Value);
            }
            else {
                paramRazeni = new OracleParameter("aRazeni", strRazeni);
            }
            paramRazeni.Direction = ParameterDirection.Input;
            paramRazeni.DbType = DbType.String;
            pole[2] = paramRazeni;

            // The returned reader reads from this output cursor.
            OracleParameter paramCursor = new OracleParameter();
            paramCursor.OracleType = OracleType.Cursor;
            paramCursor.ParameterName = "IO_CURSOR";
            paramCursor.Direction = ParameterDirection.Output;
            pole[3] = paramCursor;

            return OracleHelper.ExecuteReader(oDbSpojeni, oTrans, CommandType.StoredProcedure, "SYS_PKG.OpenView", pole);
        }
    }
}
