/*
 * xUnit tests that run ZakladniSubjekt and VazbaSubjektSubjekt against a prepared data set:
 * loading seeded subjects by id and checking their stored values, saving new subjects, looking
 * them up by identification code and search mask, reading predecessor and successor views, and
 * creating, finding and cancelling links between subjects. New records are built through the Pomoc
 * helpers, and each save or cancel here sets CoreData before calling Ulozit or Zrusit.
 */
using System;
using System.Collections;
using System.Data;
using calvoLia.LimitMachine.LimitMachineBLL;
using Xunit;

namespace LimitMachine.Tests
{
    /// <summary>
    /// xUnit does not run tests of the same collection in parallel with each other, so these tests
    /// and WebServiceTest never overlap in time.
    /// </summary>
    [Collection("Prostredi")]
    public class SubjektyTest
    {
        [Fact]
        public void Subjekt_NacteDataZDatabazeASubjectDirectory()
        {
            ZakladniSubjekt alfa = new ZakladniSubjekt(1001, null);
            Assert.Equal("Alfa Holding a.s.", alfa.Nazev);
            Assert.Equal("501", alfa.Kod);
            Assert.Equal("11111111", alfa.Ico);
            Assert.Equal("ALFACZPP", alfa.Swift);
            Assert.Equal("Y", alfa.Quoted);
            Assert.Equal(7001, alfa.InfoKlientId);

            ZakladniSubjekt novak = new ZakladniSubjekt(1004, null);
            Assert.Equal("7001011234", novak.Rc);
            // The birth date is compared as text in the current culture's short date pattern, so
            // the expected string follows the culture the tests run under.
            Assert.Equal(new DateTime(1970, 1, 1).ToString("d"), novak.DatumNarozeni);
        }

        [Fact]
        public void NovySubjekt_SeUloziAMimoSubjectDirectoryNeseZnacku()
        {
            ZakladniSubjekt subjekt = new ZakladniSubjekt(Pomoc.Jmeno("Novy"));
            subjekt.CoreData = Pomoc.Cd;
            subjekt.InfoKlientId = 987654321;
            subjekt.Ulozit(null);

            ZakladniSubjekt nacteny = new ZakladniSubjekt(subjekt.SubjektId, null);
            Assert.Equal(987654321, nacteny.InfoKlientId);
            // The reloaded name starts with the "(!SD)" prefix and then the given name; StartsWith
            // allows for whatever Pomoc.Jmeno adds after it.
            Assert.StartsWith("(!SD)Novy", nacteny.Nazev);
            Assert.Throws<ApplicationException>(() => nacteny.Zrusit(null));
        }

        [Fact]
        public void VratitSubjekt_PodleIdentifikace()
        {
            Assert.Equal(1002, ZakladniSubjekt.VratitSubjekt(ZakladniSubjekt.IdentCodeType.Infoklient, "7002", null).SubjektId);
            Assert.Equal(1002, ZakladniSubjekt.VratitSubjekt(ZakladniSubjekt.IdentCodeType.Midas, "M1002", null).SubjektId);
            Assert.Equal(1003, ZakladniSubjekt.VratitSubjekt(ZakladniSubjekt.IdentCodeType.RegistrationNumber, "33333333", null).SubjektId);
            // A value containing an apostrophe must give null, not a query error.
            Assert.Null(ZakladniSubjekt.VratitSubjekt(ZakladniSubjekt.IdentCodeType.RegistrationNumber, "O'Neil", null));
        }

        [Fact]
        public void VratitSubjekt_DvaSubjektySeStejnymInfoklientem_JeChyba()
        {
            // Two subjects are saved with the same InfoKlientId, and lookup by that code must then
            // throw rather than return either one.
            foreach (string nazev in new[] { "Dvojce 1", "Dvojce 2" })
            {
                ZakladniSubjekt subjekt = new ZakladniSubjekt(Pomoc.Jmeno(nazev));
                subjekt.CoreData = Pomoc.Cd;
                subjekt.InfoKlientId = 55555;
                subjekt.Ulozit(null);
            }
            Assert.Throws<ApplicationException>(() => ZakladniSubjekt.VratitSubjekt(ZakladniSubjekt.IdentCodeType.Infoklient, "55555", null));
        }

        [Fact]
        public void VyhledatSubjekt_VSubjectDirectory()
        {
            ZakladniSubjekt beta = (ZakladniSubjekt)Assert.Single(ZakladniSubjekt.VyhledatSubjekt(ZakladniSubjekt.SearchMaskType.Ic, "22222222"));
            Assert.Equal(1002, beta.SubjektId);
            Assert.Equal(1003, ((ZakladniSubjekt)ZakladniSubjekt.VyhledatSubjekt(ZakladniSubjekt.SearchMaskType.PartnerId, "7003")[0]).SubjektId);
            // A search with no match returns null, not an empty collection.
            Assert.Null(ZakladniSubjekt.VyhledatSubjekt(ZakladniSubjekt.SearchMaskType.Swift, "NIKDO"));
        }

