/*
 * Exercises the notification paths for groups, group members and subject relations: each Crm or
 * Task call should leave a row in host.task and, for some cases, an XML message in
 * host.tif_message, and mail sending is checked against host.mail. The private helpers read those
 * tables filtered by the new object's id and pull element text out of stored XML by local name, so
 * namespace prefixes in the messages do not matter. Every test builds its own groups and subjects
 * through Pomoc. The tests index result rows by position, so they depend on the helpers' ordering
 * matching the order in which calls were made.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Xml;
using calvoLia.LimitMachine.LimitMachineBLL;
using SubjebelleTix.Base.ExternalInterface;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class CrmTest
    {
        private static DataTable Ukoly(string strPodminka)
        {
            // Rows are ordered by task_id; the tests read Rows[0], Rows[1] and so on as the first,
            // second and later call.
            return Pomoc.Dotaz("SELECT * FROM host.task WHERE " + strPodminka + " ORDER BY task_id");
        }

        private static DataTable Zpravy(int nSkupinaId)
        {
            // Messages for a group are found by a key made of "GCCID=" and the group's SubjektId,
            // ordered by message_id.
            return Pomoc.Dotaz("SELECT * FROM host.tif_message WHERE message_key='GCCID=" + nSkupinaId + "' ORDER BY message_id");
        }

        private static string Hodnota(DataRow oZprava, string strElement)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml((string)oZprava["MESSAGE"]);
            // Matching on local-name() ignores namespaces, and the first matching element anywhere
            // in the document is used.
            XmlNode uzel = doc.SelectSingleNode("//*[local-name()='" + strElement + "']");
            // An absent element gives null, which the member test uses to show that no reason was
            // sent.
            return uzel == null ? null : uzel.InnerText;
        }

        private static Essk SkupinaProCrm()
        {
            Essk skupina = Pomoc.NovaSkupina(Pomoc.Jmeno("Crm"));
            // The first GamsFinger in the list is assigned so the task text has a name to contain.
            skupina.GamsFingerId = ((GamsFinger)GamsFinger.VratitSeznam(true)[0]).GamsFingerId;
            // A 300-character note; the create test expects RBComment to carry only 250 of those
            // characters.
            skupina.Poznamka = new string('p', 300);
            skupina.Ulozit(null);
            return skupina;
        }

        [Fact]
        public void SkupinaESSK_UkolAZpravaPriZalozeniZmeneAZruseni()
        {
            Essk skupina = SkupinaProCrm();
            Crm.CreateGroup(skupina);
            Crm.UpdateGroup(skupina);
            Crm.DeleteGroup(skupina);

            DataTable ukoly = Ukoly("object_type='ESSKGROUP' AND object_id=" + skupina.SubjektId);
            // Create, update and delete must give the three task definitions in call order.
            Assert.Equal(new[] { "ESSKNEW", "ESSKCHANGE", "ESSKDEL" }, new[] { ukoly.Rows[0]["TASK_DEFINITION"], ukoly.Rows[1]["TASK_DEFINITION"], ukoly.Rows[2]["TASK_DEFINITION"] });
            string text = (string)ukoly.Rows[0]["TEXT"];
            Assert.Contains("KódSkupiny=" + skupina.Kod, text);
            Assert.Contains(skupina.GamsFinger.Nazev, text);
            Assert.Contains(skupina.Nazev, text);
            Assert.Contains("LOCALID=" + skupina.SubjektId, (string)ukoly.Rows[0]["URL"]);

            DataTable zpravy = Zpravy(skupina.SubjektId);
            Assert.Equal(3, zpravy.Rows.Count);
            Assert.Equal("CreateGroup", zpravy.Rows[0]["OPERATION"]);
            Assert.Equal("SIEBEL", zpravy.Rows[0]["SYSTEM"]);
            Assert.Equal(skupina.Kod, Hodnota(zpravy.Rows[0], "RBGroupISORId"));
            Assert.Equal("GCC", Hodnota(zpravy.Rows[0], "RBGroupType"));
            Assert.Equal("CZ", Hodnota(zpravy.Rows[0], "RBCountryOfRisk"));
            // The 300-character note arrives as 250 characters.
            Assert.Equal(250, Hodnota(zpravy.Rows[0], "RBComment").Length);
            // Update sends DeleteFlag "false" and delete sends "true".
            Assert.Equal("false", Hodnota(zpravy.Rows[1], "DeleteFlag"));
            Assert.Equal("true", Hodnota(zpravy.Rows[2], "DeleteFlag"));
        }

        [Fact]
        public void Podskupina_UkolBezZpravy_AVypnuteUkolyBezUkolu()
        {
            // A SUBGROUP set rather than an Essk, to show the different notification behaviour for
            // that type.
            MnozinovySubjekt podskupina = new MnozinovySubjekt(TypMnoziny.VratitTypMnoziny("SUBGROUP"), Pomoc.Jmeno("Crm"));
            podskupina.CoreData = Pomoc.Cd;
            podskupina.CountryOfRiskId = Country.VratitCountry("CZ").CountryId;
            podskupina.Ulozit(null);
            Crm.CreateGroup(podskupina);
            // For this set type the create call yields one task and no message.
            Assert.Equal(1, Ukoly("object_type='ESSKGROUP' AND object_id=" + podskupina.SubjektId).Rows.Count);
            Assert.Equal(0, Zpravy(podskupina.SubjektId).Rows.Count);

            Essk skupina = SkupinaProCrm();
            // The setting is rewritten in the test configuration and reloaded; the finally block
            // restores "1" so later tests still get tasks.
            Prostredi.Nastavit("ESSK_CreateTask", "0");
            try
            {
                Crm.CreateGroup(skupina);
            }
            finally
            {
                Prostredi.Nastavit("ESSK_CreateTask", "1");
            }
            // With tasks switched off the message is still written.
            Assert.Equal(0, Ukoly("object_type='ESSKGROUP' AND object_id=" + skupina.SubjektId).Rows.Count);
            Assert.Equal(1, Zpravy(skupina.SubjektId).Rows.Count);
        }

        [Fact]
        public void ClenoveESSK_UkolAZpravaZaKazdehoClena()
        {
            Essk skupina = SkupinaProCrm();
            ZakladniSubjekt a = Pomoc.NovySubjekt("Clen A");
            ZakladniSubjekt b = Pomoc.NovySubjekt("Clen B");
            // a gets strength 60, third argument 1 and the OWNERSHIP reason; b gets 40 with zeros.
            skupina.PridatPrvek(a, 60, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, null);
            skupina.PridatPrvek(b, 40, 0, 0, null);

            Crm.CreateGroupMember(skupina, new ArrayList { a, b });
            Crm.UpdateGroupMember(skupina, new ArrayList { a });
            // b is taken out of the group before the delete notification is sent.
            skupina.OdstranitPrvek(b.SubjektId, null);
            Crm.DeleteGroupMember(skupina, new ArrayList { b });

            DataTable ukoly = Ukoly("object_type='ESSKGROUP' AND object_id=" + skupina.SubjektId);
            // Four member notifications give two tasks: one for the create call, which names a,
            // and one for the delete; the update adds none.
            Assert.Equal(2, ukoly.Rows.Count);
            string pridani = (string)ukoly.Rows[0]["TEXT"];
            Assert.Contains(a.InfoKlientId.ToString(), pridani);
            Assert.Contains(a.Nazev, pridani);
            Assert.Contains(DuvodVazbyMS.VratitDuvodVazbyMS(DuvodVazbyMS.Type.OWNERSHIP).Nazev, pridani);
            Assert.Contains("odstraněny", (string)ukoly.Rows[1]["TEXT"]);
            Assert.Contains(b.InfoKlientId.ToString(), (string)ukoly.Rows[1]["TEXT"]);

            DataTable zpravy = Zpravy(skupina.SubjektId);
            // Messages are one per member, so creating two members gives two CreateGroupMember
            // rows.
            Assert.Equal(new[] { "CreateGroupMember", "CreateGroupMember", "UpdateGroupMember", "DeleteGroupMember" },
                new[] { zpravy.Rows[0]["OPERATION"], zpravy.Rows[1]["OPERATION"], zpravy.Rows[2]["OPERATION"], zpravy.Rows[3]["OPERATION"] });
            Assert.Equal(a.InfoKlientId.ToString(), Hodnota(zpravy.Rows[0], "PartyID"));
            Assert.Equal("OWNERSHIP", Hodnota(zpravy.Rows[0], "RBPGMembReason"));
            Assert.Equal(skupina.Kod, Hodnota(zpravy.Rows[0], "RelatedPartyId"));
            // b was added with reason 0, so its message has no RBPGMembReason element.
            Assert.Null(Hodnota(zpravy.Rows[1], "RBPGMembReason"));
            Assert.Equal(b.InfoKlientId.ToString(), Hodnota(zpravy.Rows[3], "PartyID"));
            Assert.Equal("true", Hodnota(zpravy.Rows[3], "DeleteFlag"));
        }

        [Fact]
        public void VazbaSubjektu_UkolPriPridaniAJinaBezTypu()
        {
            ZakladniSubjekt a = Pomoc.NovySubjekt("Nadrizeny");
            ZakladniSubjekt b = Pomoc.NovySubjekt("Podrizeny");
            // A relation of type 2 with share 60 is reported as added; the second one, of type 0
            // with share 10, as deleted.
            SubjebelleTix.Base.ExternalInterface.Task.CreateTask_Relation(Pomoc.NovaVazba(a, b, 2, 60), SubjebelleTix.Base.ExternalInterface.Task.RelationAction.Add);
            SubjebelleTix.Base.ExternalInterface.Task.CreateTask_Relation(Pomoc.NovaVazba(a, b, 0, 10), SubjebelleTix.Base.ExternalInterface.Task.RelationAction.Delete);

            // Relation tasks are found by their task definition and the parent subject's id.
            DataTable ukoly = Ukoly("task_definition='ESSKSUBJECTREL' AND object_id=" + a.SubjektId);
            Assert.Equal(2, ukoly.Rows.Count);
            string text = (string)ukoly.Rows[0]["TEXT"];
            Assert.StartsWith("Vazba byla přidána", text);
            Assert.Contains(a.Nazev, text);
            Assert.Contains(b.Nazev, text);
            Assert.Contains("Typ vazby: " + TypVazbySS.VratitTypVazbySS(2).Nazev, text);
            Assert.Contains("Podíl: 60", text);
            // Type 0 is written as "jiná" in the task text.
            Assert.Contains("Typ vazby: jiná", (string)ukoly.Rows[1]["TEXT"]);
        }

        [Fact]
        public void Mail_SeZaznamenaANeuspechJeVyjimka()
        {
            string predmet = Pomoc.Jmeno("Předmět");
            MailService.SendMail(7, predmet, "Zpráva");
            DataRow mail = Pomoc.Dotaz("SELECT * FROM host.mail WHERE subject='" + predmet + "'").Rows[0];
            Assert.Equal(7, Convert.ToInt32(mail["USER_ID"]));
            Assert.Equal("Zpráva", mail["MESSAGE"]);
            // A null subject makes SendMail throw ApplicationException.
            Assert.Throws<ApplicationException>(() => MailService.SendMail(7, null, "Zpráva"));
        }
    }
}
