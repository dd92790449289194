/*
 * Drives member proposals, relation proposals and attachments through their life cycle: save, find
 * through list queries, resolve and cancel. After each state change the object is reloaded by id,
 * so the stored state is checked rather than the one in memory. List queries take a date range
 * plus a condition on the new row's id, so only that row can match.
 */
using System;
using System.Collections;
using calvoLia.LimitMachine.LimitMachineBLL;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class NavrhyAPrilohyTest
    {
        [Fact]
        public void NavrhPrvkuSkupiny_UlozitVyresitZrusit()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Navrh"));
            ZakladniSubjekt subjekt = Pomoc.NovySubjekt("Navrzeny");
            // Proposes adding subjekt to skupina.
            NavrhPrvekMS navrh = new NavrhPrvekMS(NavrhPrvekMS.NavrhovanaAkce.Pridat, skupina.SubjektId, subjekt.SubjektId);
            navrh.AutorNazev = "Autor";
            navrh.CoreData = Pomoc.Cd;
            navrh.Ulozit(null);

            string podminka = "NAVRHID=" + navrh.NavrhId;
            // A range from today to today finds a proposal created today.
            NavrhPrvekMS nacteny = (NavrhPrvekMS)Assert.Single(NavrhPrvekMS.VratitSeznam(DateTime.Today, DateTime.Today, podminka, null, null));
            Assert.Equal(NavrhPrvekMS.StavNavrhu.Vlozen, nacteny.Stav);
            Assert.Equal("Autor", nacteny.AutorNazev);

            navrh.Vyresit(null);
            Assert.Equal(NavrhPrvekMS.StavNavrhu.Vyresen, new NavrhPrvekMS(navrh.NavrhId, null).Stav);
            navrh.Zrusit(null);
            nacteny = new NavrhPrvekMS(navrh.NavrhId, null);
            Assert.Equal(NavrhPrvekMS.StavNavrhu.Zrusen, nacteny.Stav);
            // A cancelled proposal is no longer valid.
            Assert.False(nacteny.IsValid);

            // návrh z půlnoci následujícího dne do dnešního dne nepatří
            Pomoc.Dotaz("UPDATE data.navrhprvekms SET createdat = current_date + 1 WHERE " + podminka + " RETURNING navrhid");
            Assert.Empty(NavrhPrvekMS.VratitSeznam(DateTime.Today, DateTime.Today, podminka, null, null));
            Assert.Single(NavrhPrvekMS.VratitSeznam(DateTime.Today.AddDays(1), DateTime.Today.AddDays(1), podminka, null, null));
        }

        [Fact]
        public void NavrhVazby_NevyreseneUlozitVyresitZrusit()
        {
            ZakladniSubjekt vlastnik = Pomoc.NovySubjekt("Vlastnik");
            ZakladniSubjekt ucast = Pomoc.NovySubjekt("Ucast");
            // An add proposal with relation id 0, naming the owner, the participant and relation
            // type 2.
            NavrhVazbaSS navrh = new NavrhVazbaSS(NavrhVazbaSS.NavrhovanaAkce.Pridat, 0, vlastnik.SubjektId, ucast.SubjektId, 2);
            // Nine decimal places, compared exactly after reload, so the stored share must keep
            // full double precision.
            navrh.Podil = 25.123456789;
            navrh.AutorInfoMail = true;
            navrh.CoreData = Pomoc.Cd;
            navrh.Ulozit(null);

            // The unresolved lists by owner and by participant both find the new proposal.
            NavrhVazbaSS nacteny = (NavrhVazbaSS)Assert.Single(NavrhVazbaSS.VratitSeznamNevyresenychVlastnika(vlastnik.SubjektId));
            Assert.Equal(25.123456789, nacteny.Podil);
            Assert.True(nacteny.AutorInfoMail);
            Assert.Equal(0, nacteny.VazbaId);
            Assert.Single(NavrhVazbaSS.VratitSeznamNevyresenychUcasti(ucast.SubjektId));
            Assert.Single(NavrhVazbaSS.VratitSeznam(DateTime.Today, DateTime.Today, "NAVRHID=" + navrh.NavrhId, null, null));

            navrh.Vyresit(null);
            // Once resolved it drops out of the owner's unresolved list.
            Assert.Empty(NavrhVazbaSS.VratitSeznamNevyresenychVlastnika(vlastnik.SubjektId));
            navrh.Zrusit(null);
            nacteny = new NavrhVazbaSS(navrh.NavrhId, null);
            Assert.Equal(NavrhVazbaSS.StavNavrhu.Zrusen, nacteny.Stav);
            Assert.False(nacteny.IsValid);
        }

        [Fact]
        public void PrilohaSkupiny_VytvoritPripojitZrusit()
        {
            // 42 is the filestore id that the reload must return.
            Priloha priloha = new Priloha(42, "Autor");
            priloha.CoreData = Pomoc.Cd;
            // Attachments are created with Vytvorit rather than Ulozit.
            priloha.Vytvorit(null);
            Priloha nactena = (Priloha)Assert.Single(Priloha.VratitSeznam(DateTime.Today, DateTime.Today, "PRILOHAID=" + priloha.PrilohaId, null, null));
            Assert.Equal(42, nactena.FilestoreId);
            Assert.True(nactena.IsValid);

            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Priloha"));
            // The link between a group and an attachment is a separate object with its own id,
            // saved and cancelled on its own.
            MnozinovySubjektPriloha pripojena = new MnozinovySubjektPriloha(skupina.SubjektId, priloha.PrilohaId);
            pripojena.CoreData = Pomoc.Cd;
            pripojena.Ulozit(null);
            Assert.Equal(priloha.PrilohaId, ((MnozinovySubjektPriloha)Assert.Single(MnozinovySubjektPriloha.VratitSeznamProMnozinovySubjekt(skupina.SubjektId))).PrilohaId);
            pripojena.Zrusit(null);
            Assert.False(new MnozinovySubjektPriloha(pripojena.MnozinovySubjektPrilohaId, null).IsValid);

            priloha.Zrusit("Rusitel", null);
            // The cast picks the constructor overload that takes an OracleTransaction.
            nactena = new Priloha(priloha.PrilohaId, (System.Data.OracleClient.OracleTransaction)null);
            Assert.False(nactena.IsValid);
            // Cancelling records the given name and the UserId of the CoreData the attachment
            // carries.
            Assert.Equal("Rusitel", nactena.RemovedByName);
            Assert.Equal(Pomoc.Cd.UserId, nactena.RemovedBy);
        }
    }
}
