// Stand-in for the bank's Subject Directory server (a SOAP service of the bank, not reachable here).
// It answers the five operations LimitMachine calls from the data file of subjects named by the
// setting SubjectDirectory.DataFile, with the very types of the project's client proxy (002_LimitMachine/src/SubjebelleTix.Base/SubjectDirectoryService/Reference.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using System.Xml.Serialization;
using SubjebelleTix.Base.SubjectDirectoryService;

namespace Stubs.SubjectDirectory
{
    /// <summary>Stand-in Subject Directory service.</summary>
    [WebService(Namespace = Ns)]
    [WebServiceBinding(Name = "SubjectDirectoryServiceSoap", Namespace = Ns)]
    public class SubjectDirectoryServer : WebService
    {
        private const string Ns = "http://schema.bank.example/SubjectDirectory";
        private const string SiebelAttribute = "SubjectIdentifier.SIEBEL";

        /// <summary>The subject whose attribute SubjectIdentifier.&lt;Source&gt; equals Value (empty Source: the SD id).</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetSubject", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Status")]
        public Status GetSubject(SubjectIdentifier identifier, out Subject subject)
        {
            subject = null;
            if (identifier == null || string.IsNullOrEmpty(identifier.Value))
                return Error();
            Entry found = string.IsNullOrEmpty(identifier.Source)
                ? Data().FirstOrDefault(e => e.Subject.Id.ToString(CultureInfo.InvariantCulture) == identifier.Value)
                : Data().FirstOrDefault(e => e.Has("SubjectIdentifier." + identifier.Source, identifier.Value));
            if (found == null)
                return Error();
            subject = found.Subject;
            return Ok();
        }

        /// <summary>The subject mapped to the local code, with all its attributes.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetLocalSubject", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Status")]
        public Status GetLocalSubject(string localCode, out Subject subject)
        {
            Entry found = ByLocalCode(localCode);
            subject = found == null ? null : found.Subject;
            return found == null ? Error() : Ok();
        }

        /// <summary>Local codes of the subjects matching every mask (IC, RC, SWIFT, SIEBEL), at most maxCount.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/SearchLocalSubject", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Status")]
        public Status SearchLocalSubject([XmlArrayItem(IsNullable = false)] SearchMask[] masks, int maxCount, [XmlArrayItem(IsNullable = false)] out LocalSubjectInfo[] subjects)
        {
            subjects = null;
            if (masks == null || masks.Length == 0)
                return Error();
            IEnumerable<Entry> hits = Data().Where(e => e.LocalCode != null
                && masks.All(m => e.Has(m.Code == "SIEBEL" ? SiebelAttribute : m.Code, m.Value)));
            if (maxCount > 0)
                hits = hits.Take(maxCount);
            subjects = hits.Select(e => new LocalSubjectInfo { LocalCode = e.LocalCode }).ToArray();
            return Ok();
        }

        /// <summary>The direct predecessors of the subject mapped to the local code.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetLocalSubjectDirectPredecessor", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Status")]
        public Status GetLocalSubjectDirectPredecessor(string localCode, [XmlArrayItem(IsNullable = false)] out SubjectInfo[] predecessors)
        {
            predecessors = null;
            Entry found = ByLocalCode(localCode);
            if (found == null)
                return Error();
            predecessors = found.Predecessors.Select(id => Data().FirstOrDefault(e => e.Subject.Id == id))
                .Where(e => e != null).Select(e => e.Info()).ToArray();
            return Ok();
        }

        /// <summary>The chain of successors of the subject mapped to the local code, first level first.</summary>
        [WebMethod]
        [SoapDocumentMethod(Ns + "/GetLocalSubjectSuccessor", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Status")]
        public Status GetLocalSubjectSuccessor(string localCode, [XmlArrayItem(IsNullable = false)] out SubjectInfo[] successors)
        {
            successors = null;
            Entry found = ByLocalCode(localCode);
            if (found == null)
                return Error();
            var chain = new List<Entry>();
            var seen = new HashSet<int> { found.Subject.Id };
            var level = new List<Entry> { found };
            while (level.Count > 0)
            {
                level = Data().Where(e => !seen.Contains(e.Subject.Id) && level.Any(p => e.Predecessors.Contains(p.Subject.Id))).ToList();
                foreach (Entry e in level)
                    seen.Add(e.Subject.Id);
                chain.AddRange(level);
            }
            successors = chain.Select(e => e.Info()).ToArray();
            return Ok();
        }

        private static Status Ok() { return new Status { Code = StatusCode.OK }; }

        private static Status Error() { return new Status { Code = StatusCode.ERROR }; }

        private static Entry ByLocalCode(string localCode)
        {
            return string.IsNullOrEmpty(localCode) ? null : Data().FirstOrDefault(e => e.LocalCode == localCode);
        }

        private static readonly object s_lock = new object();
        private static List<Entry> s_data;

        /// <summary>The subjects of the data file, read once.</summary>
        private static List<Entry> Data()
        {
            lock (s_lock)
            {
                if (s_data == null)
                {
                    string path = WebConfigurationManager.AppSettings["SubjectDirectory.DataFile"] ?? "~/App_Data/Subjects.xml";
                    if (path.StartsWith("~", StringComparison.Ordinal))
                        path = HostingEnvironment.MapPath(path);
                    s_data = XDocument.Load(path).Root.Elements("Subject").Select(Entry.Read).ToList();
                }
                return s_data;
            }
        }

        /// <summary>One subject of the data file.</summary>
        private sealed class Entry
        {
            public Subject Subject;
            public string LocalCode;
            public DateTime StatusDate;
            public List<int> Predecessors;

            public static Entry Read(XElement x)
            {
                return new Entry
                {
                    LocalCode = (string)x.Attribute("LocalCode"),
                    StatusDate = Date((string)x.Attribute("StatusDate")),
                    Predecessors = x.Elements("Predecessor").Select(p => (int)p.Attribute("Id")).ToList(),
                    Subject = new Subject
                    {
                        Id = (int)x.Attribute("Id"),
                        Name = (string)x.Attribute("Name"),
                        Status = (string)x.Attribute("Status"),
                        Attribute = x.Elements("Attribute").Select(a => new SubjectAttribute
                        {
                            Code = (string)a.Attribute("Code"),
                            Value = (string)a.Attribute("Value"),
                            ValidFrom = Date((string)a.Attribute("ValidFrom")),
                            ValidTo = a.Attribute("ValidTo") == null ? DateTime.MinValue : Date((string)a.Attribute("ValidTo")),
                            ValidToSpecified = a.Attribute("ValidTo") != null,
                        }).ToArray(),
                    },
                };
            }

            /// <summary>Whether an attribute with this code and value is valid today.</summary>
            public bool Has(string code, string value)
            {
                return Current(code).Any(a => a.Value == value);
            }

            public SubjectInfo Info()
            {
                SubjectAttribute siebel = Current(SiebelAttribute).FirstOrDefault();
                return new SubjectInfo
                {
                    Id = Subject.Id,
                    MasterSubject = new MasterSubject
                    {
                        Code = siebel == null ? null : siebel.Value,
                        Name = Subject.Name,
                        Status = Subject.Status,
                        StatusDate = StatusDate,
                    },
                };
            }

            private IEnumerable<SubjectAttribute> Current(string code)
            {
                DateTime now = DateTime.Now;
                return Subject.Attribute.Where(a => a.Code == code && a.ValidFrom <= now && (!a.ValidToSpecified || a.ValidTo > now));
            }

            private static DateTime Date(string s)
            {
                return s == null ? DateTime.MinValue : DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }
    }
}