        [Fact]
        public void PredchudciANaslednici_ZeSubjectDirectory()
        {
            DataView predchudci = ZakladniSubjekt.PrimiPredchudci(1002);
            Assert.Equal(1, predchudci.Count);
            Assert.Equal("Beta Původní s.r.o.", predchudci[0]["Name"]);
            Assert.Equal("Neaktivní", predchudci[0]["StatusText"]);

            DataView naslednici = ZakladniSubjekt.Naslednici(1005);
            Assert.Equal("Beta Výroba s.r.o.", naslednici[0]["Name"]);
            // Level comes back as the string "1", not a number.
            Assert.Equal("1", naslednici[0]["Level"]);
        }

        [Fact]
        public void VazbaMeziSubjekty_UlozitNajitZrusit()
        {
            ZakladniSubjekt vlastnik = Pomoc.NovySubjekt("Vlastnik");
            ZakladniSubjekt ucast = Pomoc.NovySubjekt("Ucast");
            VazbaSubjektSubjekt vazba = new VazbaSubjektSubjekt(vlastnik.SubjektId, ucast.SubjektId, 2, 60, "poznamka");
            vazba.CoreData = Pomoc.Cd;
            vazba.Ulozit(null);

            VazbaSubjektSubjekt nactena = new VazbaSubjektSubjekt(vazba.VazbaId, null);
            Assert.Equal(60, nactena.Podil);
            Assert.Equal("poznamka", nactena.Poznamka);
            Assert.Equal(ucast.SubjektId, ((VazbaSubjektSubjekt)Assert.Single(vlastnik.VratitSeznamVazebSUcastmi(null))).PodrazenySubjektId);
            Assert.Equal(vlastnik.SubjektId, ((VazbaSubjektSubjekt)Assert.Single(ucast.VratitSeznamVazebSVlastniky(null))).NadrazenySubjektId);
            // The third constructor argument, 2, is the link type that VratitVazbu matches, so
            // asking for type 3 gives null.
            Assert.NotNull(VazbaSubjektSubjekt.VratitVazbu(vlastnik, ucast, 2, null));
            Assert.Null(VazbaSubjektSubjekt.VratitVazbu(vlastnik, ucast, 3, null));
            // Assert.Single returns object, so the expected id is boxed to compare equal.
            Assert.Equal((object)vlastnik.SubjektId, Assert.Single(VazbaSubjektSubjekt.VratitSeznamIdNadrizenych(ucast.SubjektId, null, null)));
            Assert.Equal((object)ucast.SubjektId, Assert.Single(VazbaSubjektSubjekt.VratitSeznamIdPodrizenych(vlastnik.SubjektId, null, null)));
            // Passing the loaded link as the second argument excludes it, which leaves no
            // subordinates.
            Assert.Empty(VazbaSubjektSubjekt.VratitSeznamIdPodrizenych(vlastnik.SubjektId, nactena, null));

            nactena.CoreData = Pomoc.Cd;
            nactena.Zrusit(null);
            Assert.Null(VazbaSubjektSubjekt.VratitVazbu(vlastnik, ucast, 2, null));
            // After Zrusit the record is gone, so loading it by id throws NoDataFoundException.
            Assert.Throws<NoDataFoundException>(() => new VazbaSubjektSubjekt(vazba.VazbaId, null));
        }

        [Fact]
        public void OverVazbuMeziSubjekty_PodleHloubkyATypu()
        {
            ZakladniSubjekt a = Pomoc.NovySubjekt("A");
            ZakladniSubjekt b = Pomoc.NovySubjekt("B");
            ZakladniSubjekt c = Pomoc.NovySubjekt("C");
            Pomoc.NovaVazba(a, b, 2, 100);
            // A and C both own B, so A reaches C in two steps (A down to B, then up to C), but not
            // in one.
            Pomoc.NovaVazba(c, b, 2, 50);

            Assert.True(VazbaSubjektSubjekt.OverVazbuMeziSubjekty(a.SubjektId, c.SubjektId, null, 2));
            Assert.False(VazbaSubjektSubjekt.OverVazbuMeziSubjekty(a.SubjektId, c.SubjektId, null, 1));
            // The type filter takes any collection: {2} matches both links, {3} matches none, an
            // empty list finds nothing, and null applies no type filter.
            Assert.True(VazbaSubjektSubjekt.OverVazbuMeziSubjekty(a.SubjektId, c.SubjektId, new ArrayList { 2 }, 2));
            Assert.False(VazbaSubjektSubjekt.OverVazbuMeziSubjekty(a.SubjektId, c.SubjektId, new int[] { 3 }, 2));
            Assert.False(VazbaSubjektSubjekt.OverVazbuMeziSubjekty(a.SubjektId, c.SubjektId, new ArrayList(), 2));
        }
    }
}
