/*
 * Saves, reloads and filters limits, using a nested subclass that fills Limit's protected fields
 * itself so every stored value is known to the test. Each saved limit hangs on the node of a
 * freshly created group, and list queries add a LIMITID condition so only that limit can match.
 * The last two tests pick current limits from an in-memory list without saving them and read the
 * per-production-system limit summaries.
 */
using System;
using System.Collections;
using calvoLia.LimitMachine.LimitMachineBLL;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class LimityTest
    {
        /// <summary>Limit zadaný testem (knihovna jej jinak vytváří jen z odvozených tříd).</summary>
        private class ZadanyLimit : Limit
        {
            /// <summary>
            /// Both node ids get the same value; the amount 1500000.5 has a fractional part so the
            /// reload shows decimals survive, and validity and maturity both equal the period end.
            /// </summary>
            public ZadanyLimit(int nSUzelId, DateTime dtOd, DateTime dtDo, StavLimitu eStav)
            {
                m_nSUzelId = nSUzelId;
                m_nPUzelId = nSUzelId;
                m_nDruhLimituId = 1;
                m_nTypAngazovanostiId = 1;
                m_decOmezeni = 1500000.5m;
                m_nMenaId = 1;
                m_dtPlatnostOd = dtOd;
                m_dtPlatnostDo = dtDo;
                m_dtValidita = dtDo;
                m_dtMaturita = dtDo;
                m_bExportovat = true;
                m_bDefault = true;
                m_eStavLimitu = eStav;
                CoreData = Pomoc.Cd;
            }
        }

        private static int UzelSkupiny()
        {
            // Creates a group, reloads it by id and returns the UzelId read from that reloaded
            // copy.
            return new Essk(Pomoc.NovaSkupina(Pomoc.Jmeno("Limit")).SubjektId, null).UzelId;
        }

        [Fact]
        public void Limit_SeUlozi_NacteAVybereDoSeznamu()
        {
            DateTime dnes = DateTime.Today;
            ZadanyLimit limit = new ZadanyLimit(UzelSkupiny(), dnes.AddDays(-10), dnes.AddDays(10), Limit.StavLimitu.Schvalen);
            limit.Ulozit(null);

            Limit nacteny = new Limit(limit.LimitId, null);
            Assert.Equal(1500000.5m, nacteny.Omezeni);
            Assert.Equal(dnes.AddDays(-10), nacteny.PlatnostOd);
            Assert.True(nacteny.Exportovat);
            // Stored as Schvalen within a period around today, so IsValid is true.
            Assert.True(nacteny.IsValid);

            string podminka = "LIMITID=" + limit.LimitId;
            Assert.Single(Limit.VratitSeznam(true, podminka, null));
            Assert.Single(Limit.VratitSeznam(Limit.StavLimitu.Schvalen, podminka, null));
            // The stored state is Schvalen, so filtering by Aktivovan returns nothing.
            Assert.Empty(Limit.VratitSeznam(Limit.StavLimitu.Aktivovan, podminka, null));
            Assert.Single(Limit.VratitSeznamDefaultnich(true, podminka, null));
            // The period runs from today minus 10 to today plus 10, so today overlaps it, while
            // the range from +20 to +30 starts after its end.
            Assert.Single(Limit.VratitSeznamRelevantnich(true, dnes, dnes, podminka, null));
            Assert.Empty(Limit.VratitSeznamRelevantnich(true, dnes.AddDays(20), dnes.AddDays(30), podminka, null));
        }

        [Fact]
        public void ZrusenyLimit_NeniPlatnyANeniMeziNezrusenymi()
        {
            ZadanyLimit limit = new ZadanyLimit(UzelSkupiny(), DateTime.Today, DateTime.Today, Limit.StavLimitu.Schvalen);
            limit.Ulozit(null);
            // After Zrusit the stored state is Zrusen, IsValid is false and the list with true as
            // first argument no longer returns it.
            limit.Zrusit(null);
            Limit nacteny = new Limit(limit.LimitId, null);
            Assert.Equal(Limit.StavLimitu.Zrusen, nacteny.Stav);
            Assert.False(nacteny.IsValid);
            Assert.Empty(Limit.VratitSeznam(true, "LIMITID=" + limit.LimitId, null));
        }

        [Fact]
        public void PrehozenaPlatnost_SeOdmitne()
        {
            // The end date lies one day before the start date.
            ZadanyLimit limit = new ZadanyLimit(UzelSkupiny(), DateTime.Today, DateTime.Today.AddDays(-1), Limit.StavLimitu.Simulovan);
            ApplicationException ex = Assert.Throws<ApplicationException>(() => limit.Ulozit(null));
            // Save reports the range error as an ApplicationException whose inner exception is the
            // ArgumentException.
            Assert.IsType<ArgumentException>(ex.InnerException);
        }

        [Fact]
        public void AktualniLimity_ZeSeznamu()
        {
            DateTime dnes = DateTime.Today;
            int uzel = UzelSkupiny();
            ZadanyLimit stary = new ZadanyLimit(uzel, dnes.AddDays(-30), dnes.AddDays(-20), Limit.StavLimitu.Aktivovan);
            // stary ended 20 days ago; platny runs from yesterday to tomorrow.
            ZadanyLimit platny = new ZadanyLimit(uzel, dnes.AddDays(-1), dnes.AddDays(1), Limit.StavLimitu.Aktivovan);
            ArrayList seznam = new ArrayList { stary, platny };

            // Only platny covers today, so it is returned both alone and as the single member of
            // the list.
            Assert.Same(platny, Limit.VratitAktualniLimit(seznam, dnes));
            Assert.Same(platny, Assert.Single(Limit.VratitAktualniLimity(seznam, dnes)));
            // Five days ahead is past platny's end at +1, so no limit is current.
            Assert.Null(Limit.VratitAktualniLimit(seznam, dnes.AddDays(5)));
        }

        [Fact]
        public void LimitInfo_ProduckniSystemyProSubjektASkupinu()
        {
            // Subject 1001 must exist in the test data; the result is keyed by production-system
            // id and each value is a list of SystemLimitInfo.
            Hashtable subjekt = Limit.VratitSubjektLimitInfo(1001, null);
            Limit.SystemLimitInfo info = (Limit.SystemLimitInfo)((ArrayList)subjekt[ProdukcniSystem.VratitProdukcniSystem("TS").ProdukcniSystemId])[0];
            Assert.True(info.Limit_CZK > 0);
            // The free amount must equal the limit minus the CC amount.
            Assert.Equal(info.Limit_CZK - info.CC_CZK, info.NC_CZK);
            // int.MaxValue is used as a set id with no data, giving an empty table.
            Assert.Empty(Limit.VratitMnozinaLimitInfo(int.MaxValue, null));
        }
    }
}
