/*
 * Tests group behaviour against the database: saving and reloading, name search with a wildcard,
 * membership with shares and reasons, the main-group rule, validation of share sums, moving
 * members between groups, connectivity of members through subject relations, node lookup,
 * rejection of stale saves and error reporting. Most calls pass a null transaction; one test works
 * inside an explicit OracleTransaction and rolls it back, so the group it creates is never kept.
 * Names come from Pomoc.Jmeno, so searches by name find only the test's own group.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using calvoLia.LimitMachine.LimitMachineBLL;
using calvoLia.LimitMachine.LimitMachineDAL;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class SkupinyTest
    {
        private static ArrayList NajdiPodleNazvu(string strNazev)
        {
            // Builds a NAZEV condition through Utils.BuildCondition and sorts the result by NAZEV.
            return Essk.VratitSeznam(true, Utils.BuildCondition("NAZEV", strNazev, false, true), "NAZEV", null);
        }

        [Fact]
        public void SkupinaSeUlozi_Nacte_Najde_AZrusiSeIsClenstvim()
        {
            string nazev = Pomoc.Jmeno("Skupina");
            Essk skupina = Pomoc.NovaSkupina(nazev);
            // Saving assigns the group a code.
            Assert.False(string.IsNullOrEmpty(skupina.Kod));

            Essk nactena = new Essk(skupina.SubjektId, null);
            Assert.Equal(nazev, nactena.Nazev);
            Assert.Equal(skupina.Kod, nactena.Kod);
            Assert.Equal("ESSK", nactena.TypMnoziny.Kod);
            Assert.Equal("CZ", nactena.CountryOfRisk.Kod);
            Assert.Equal(nazev, MnozinovySubjekt.VratitNazev(skupina.SubjektId, null));
            // The name is "Skupina " plus 10 hex digits; characters 10 and 11 are replaced by one
            // "*", so the search still finds the group only if the wildcard can stand for two
            // characters.
            Assert.Single(NajdiPodleNazvu(nazev.Substring(0, 10) + "*" + nazev.Substring(12)));
            Assert.Single(MnozinovySubjekt.VyhledatObjekt("LOCALID=" + skupina.SubjektId, null));

            ZakladniSubjekt clen = Pomoc.NovySubjekt("Clen");
            skupina.PridatPrvek(clen, 100, 1, 0, null);
            // The group is cancelled while it still has a member.
            skupina.Zrusit(null);

            // After cancelling, the exact-name search is empty, the group is invalid and the
            // membership is gone.
            Assert.Empty(NajdiPodleNazvu(nazev));
            Assert.False(new Essk(skupina.SubjektId, null).IsValid);
            Assert.False(MnozinovySubjekt.ObsahujePrvek(skupina.SubjektId, clen.SubjektId));
        }

        [Fact]
        public void SkupinaTypuSubgroup_JeVSeznamuSvehoTypu()
        {
            TypMnoziny typ = TypMnoziny.VratitTypMnoziny("SUBGROUP");
            MnozinovySubjekt skupina = new MnozinovySubjekt(typ, Pomoc.Jmeno("Podskupina"));
            skupina.CoreData = Pomoc.Cd;
            skupina.Ulozit(null);

            // The same condition finds the SUBGROUP set in its own type's list but not in the Essk
            // list.
            ArrayList seznam = MnozinovySubjekt.VratitSeznam(typ, true, "LOCALID=" + skupina.SubjektId, null, null);
            Assert.Single(seznam);
            Assert.Empty(Essk.VratitSeznam(true, "LOCALID=" + skupina.SubjektId, null, null));
        }

        [Fact]
        public void PrvkySkupiny_PodilyHlavniSkupinaAOdebrani()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Clenstvi"));
            ZakladniSubjekt a = Pomoc.NovySubjekt("A");
            ZakladniSubjekt b = Pomoc.NovySubjekt("B");
            // a gets strength 60, third argument 1 and the OWNERSHIP reason; b gets 40 with zeros.
            skupina.PridatPrvek(a, 60, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, null);
            skupina.PridatPrvek(b, 40, 0, 0, null);

            Assert.Equal(2, skupina.VratitSeznamPrvku(true, null, null, null).Count);
            Assert.Equal(2, skupina.VratitSeznamZS().Count);
            Assert.True(skupina.ObsahujePrvek(a, null));
            // Only a's share record is returned, with its strength and reason.
            MnozinovySubjektPrvek podil = (MnozinovySubjektPrvek)Assert.Single(MnozinovySubjekt.VratitPodilySubjektu(a, null));
            Assert.Equal(60, podil.SilaVazby);
            Assert.Equal((int)DuvodVazbyMS.Type.OWNERSHIP, podil.DuvodVazbyId);
            Assert.Single(a.VratitPodilyVeSkupinach(null));
            // a, added with 1 as third argument, has this group as main group; b, added with 0,
            // has none.
            Assert.Equal(skupina.SubjektId, Essk.VratitHlavniSkupinu(a, null).SubjektId);
            Assert.Null(Essk.VratitHlavniSkupinu(b, null));
            // Inside the transaction a new group takes b with 100 and flag 1, and a lookup on the
            // same transaction sees it; the rollback removes it all.
            OracleConnection oConn = OracleHelper.GetConnection();
            oConn.Open();
            OracleTransaction oTran = oConn.BeginTransaction();
            try
            {
                Essk nova = new Essk(Pomoc.Jmeno("Transakce")) { CoreData = Pomoc.Cd, CountryOfRiskId = skupina.CountryOfRiskId };
                nova.Ulozit(oTran);
                nova.PridatPrvek(b, 100, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, oTran);
                Assert.Equal(nova.Nazev, Essk.VratitHlavniSkupinu(b, oTran).Nazev);
            }
            finally
            {
                oTran.Rollback();
                oConn.Close();
            }
            // Removing a from this group is refused; compare the group at the end, where b alone
            // at 100 with flag 0 may be removed.
            Assert.False(skupina.JeMozneOdebratSubjekt(a, null));
            // 60 + 40 = 100 passes; after b is removed, 60 alone fails.
            Assert.True(MnozinovySubjekt.OveritVazby(skupina.TypMnoziny, new ArrayList(skupina.VratitSeznamVazeb(true, null, null, null))));

            skupina.OdstranitPrvek(b.SubjektId, null);
            Assert.False(skupina.ObsahujePrvek(b, null));
            Assert.False(MnozinovySubjekt.OveritVazby(skupina.TypMnoziny, new ArrayList(skupina.VratitSeznamVazeb(true, null, null, null))));
            ArrayList desetinne = new ArrayList();
            // 10.1f + 20.2f + 69.7f is only about 100 in float arithmetic, so the check must allow
            // rounding.
            foreach (float f in new float[] { 10.1f, 20.2f, 69.7f })
                desetinne.Add(new MnozinovySubjektVazba(skupina.SubjektId, a.SubjektId) { SilaVazby = f });
            Assert.True(MnozinovySubjekt.OveritVazby(skupina.TypMnoziny, desetinne));

            Essk jina = Pomoc.NovaSkupina(Pomoc.Jmeno("Cela"));
            jina.PridatPrvek(b, 100, 0, 0, null);
            Assert.True(jina.JeMozneOdebratSubjekt(b, null));
        }

        [Fact]
        public void SilaVazbyMimoRozsah_SeOdmitne()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Sila"));
            // A strength of 120 is out of range and throws ArgumentException directly.
            Assert.Throws<ArgumentException>(() => skupina.PridatPrvek(Pomoc.NovySubjekt("S"), 120, 0, 0, null));
        }

        [Fact]
        public void OverPodilyVeSkupine_SoucetNulaNeboSto()
        {
            // Sums of 100 or 0 pass; 0.1 + 84.2 + 15.7 also reaches 100, and 60 alone fails.
            Assert.True(Essk.OverPodilyVeSkupine(new float[] { 60, 40 }));
            Assert.True(Essk.OverPodilyVeSkupine(new float[] { 0, 0 }));
            Assert.True(Essk.OverPodilyVeSkupine(new float[] { 0.1f, 84.2f, 15.7f }));
            Assert.False(Essk.OverPodilyVeSkupine(new float[] { 60 }));
        }

        [Fact]
        public void PresunoutPrvky_SectePodilyStejnehoTypuAPrevezmeDuvod()
        {
            Essk zdroj = Pomoc.NovaSkupina(Pomoc.Jmeno("Zdroj"));
            Essk cil = Pomoc.NovaSkupina(Pomoc.Jmeno("Cil"));
            ZakladniSubjekt a = Pomoc.NovySubjekt("A");
            ZakladniSubjekt b = Pomoc.NovySubjekt("B");
            // a is in both groups (30 in the source, 20 in the target with flag 1 and OWNERSHIP);
            // b is only in the source with 70 and ECONOMICAL.
            zdroj.PridatPrvek(a, 30, 0, 0, null);
            zdroj.PridatPrvek(b, 70, 1, (int)DuvodVazbyMS.Type.ECONOMICAL, null);
            cil.PridatPrvek(a, 20, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, null);

            MnozinovySubjekt.PresunoutPrvky(zdroj, cil, Pomoc.Cd);

            // After the move the source has no relations left.
            Assert.Empty(zdroj.VratitSeznamVazeb(true, null, null, null));
            MnozinovySubjektVazba vazbaA = cil.VratitVazbu(a.SubjektId, null);
            // a's shares add up to 30 + 20 = 50, keeping the target's flag and reason, since the
            // source had zeros.
            Assert.Equal(50, vazbaA.SilaVazby);
            Assert.Equal(1, vazbaA.PriznakVazby);
            Assert.Equal((int)DuvodVazbyMS.Type.OWNERSHIP, vazbaA.DuvodVazbyId);
            MnozinovySubjektVazba vazbaB = cil.VratitVazbu(b.SubjektId, null);
            // b, absent from the target, arrives with its 70 and its ECONOMICAL reason.
            Assert.Equal(70, vazbaB.SilaVazby);
            Assert.Equal((int)DuvodVazbyMS.Type.ECONOMICAL, vazbaB.DuvodVazbyId);
        }

        [Fact]
        public void OveritSouvislost_RozdeliCleny()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Souvislost"));
            ZakladniSubjekt a = Pomoc.NovySubjekt("A");
            ZakladniSubjekt b = Pomoc.NovySubjekt("B");
            ZakladniSubjekt c = Pomoc.NovySubjekt("C");
            foreach (ZakladniSubjekt s in new[] { a, b, c })
                skupina.PridatPrvek(s, 0, 0, 0, null);
            Pomoc.NovaVazba(a, b, 2, 50);

            ArrayList komponenty;
            Assert.False(skupina.OveritSouvislost(null, out komponenty));
            // Only a and b are related, so the members split into {a, b} and {c}.
            Assert.Equal(2, komponenty.Count);

            VazbaSubjektSubjekt bc = Pomoc.NovaVazba(b, c, 2, 30);
            Assert.Equal(2, skupina.VratitSeznamVazbaSubjektSubjekt(null).Count);
            // The b–c relation links all three into one component.
            Assert.True(skupina.OveritSouvislost(null, out komponenty));
            Assert.Single(komponenty);
            // Passing bc gives false, the same result as if that relation were absent.
            Assert.False(skupina.OveritSouvislost(bc, out komponenty));
        }

        [Fact]
        public void Uzel_VratiSkupinuZIdUzlu()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Uzel"));
            // The node id from a reloaded group resolves to a MnozinovySubjekt whose ObjektId is
            // the group's id.
            SUzel uzel = SUzel.VratitUzel(new Essk(skupina.SubjektId, null).UzelId, null);
            Assert.IsType<MnozinovySubjekt>(uzel);
            Assert.Equal(skupina.SubjektId, uzel.ObjektId);

            ZakladniSubjekt subjekt = Pomoc.NovySubjekt("Uzel");
            // A plain subject's node is not a set node, so the lookup throws.
            Assert.Throws<ApplicationException>(() => SUzel.VratitUzel(subjekt.UzelId, null));
        }

        [Fact]
        public void UlozeniSeZastaralymRazitkem_SeOdmitne()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Razitko"));
            Essk kopie = new Essk(skupina.SubjektId, null);
            kopie.CoreData = Pomoc.Cd;
            skupina.Nazev = Pomoc.Jmeno("Prvni");
            skupina.Ulozit(null);
            kopie.Nazev = Pomoc.Jmeno("Druha");
            // kopie was loaded before skupina was saved, so its stamp is out of date and its save
            // is rejected.
            Assert.Throws<ApplicationException>(() => kopie.Ulozit(null));
        }

        [Fact]
        public void NeznamaSkupinaAChybnaPodminka()
        {
            // An unknown id makes the constructor throw NoDataFoundException.
            Assert.Throws<NoDataFoundException>(() => new Essk(int.MaxValue, null));
            ApplicationException ex = Assert.Throws<ApplicationException>(() => Essk.VratitSeznam(true, "NEEXISTUJE=1", null, null));
            // A condition naming an unknown column surfaces as ApplicationException with this
            // message.
            Assert.Equal("Nelze načíst seznam objektů.", ex.Message);
        }
    }
}
