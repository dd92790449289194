/*
 * Shared setup for every test class: the Prostredi fixture is created once for the "Prostredi"
 * collection and guards which configuration ConfigurationManager reads, and Nastavit changes an
 * app setting and makes the change take effect. Pomoc saves subjects, groups and relations through
 * the library with unique names and one common CoreData, so each returned object already has its
 * database id. Dotaz runs raw SQL and returns the rows as a DataTable.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Reflection;
using calvoLia.LimitMachine.LimitMachineBLL;
using calvoLia.LimitMachine.LimitMachineDAL;
using Xunit;

namespace LimitMachine.Tests
{
    /// <summary>
    /// Mono v doméně testů při vytvoření první SOAP proxy přepne ConfigurationManager na konfiguraci webové aplikace
    /// (HttpConfigurationSystem), která nastavení testů nevidí; prostředí ji vytvoří předem a konfiguraci testů vrátí.
    /// </summary>
    public class Prostredi
    {
        /// <summary>
        /// configSystem is a private static field of ConfigurationManager, read and replaced
        /// through reflection.
        /// </summary>
        private static readonly FieldInfo m_oSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);

        public Prostredi()
        {
            // Fails at once if the test settings are not visible.
            Assert.NotEmpty(ConfigurationManager.AppSettings);
            // The current value must be captured before the proxy is constructed and written back
            // after it; in any other order the replaced configuration would stay in place.
            object oPuvodni = m_oSystem.GetValue(null);
            new SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService();
            m_oSystem.SetValue(null, oPuvodni);
        }

        /// <summary>Změní nastavení v konfiguraci testů a načte ji znovu.</summary>
        public static void Nastavit(string strKlic, string strHodnota)
        {
            Configuration oKonfigurace = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The key must already exist in the file; an unknown key gives null and the Value
            // access throws.
            oKonfigurace.AppSettings.Settings[strKlic].Value = strHodnota;
            oKonfigurace.Save();
            // A new instance of the current configuration-system type, made through its non-public
            // constructor, rereads the saved file.
            m_oSystem.SetValue(null, Activator.CreateInstance(m_oSystem.GetValue(null).GetType(), true));
        }
    }

    /// <summary>
    /// Ties the collection name to the fixture, so xUnit builds one Prostredi for all classes
    /// marked with this collection.
    /// </summary>
    [CollectionDefinition("Prostredi")]
    public class ProstrediTestu : ICollectionFixture<Prostredi>
    {
    }

    /// <summary>
    /// Data pro testy: subjekty a skupiny zakládané přes knihovnu, dotazy do databáze.
    /// </summary>
    internal static class Pomoc
    {
        /// <summary>
        /// Built once with argument 1; its UserId is what the attachment test expects as RemovedBy.
        /// </summary>
        public static readonly CoreData Cd = CoreData.CreateCoreData(1);
        private static readonly Random m_oNahoda = new Random();

        public static string Jmeno(string strZaklad)
        {
            // Appends the first 10 hex digits of a new GUID after a space, e.g. "Crm 3f2a9c0b1d".
            return strZaklad + " " + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static ZakladniSubjekt NovySubjekt(string strNazev)
        {
            ZakladniSubjekt oSubjekt = new ZakladniSubjekt(Jmeno(strNazev));
            oSubjekt.CoreData = Cd;
            // A random InfoKlientId from 100000 up to 899999999.
            oSubjekt.InfoKlientId = m_oNahoda.Next(100000, 900000000);
            oSubjekt.Ulozit(null);
            // Returns a fresh copy reloaded by id, not the instance just saved.
            return new ZakladniSubjekt(oSubjekt.SubjektId, null);
        }

        public static Essk NovaSkupina(string strNazev)
        {
            Essk oSkupina = new Essk(strNazev);
            oSkupina.CoreData = Cd;
            oSkupina.CountryOfRiskId = Country.VratitCountry("CZ").CountryId;
            oSkupina.Ulozit(null);
            // Unlike NovySubjekt, returns the saved instance itself.
            return oSkupina;
        }

        public static VazbaSubjektSubjekt NovaVazba(ZakladniSubjekt oNadrizeny, ZakladniSubjekt oPodrizeny, int nTypVazbyId, float fPodil)
        {
            VazbaSubjektSubjekt oVazba = new VazbaSubjektSubjekt(oNadrizeny.SubjektId, oPodrizeny.SubjektId, nTypVazbyId, fPodil, "");
            oVazba.CoreData = Cd;
            oVazba.Ulozit(null);
            return oVazba;
        }

        /// <summary>Řádky dotazu do databáze (sloupce velkými písmeny).</summary>
        public static DataTable Dotaz(string strSql)
        {
            OracleConnection oConn = OracleHelper.GetConnection();
            oConn.Open();
            try
            {
                OracleCommand oCmd = new OracleCommand(strSql, oConn);
                OracleDataReader oReader = oCmd.ExecuteReader();
                DataTable oTabulka = new DataTable();
                // Columns are typed as object, so values keep the provider's types and callers
                // must cast or convert.
                for (int i = 0; i < oReader.FieldCount; i++)
                    oTabulka.Columns.Add(oReader.GetName(i), typeof(object));
                while (oReader.Read())
                {
                    object[] radek = new object[oReader.FieldCount];
                    for (int i = 0; i < oReader.FieldCount; i++)
                        radek[i] = oReader.GetValue(i);
                    oTabulka.Rows.Add(radek);
                }
                oReader.Close();
                return oTabulka;
            }
            finally
            {
                // The connection is closed in finally, also when the query throws.
                oConn.Close();
            }
        }
    }
}
