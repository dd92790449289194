/*
 * End-to-end tests of the running SOAP service. Volat builds each envelope by string
 * concatenation, with a WS-Security UsernameToken header unless the user is null, and POSTs it to
 * the URL in the app settings. It reads the response body even when the HTTP status is an error.
 * Uzly and Stav then read the reply with XPath that ignores namespaces. Invalid input should come
 * back as an OK response whose Status/Code is "SystemError", while a failed login comes back as a
 * SOAP Fault. Other tests check that the log gets a line for every call, including under
 * concurrent load, and that IKServiceFault survives a round trip through a SoapException.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;
using calvoLia.LimitMachine.LimitMachineBLL;
using calvoLia.LimitMachine.WebService;
using Xunit;

namespace LimitMachine.Tests
{
    [Collection("Prostredi")]
    public class WebServiceTest
    {
        /// <summary>
        /// The body element and the SOAPAction header are both built from this namespace, so it has
        /// to match the service's.
        /// </summary>
        private const string NS = "http://schema.bank.example/SubjebelleTixDirectory";

        /// <summary>Pošle SOAP požadavek běžící službě, jako její uživatelé (s WS-Security UsernameToken).</summary>
        private static XmlDocument Volat(string strOperace, string strTelo, string strUzivatel = "limitmachine", string strHeslo = "limitmachine")
        {
            // The user name and password go in without XML escaping, so they must not contain
            // markup characters.
            string hlavicka = strUzivatel == null ? "" :
                "<soap:Header><wsse:Security xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\"><wsse:UsernameToken>" +
                "<wsse:Username>" + strUzivatel + "</wsse:Username><wsse:Password>" + strHeslo + "</wsse:Password></wsse:UsernameToken></wsse:Security></soap:Header>";
            // The operation element sets NS as the default namespace, so the child elements passed
            // in strTelo take that namespace too.
            byte[] obalka = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                hlavicka + "<soap:Body><" + strOperace + " xmlns=\"" + NS + "\">" + strTelo + "</" + strOperace + "></soap:Body></soap:Envelope>");

            HttpWebRequest pozadavek = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["SubjebelleTixService.Url"]);
            pozadavek.Method = "POST";
            pozadavek.ContentType = "text/xml; charset=utf-8";
            // The SOAPAction value is quoted and has the form NS + "/" + operation.
            pozadavek.Headers.Add("SOAPAction", "\"" + NS + "/" + strOperace + "\"");
            using (Stream s = pozadavek.GetRequestStream())
                s.Write(obalka, 0, obalka.Length);

            WebResponse odpoved;
            // GetResponse throws WebException on an error status such as a SOAP fault. When that
            // exception carries a response, its body is parsed like a normal reply. Failures with
            // no response still propagate.
            try
            {
                odpoved = pozadavek.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                odpoved = ex.Response;
            }
            XmlDocument doc = new XmlDocument();
            using (Stream s = odpoved.GetResponseStream())
                doc.Load(s);
            return doc;
        }

        private static XmlNodeList Uzly(XmlNode uzel, string strCesta)
        {
            return uzel.SelectNodes(strCesta.Replace("{", "*[local-name()='").Replace("}", "']"));
        }

        private static string Stav(XmlDocument doc)
        {
            // Reads only the first match, and throws when the reply has no Status/Code element.
            return Uzly(doc, "//{Status}/{Code}")[0].InnerText;
        }

        /// <summary>
        /// Builds a group with subject 1001 at 60 with reason OWNERSHIP and subject 1002 at 40 with
        /// no reason. GetGroup_VratiSkupinuSCleny checks these values.
        /// </summary>
        private static Essk SkupinaAlfaBeta(string strNazev)
        {
            Essk skupina = Pomoc.NovaSkupina(strNazev);
            skupina.PridatPrvek(new ZakladniSubjekt(1001, null), 60, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, null);
            skupina.PridatPrvek(new ZakladniSubjekt(1002, null), 40, 0, 0, null);
            return skupina;
        }

        [Fact]
        public void SearchGroup_NajdeAktivniSkupinyPodleMaskyDoMaxCount()
        {
            string zaklad = Pomoc.Jmeno("WS");
            SkupinaAlfaBeta(zaklad + " 1");
            SkupinaAlfaBeta(zaklad + " 2");

            // Two groups end in " 1" and " 2", and the trailing "?" in the mask covers that last
            // character. MaxCount 1 cuts the result to one Groups node, expected to be the " 1"
            // group.
            XmlDocument doc = Volat("SearchGroup", "<Mask><Code>Name</Code><Value>" + zaklad + " ?</Value></Mask><MaxCount>1</MaxCount>");
            Assert.Equal("OK", Stav(doc));
            Assert.Equal(1, Uzly(doc, "//{Groups}").Count);
            XmlNode skupina = Uzly(doc, "//{Groups}")[0];
            Assert.Equal(zaklad + " 1", Uzly(skupina, "{Name}")[0].InnerText);
            Assert.Equal(2, Uzly(skupina, ".//{SubjectPortion}").Count);

            // Two Mask elements, or a mask code the service does not know, must give SystemError.
            Assert.Equal("SystemError", Stav(Volat("SearchGroup", "<Mask><Code>Name</Code><Value>x</Value></Mask><Mask><Code>Name</Code><Value>y</Value></Mask><MaxCount>1</MaxCount>")));
            Assert.Equal("SystemError", Stav(Volat("SearchGroup", "<Mask><Code>Kod</Code><Value>x</Value></Mask><MaxCount>1</MaxCount>")));
        }

        [Fact]
        public void GetGroup_VratiSkupinuSCleny()
        {
            Essk skupina = SkupinaAlfaBeta(Pomoc.Jmeno("WS"));
            XmlDocument doc = Volat("GetGroup", "<GroupIdentifier><Value>" + skupina.SubjektId + "</Value></GroupIdentifier>");
            Assert.Equal("OK", Stav(doc));
            XmlNode g = Uzly(doc, "//{Group}")[0];
            Assert.Equal(skupina.Kod, Uzly(g, "{Code}")[0].InnerText);
            Assert.Equal("GCC", Uzly(g, "{GroupType}")[0].InnerText);
            // Finds the member whose SubjectIdentifier Value is 1001, then steps to its parent to
            // read sibling fields.
            XmlNode clen = Uzly(g, ".//{SubjectIdentifier}[{Value}='1001']/..")[0];
            Assert.Equal("ESSK", Uzly(clen, "{SubjectIdentifier}/{Source}")[0].InnerText);
            Assert.Equal("60", Uzly(clen, "{SubjectPortion}")[0].InnerText);
            Assert.Equal("OWNERSHIP", Uzly(clen, "{VazbaDuvodCode}")[0].InnerText);

            // A Source other than the one used in the previous call, or an empty body, must give
            // SystemError.
            Assert.Equal("SystemError", Stav(Volat("GetGroup", "<GroupIdentifier><Source>CRM</Source><Value>1</Value></GroupIdentifier>")));
            Assert.Equal("SystemError", Stav(Volat("GetGroup", "")));
        }

        [Fact]
        public void GetGroupBySubject_PresSubjectDirectoryKeSkupinamTypu()
        {
            Essk skupina = SkupinaAlfaBeta(Pomoc.Jmeno("WS"));
            // 7001 is the InfoKlientId of subject 1001, so the subject is found by its external
            // identifier. A group of type GCC then contains it, while SUBGCC does not.
            XmlDocument doc = Volat("GetGroupBySubject", "<SubjectIdentifier><Source>SIEBEL</Source><Value>7001</Value></SubjectIdentifier><GroupType>GCC</GroupType>");
            Assert.Equal("OK", Stav(doc));
            Assert.Equal(1, Uzly(doc, "//{Group}[{Code}='" + skupina.Kod + "']").Count);

            doc = Volat("GetGroupBySubject", "<SubjectIdentifier><Source>SIEBEL</Source><Value>7001</Value></SubjectIdentifier><GroupType>SUBGCC</GroupType>");
            Assert.Equal(0, Uzly(doc, "//{Group}[{Code}='" + skupina.Kod + "']").Count);
            Assert.Equal("SystemError", Stav(Volat("GetGroupBySubject", "<SubjectIdentifier><Source>SIEBEL</Source><Value>7001</Value></SubjectIdentifier><GroupType>XYZ</GroupType>")));
            Assert.Equal("SystemError", Stav(Volat("GetGroupBySubject", "<GroupType>GCC</GroupType>")));
        }

        [Fact]
        public void GetSubjectRelationship_VazbyPodleSmeru()
        {
            // Link from 1003 to 1004 with type 2 and share 75. Value 7003 in the request
            // identifies 1003.
            Pomoc.NovaVazba(new ZakladniSubjekt(1003, null), new ZakladniSubjekt(1004, null), 2, 75);
            XmlDocument doc = Volat("GetSubjectRelationship", "<SubjectIdentifier><Source>SIEBEL</Source><Value>7003</Value></SubjectIdentifier><RelationshipDirection>SUBORDINATE</RelationshipDirection>");
            Assert.Equal("OK", Stav(doc));
            XmlNode vazba = Uzly(doc, "//{SubjectRelationship}[{SubordinateSubjectIdentifier}/{Value}='1004']")[0];
            Assert.Equal("1003", Uzly(vazba, "{SuperordinateSubjectIdentifier}/{Value}")[0].InnerText);
            // The service reports link type 2 as OWNER.
            Assert.Equal("OWNER", Uzly(vazba, "{RelationshipType}")[0].InnerText);
            Assert.Equal("75", Uzly(vazba, "{Portion}")[0].InnerText);

            doc = Volat("GetSubjectRelationship", "<SubjectIdentifier><Source>SIEBEL</Source><Value>7003</Value></SubjectIdentifier><RelationshipDirection>SUPERORDINATE</RelationshipDirection>");
            Assert.Equal(0, Uzly(doc, "//{SubordinateSubjectIdentifier}[{Value}='1004']").Count);
            Assert.Equal("SystemError", Stav(Volat("GetSubjectRelationship", "<RelationshipDirection>SUBORDINATE</RelationshipDirection>")));
        }

        [Fact]
        public void VolajiciBezTokenuNeboSeSpatnymHeslem_JeOdmitnut()
        {
            string telo = "<GroupIdentifier><Value>1</Value></GroupIdentifier>";
            // A request without a token and one with a wrong password must each produce a Fault.
            // The correct credentials must not.
            Assert.Equal(1, Uzly(Volat("GetGroup", telo, null), "//{Fault}").Count);
            Assert.Equal(1, Uzly(Volat("GetGroup", telo, "limitmachine", "spatne"), "//{Fault}").Count);
            Assert.Equal(0, Uzly(Volat("GetGroup", telo), "//{Fault}").Count);
        }

        [Fact]
        public void KazdeVolani_ZapiseRadekDoLogu()
        {
            // A random six-digit value marks this call's log line, so it can be told apart from
            // earlier runs.
            string id = new Random().Next(100000, 999999).ToString();
            Volat("GetGroup", "<GroupIdentifier><Value>" + id + "</Value></GroupIdentifier>");
            DirectoryInfo adresar = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries to the folder holding run.sh. The service log is in
            // its .run subfolder.
            while (!File.Exists(Path.Combine(adresar.FullName, "run.sh")))
                adresar = adresar.Parent;
            // A log line holds tab-separated fields: the operation, "(null)", and the request
            // value.
            Assert.Contains("GetGroup\t(null)\t" + id, File.ReadAllText(Path.Combine(adresar.FullName, ".run", "SubjebelleTixService.log")));

            // souběžná volání zapisují do téhož logu a každé vrátí stav
            ServicePointManager.DefaultConnectionLimit = 20;
            int chyb = 0;
            // 20 threads make 15 calls each, 300 in all. Raising the connection limit above lets
            // them actually run in parallel, and the shared counter is updated with Interlocked.
            Thread[] vlakna = new Thread[20];
            for (int i = 0; i < vlakna.Length; i++)
            {
                vlakna[i] = new Thread(() =>
                {
                    for (int j = 0; j < 15; j++)
                        if (Uzly(Volat("GetGroup", "<GroupIdentifier><Value>" + id + "</Value></GroupIdentifier>"), "//{Fault}").Count > 0)
                            Interlocked.Increment(ref chyb);
                });
                vlakna[i].Start();
            }
            foreach (Thread vlakno in vlakna)
                vlakno.Join();
            // Any Fault in any concurrent call fails the test.
            Assert.Equal(0, chyb);
        }

        [Fact]
        public void IKServiceFault_NeseKodZpravuAPopisVDetailu()
        {
            // HttpContext přepne konfiguraci procesu na webovou, proto v samostatné doméně
            AppDomain domena = AppDomain.CreateDomain("IKServiceFault", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack needs a static method, and the finally block unloads the domain even
                // when an assertion fails.
                domena.DoCallBack(OverIKServiceFault);
            }
            finally
            {
                AppDomain.Unload(domena);
            }
        }

        private static void OverIKServiceFault()
        {
            // A minimal context with a placeholder request and a response that writes to
            // TextWriter.Null is enough to construct the fault.
            HttpContext kontext = new HttpContext(new HttpRequest("", "http://127.0.0.1/SubjebelleTixService.asmx", ""), new HttpResponse(TextWriter.Null));
            // The fault's base exception is the SoapException that carries code, message and
            // description in its detail.
            SoapException soap = (SoapException)new IKServiceFault("E42", "Zpráva", "Popis", kontext).GetBaseException();

            IKServiceFault chyba = IKServiceFault.Create(soap);
            Assert.Equal("E42", chyba.Code);
            Assert.Equal("Zpráva", chyba.Message);
            Assert.Equal("Popis", chyba.Description);
            // A SoapException with no detail gives null rather than an empty fault.
            Assert.Null(IKServiceFault.Create(new SoapException("bez detailu", SoapException.ClientFaultCode)));
        }
    }
}
