using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;

namespace calvoLia.LimitMachine.LimitMachineDAL {
    /// <summary>
    /// Pomocná třída pro přístup k databázi (spojení, volání uložených procedur, čtení kurzorů).
    /// </summary>
    public class OracleHelper {
        // Název connection stringu v konfiguraci
        private const string H_S_CONNECTION_NAME = "LimitMachine";

        private OracleHelper() {
        }

        /// <summary>
        /// Vrátí nové (neotevřené) spojení do databáze podle konfigurace; null, není-li spojení nastaveno.
        /// </summary>
        public static OracleConnection GetConnection() {
            ConnectionStringSettings oNastaveni = ConfigurationManager.ConnectionStrings[H_S_CONNECTION_NAME];
            if (oNastaveni == null || string.IsNullOrEmpty(oNastaveni.ConnectionString)) {
                return null;
            }
            return new OracleConnection(oNastaveni.ConnectionString);
        }

        /// <summary>
        /// Naplní mapu jméno sloupce -> pořadí sloupce v readeru.
        /// </summary>
        public static void MapReaderColumns(OracleDataReader reader, out Hashtable columns) {
            columns = new Hashtable(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < reader.FieldCount; i++) {
                columns[reader.GetName(i)] = i;
            }
        }

        /// <summary>
        /// Provede příkaz se zadanými parametry a vrátí reader (u procedury s kurzorem reader nad kurzorem).
        /// </summary>
        public static OracleDataReader ExecuteReader(OracleConnection conn, OracleTransaction tran, CommandType type,
                                                     string text, OracleParameter[] parameters) {
            OracleCommand oCommand = PripravPrikaz(conn, tran, type, text);
            if (parameters != null) {
                foreach (OracleParameter oParam in parameters) {
                    if (oParam != null) {
                        oCommand.Parameters.Add(oParam);
                    }
                }
            }
            return oCommand.ExecuteReader();
        }

        /// <summary>
        /// Zavolá uloženou proceduru s hodnotami parametrů v pořadí její deklarace a vrátí reader nad jejím kurzorem.
        /// </summary>
        public static OracleDataReader ExecuteReader(OracleConnection conn, OracleTransaction tran, string procName,
                                                     object[] values) {
            OracleCommand oCommand = PripravProceduru(conn, tran, procName, values);
            return oCommand.ExecuteReader();
        }

        /// <summary>
        /// Zavolá uloženou proceduru s hodnotami parametrů v pořadí její deklarace.
        /// </summary>
        public static int ExecuteNonQuery(OracleConnection conn, OracleTransaction tran, string procName, object[] values) {
            OracleCommand oCommand = PripravProceduru(conn, tran, procName, values);
            return oCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Zavolá uloženou proceduru v dané transakci (null = vlastní spojení) a vrátí hodnoty
        /// výstupních parametrů podle jejich jména (velkými písmeny).
        /// </summary>
        public static int ExecuteNonQuery(OracleTransaction tran, string procName, out Hashtable outputs, object[] values) {
            OracleConnection oConn = (tran != null) ? tran.Connection : GetConnection();
            if (oConn == null) {
                throw new ApplicationException("Nelze získat spojení do databáze.");
            }

            bool bZavritSpojeni = false;
            try {
                if (oConn.State != ConnectionState.Open) {
                    oConn.Open();
                    bZavritSpojeni = true;
                }

                OracleCommand oCommand = PripravProceduru(oConn, tran, procName, values);
                int nRows = oCommand.ExecuteNonQuery();

                outputs = new Hashtable(StringComparer.OrdinalIgnoreCase);
                foreach (OracleParameter oParam in oCommand.Parameters) {
                    if (oParam.Direction == ParameterDirection.Output || oParam.Direction == ParameterDirection.InputOutput) {
                        outputs[oParam.ParameterName] = oParam.Value;
                    }
                }
                return nRows;
            }
            finally {
                if (bZavritSpojeni && oConn.State != ConnectionState.Closed) {
                    oConn.Close();
                }
            }
        }

        private static OracleCommand PripravPrikaz(OracleConnection conn, OracleTransaction tran, CommandType type, string text) {
            if (conn == null) {
                throw new ArgumentNullException("conn");
            }
            OracleCommand oCommand = new OracleCommand(text, conn);
            oCommand.CommandType = type;
            if (tran != null) {
                oCommand.Transaction = tran;
            }
            return oCommand;
        }

        // Parametry procedury zjistí z databáze a přiřadí jim hodnoty podle pořadí
        private static OracleCommand PripravProceduru(OracleConnection conn, OracleTransaction tran, string procName, object[] values) {
            OracleCommand oCommand = PripravPrikaz(conn, tran, CommandType.StoredProcedure, procName);
            OracleCommandBuilder.DeriveParameters(oCommand);

            int nPocet = (values == null) ? 0 : values.Length;
            if (nPocet != oCommand.Parameters.Count) {
                throw new ArgumentException("Počet hodnot (" + nPocet + ") neodpovídá počtu parametrů procedury "
                                            + procName + " (" + oCommand.Parameters.Count + ").");
            }
            for (int i = 0; i < nPocet; i++) {
                object oHodnota = values[i];
                oCommand.Parameters[i].Value = (oHodnota == null) ? DBNull.Value : oHodnota;
            }
            return oCommand;
        }
    }
}
