/*
 * Checks that the lookup classes load their rows from the test database with the expected counts,
 * keys and sort orders, and that a production-system record keeps the import stamps written to it.
 * The ids and counts are fixed expectations against the test database's contents. Both tests
 * belong to the "Prostredi" collection, so xUnit runs them one at a time with the other classes in
 * that collection, after the shared fixture has run.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using calvoLia.LimitMachine.LimitMachineBLL;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class CiselnikyTest
    {
        [Fact]
        public void Ciselniky_SeNactouZDatabaze()
        {
            Assert.Equal(2, TypMnoziny.VratitTypMnoziny("ESSK").TypMnozinyId);
            Assert.Equal("SUBGROUP", TypMnoziny.VratitTypMnoziny(1).Kod);
            Assert.Equal(2, TypMnoziny.VratitSeznam(true).Count);

            ArrayList typyVazeb = TypVazbySS.VratitSeznam(true);
            Assert.Equal(13, typyVazeb.Count);
            // Each neighbouring pair is compared, so the check passes only if the list is sorted
            // by Nazev under culture-aware CompareTo.
            for (int i = 1; i < typyVazeb.Count; i++)
                Assert.True(((TypVazbySS)typyVazeb[i - 1]).Nazev.CompareTo(((TypVazbySS)typyVazeb[i]).Nazev) <= 0);
            Assert.Equal(2, TypVazbySS.VratitTypVazbySS("OWNER").TypVazbySSId);

            // důvod vazby je povinný pouze pro objektový záměr: typ bez něj se načte také
            MethodInfo obnovit = typeof(TypVazbySS).GetMethod("RefreshData", BindingFlags.Static | BindingFlags.NonPublic);
            // Row 99 is stored with a NULL duvodvazbymsid, and the assertion below expects it to
            // read back as 0.
            Pomoc.Dotaz("INSERT INTO data.typvazbyss (typvazbyssid, duvodvazbymsid, code, nazev) VALUES (99, NULL, 'BEZDUVODU', 'Bez důvodu') RETURNING typvazbyssid");
            try
            {
                obnovit.Invoke(null, null);
                Assert.Equal(0, TypVazbySS.VratitTypVazbySS("BEZDUVODU").DuvodVazbyMSId);
            }
            finally
            {
                // The delete and second refresh run even if the assertion fails, so later checks
                // still see the usual 13 types.
                Pomoc.Dotaz("DELETE FROM data.typvazbyss WHERE typvazbyssid = 99 RETURNING typvazbyssid");
                obnovit.Invoke(null, null);
            }

            // Round trip from code to id and back again must give "CZ".
            Assert.Equal("CZ", Country.VratitCountry(Country.VratitCountry("CZ").CountryId).Kod);
            Assert.NotEmpty(Country.VratitSeznam(true));
            GamsFinger gf = (GamsFinger)GamsFinger.VratitSeznam(true)[0];
            // Assert.Same needs the lookup by code to return the very instance held in the list,
            // not an equal copy.
            Assert.Same(gf, GamsFinger.VratitGamsFinger(gf.Kod));
            Assert.NotEmpty(TypLimitu.VratitSeznam(true));
            TypLimitu tl = (TypLimitu)TypLimitu.VratitSeznam(true)[0];
            Assert.Same(tl, TypLimitu.VratitTypLimitu(tl.TypLimituId));

            Assert.Equal(2, DuvodVazbyMS.VratitDuvodVazbyMS(DuvodVazbyMS.Type.OWNERSHIP).DuvodVazbyMSId);
            ArrayList duvody = DuvodVazbyMS.VratitSeznam(true);
            Assert.Equal(4, duvody.Count);
            for (int i = 1; i < duvody.Count; i++)
                Assert.True(string.CompareOrdinal(((DuvodVazbyMS)duvody[i - 1]).Nazev, ((DuvodVazbyMS)duvody[i]).Nazev) <= 0);

            int pocet;
            SystemovaInformace.VratitSystemovouInformaci(SystemovaInformace.WEBSERVICE_MAX_RECORD_COUNT, out pocet);
            Assert.True(pocet > 0);
        }

        [Fact]
        public void ProdukcniSystem_UloziRazitkaImportu()
        {
            ProdukcniSystem ps = ProdukcniSystem.VratitProdukcniSystem("TS");
            Assert.Same(ps, ProdukcniSystem.VratitProdukcniSystem(ps.ProdukcniSystemId));
            Assert.Equal(7, ProdukcniSystem.VratitSeznam(true).Count);
            DateTime datum = new DateTime(2026, 11, 30, 18, 0, 0);

            // Each update gets null as its last argument; the results are then read straight from
            // the table rather than through the object.
            ps.UpadateLastBusinessImport(datum, null);
            ps.UpadateLastInvolvementImport(datum.AddDays(1), null);
            ps.UpadateLastInvolvementLoadId(42, null);

            DataRow radek = Pomoc.Dotaz("SELECT * FROM PRODUKCNISYSTEM WHERE CODE='TS'").Rows[0];
            Assert.Equal(datum, radek["LASTBUSINESSIMPORT"]);
            Assert.Equal(datum.AddDays(1), radek["LASTINVOLVEMENTIMPORT"]);
            // The raw column value is converted first, because Assert.Equal against a boxed
            // non-int numeric value would not match 42.
            Assert.Equal(42, Convert.ToInt32(radek["LASTINVOLVEMENTLOADID"]));
            // The in-memory object must also hold the new load id, not only the stored row.
            Assert.Equal(42, ps.LastInvolvementLoadId);
        }
    }
}
