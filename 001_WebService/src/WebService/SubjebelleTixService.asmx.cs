/*
 * Exposes an ASMX web service, secured by a WSE policy, that answers lookups of groups and subject
 * relationships from a business layer. It searches groups by name, fetches one group by id, finds
 * the groups a subject belongs to, and lists a subject's relationships. Each web method follows
 * the same pattern: log the call, reset the out parameter to null, start with an OK status, and
 * turn any exception into a SystemError status that carries the exception text. ConvertG2G is the
 * shared mapper from a business-layer group to the Group model, and two static tables turn numeric
 * type ids into code strings. WriteLog appends to a configured file under a shared lock.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Specialized;
using System.Data.OracleClient;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;
using SubjebelleTix.Base;
using SubjebelleTix.Base.Model;


namespace SubjebelleTix.WebService
{
    /// <summary>
    /// Hands each username token to the base UsernameTokenManager unchanged, so authentication
    /// gives whatever result the base class gives.
    /// </summary>
    public class CustomUsernameTokenManager : UsernameTokenManager
    {
        protected override string AuthenticateToken(UsernameToken token)
        {
            return base.AuthenticateToken(token);
        }
    }



    /// <summary>
    /// PolicyAttribute applies the WSE policy named "SubjebelleTixWebServicePolicy" to every web
    /// method of this class. The policy, and the token manager it configures, decide which requests
    /// get through.
    /// </summary>
    [WebService(Namespace = "http://schema.bank.example/SubjebelleTixDirectory")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [PolicyAttribute("SubjebelleTixWebServicePolicy")]
    public class SubjebelleTixService : System.Web.Services.WebService
    {
        [WebMethod]
        [return: XmlElement(ElementName = "Status")]
        public Framework.WebService.Status SearchGroup(
            [XmlElement(ElementName = "Mask")]
            Framework.WebService.SearchMask[] mask,
            [XmlElement(ElementName = "MaxCount")]
            int maxCount,
            [XmlElement(ElementName = "Groups")]
            out SubjebelleTix.Base.Model.Group[] groupList
            )
        {
            // Logging happens before any validation, so rejected calls are logged too. When mask
            // is null, the ?. chain yields null and the log shows an empty count.
            WriteLog("SearchGroup\t" + mask?.Length.ToString() + "\t" + maxCount.ToString());

            // Callers see null rather than an empty array both on error and when nothing matched.
            groupList = null;
            Framework.WebService.Status status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.OK);
            try
            {
                // Exactly one mask entry is accepted. A null mask throws a NullReferenceException
                // here, which the catch returns as a SystemError.
                if (mask.Length != 1)
                    throw new NotSupportedException("mask.Length != 1");

                string searchCondition = null;
                string orderField = null;

                foreach (Framework.WebService.SearchMask sm in mask)
                {
                    switch (sm.Code)
                    {
                        case "Name":
                            // "Name" is the only supported code. It builds a condition on the
                            // NAZEV column from the mask value, and results are ordered by that
                            // column.
                            searchCondition = calvoLia.LimitMachine.LimitMachineBLL.Utils.BuildCondition("NAZEV", sm.Value, false, true);
                            orderField = "NAZEV";
                            break;

                        default:
                            throw new NotSupportedException("searchMask.Code");
                    }
                }

                // If no condition was built, no query runs and groupList stays null.
                if (!String.IsNullOrEmpty(searchCondition))
                {
                    ArrayList al = calvoLia.LimitMachine.LimitMachineBLL.Essk.VratitSeznam(true, searchCondition, orderField, null);

                    if (al != null && al.Count > 0)
                    {
                        // The ordered list is cut to its first maxCount items. For example, with 7
                        // matches and maxCount 5, RemoveRange(5, 2) keeps items 0–4. A maxCount of
                        // 0 leaves a zero-length array. A negative maxCount makes RemoveRange
                        // throw, which comes back as a SystemError.
                        if (al.Count > maxCount)
                        {
                            //List is too large
                            al.RemoveRange(maxCount, al.Count - maxCount);
                        }

                        groupList = new SubjebelleTix.Base.Model.Group[al.Count];
                        int index = 0;

                        // Each business-layer group is mapped by ConvertG2G, which also loads the
                        // group's member list.
                        foreach (calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt mnozina in al)
                            groupList[index++] = ConvertG2G(mnozina);
                    }
                }
            }
            catch (Exception exception)
            {
                status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.SystemError);
                status.AddMessage(Framework.Message.MessageSeverity.TechnicalError, "EXCEPTION", exception.ToString());
            }
            return status;
        }


        [WebMethod]
        [return: XmlElement(ElementName = "Status")]
        public Framework.WebService.Status GetGroup(
            [XmlElement(ElementName = "GroupIdentifier")]
            GroupIdentifier groupIdentifier,
            [XmlElement(ElementName = "Group")]
            out SubjebelleTix.Base.Model.Group group
            )
        {
            // The ?. operators keep logging from throwing when groupIdentifier is null. The null
            // check inside the try below then produces the SystemError instead.
            WriteLog("GetGroup\t" + (String.IsNullOrEmpty(groupIdentifier?.Source) ? "(null)" : groupIdentifier.Source.ToString())
                + "\t" + groupIdentifier?.Value.ToString());

            group = null;
            Framework.WebService.Status status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.OK);
            try
            {
                // Only an empty Source is accepted. The value is read as a business-layer group id
                // through Convert.ToInt32, so a value that cannot be converted fails with a
                // SystemError.
                if (String.IsNullOrEmpty(groupIdentifier.Source))
                {
                    group = ConvertG2G(new calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt(Convert.ToInt32(groupIdentifier.Value), null));
                }
                else
                {
                    throw new NotSupportedException("groupIdentifier.Source is not empty");
                }
            }
            catch (Exception exception)
            {
                status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.SystemError);
                status.AddMessage(Framework.Message.MessageSeverity.TechnicalError, "EXCEPTION", exception.ToString());
            }
            return status;
        }

        /// <summary>
        /// Maps a business-layer group onto the Group model, including its member rows. A null
        /// input returns null. Every non-null group gets a non-null GroupMember array, which is
        /// zero-length when the group has no members.
        /// </summary>
        private Group ConvertG2G(calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt oMnozina)
        {
            Group g = null;

            if (oMnozina != null)
            {
                g = new Group();
                g.Id = oMnozina.ObjektId;
                g.Code = oMnozina.Kod;
                g.TigerCode = oMnozina.CoconutKod;
                g.Name = oMnozina.Nazev;
                // The NameValueCollection indexer returns null for an unknown key, so any type id
                // other than those in TypMnozinyTranslate becomes "UNKNOWN". For example, id 2
                // maps to "GCC".
                g.GroupType = TypMnozinyTranslate[oMnozina.TypMnozinyId.ToString()] ?? "UNKNOWN";
                g.ManagerName = oMnozina.ManagerName;
                g.Quoted = oMnozina.Kotovany;
                g.ApprovedRating = oMnozina.ApprovedRating;
                g.RatingApprovalDate = oMnozina.RatingApprovalDate;
                g.RatingModel = oMnozina.RatingModel;
                g.PrimaryCareLPAM = oMnozina.PrimaryCareLPAM;
                g.PrimaryCareAnalyst = oMnozina.PrimaryCareRA;
                g.PrimaryCareRisc = oMnozina.PrimaryCareRM;

                // Loads the member rows of this group. One business-layer call is made per
                // converted group.
                ArrayList al = oMnozina.VratitSeznamPrvku(true, null, null, null);

                if (al != null && al.Count > 0)
                {
                    g.GroupMember = new SubjebelleTix.Base.Model.GroupMember[al.Count];
                    int index = 0;

                    foreach (calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjektPrvek p in al)
                    {
                        GroupMember gm = new GroupMember();
                        // Each member points back to its group by g.Id and names its subject by
                        // the business-layer subject id under source "ESSK".
                        gm.GroupIdentifier = new SubjebelleTix.Base.Model.GroupIdentifier(g.Id);
                        gm.SubjectIdentifier = new SubjebelleTix.Base.Model.SubjectIdentifier("ESSK", p.SubjektId.ToString());
                        gm.SubjectPortion = p.SilaVazby;
                        // A reason id of 0 means no reason: code and name are both empty.
                        // Otherwise the reason is looked up once for its code and again for its
                        // name.
                        gm.VazbaDuvodCode = (p.DuvodVazbyId == 0 ? "" : calvoLia.LimitMachine.LimitMachineBLL.DuvodVazbyMS.VratitDuvodVazbyMS(p.DuvodVazbyId).Kod);
                        gm.MembershipReason = (p.DuvodVazbyId == 0 ? "" : calvoLia.LimitMachine.LimitMachineBLL.DuvodVazbyMS.VratitDuvodVazbyMS(p.DuvodVazbyId).Nazev);

                        g.GroupMember[index++] = gm;
                    }
                }
                else
                {
                    // Keeps GroupMember non-null so that members with no entries still serialize
                    // as an empty list.
                    g.GroupMember = new SubjebelleTix.Base.Model.GroupMember[0];
                }
            }

            return g;
        }




        [WebMethod]
        [return: XmlElement(ElementName = "Status")]
        public Framework.WebService.Status GetGroupBySubject(
            [XmlElement(ElementName = "SubjectIdentifier")]
            SubjectIdentifier subjectIdentifier,
            [XmlElement(ElementName = "GroupType")]
            string[] groupTypeCodeList,
            [XmlElement(ElementName = "Group")]
            out SubjebelleTix.Base.Model.Group[] groupList
            )
        {
            // Same null-tolerant logging as GetGroup. A null subjectIdentifier fails on the next
            // access inside the try.
            WriteLog("GetGroupBySubject\t" + (String.IsNullOrEmpty(subjectIdentifier?.Source) ? "(null)" : subjectIdentifier.Source.ToString())
                + "\t" + subjectIdentifier?.Value.ToString());

            groupList = null;
            Framework.WebService.Status status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.OK);
            try
            {
                // Resolves the caller's identifier through the subject directory service to get
                // the subject's full set of identifiers. Any status other than OK aborts the call
                // as a SystemError.
                SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService sds = calvoLia.LimitMachine.WebService.Utils.CreateSubjectDirectorytService();
                SubjebelleTix.Base.SubjectDirectoryService.SubjectIdentifier si = new SubjebelleTix.Base.SubjectDirectoryService.SubjectIdentifier();
                si.Source = subjectIdentifier.Source;
                si.Value = subjectIdentifier.Value;
                SubjebelleTix.Base.SubjectDirectoryService.Subject subject;
                SubjebelleTix.Base.SubjectDirectoryService.Status wsStatus = sds.GetSubject(si, out subject);
                if (wsStatus.Code != SubjebelleTix.Base.SubjectDirectoryService.StatusCode.OK)
                {
                    throw new NotImplementedException("wsStatus.Code != Base.SubjectDirectoryService.StatusCode.OK");
                }

                if (subject != null && subject.Attribute != null)
                {
                    ArrayList al = new ArrayList();
                    foreach (SubjebelleTix.Base.SubjectDirectoryService.SubjectAttribute a in subject.Attribute)
                    {
                        // Only attributes with code "SubjectIdentifier.SIEBEL" are used. Each one
                        // is looked up in the business layer as an Infoklient identifier, and a
                        // value with no match is skipped.
                        if (a.Code != "SubjectIdentifier.SIEBEL")
                            continue;

                        calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt s = calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt.VratitSubjekt(calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt.IdentCodeType.Infoklient, a.Value, null);
                        if (s != null)
                        {
                            // A null or empty type list asks for memberships of every type.
                            // Otherwise each listed code is mapped to a business-layer set type:
                            // "GCC" to "ESSK" and "SUBGCC" to "SUBGROUP". Any other code throws,
                            // which fails the whole call.
                            if (groupTypeCodeList != null && groupTypeCodeList.Length > 0)
                            {
                                foreach (string subjebelleTixType in groupTypeCodeList)
                                {
                                    string typMnoziny = string.Empty;
                                    switch (subjebelleTixType)
                                    {
                                        case "GCC":
                                            typMnoziny = "ESSK";
                                            break;
                                        case "SUBGCC":
                                            typMnoziny = "SUBGROUP";
                                            break;
                                        default:
                                            throw new NotSupportedException("groupTypeCode == \"" + subjebelleTixType + "\"");
                                    }

                                    // Results from every identifier and every type are collected
                                    // into one list with no de-duplication. A subject reached
                                    // through two identifiers, or a type listed twice, yields
                                    // repeated groups.
                                    al.AddRange(calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt.VratitPodilySubjektu(s, calvoLia.LimitMachine.LimitMachineBLL.TypMnoziny.VratitTypMnoziny(typMnoziny), null));
                                }
                            }
                            else
                                al.AddRange(calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt.VratitPodilySubjektu(s, null));
                        }
                    }

                    // When nothing was found, groupList stays null rather than an empty array.
                    if (al != null && al.Count > 0)
                    {
                        groupList = new SubjebelleTix.Base.Model.Group[al.Count];
                        int index = 0;

                        // The collected items are membership rows, not groups. Each row's
                        // MnozinaId is loaded as a full group and converted, members included.
                        foreach (calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjektPrvek m in al)
                            groupList[index++] = ConvertG2G(new calvoLia.LimitMachine.LimitMachineBLL.MnozinovySubjekt(m.MnozinaId, null));
                    }
                }
            }
            catch (Exception exception)
            {
                status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.SystemError);
                status.AddMessage(Framework.Message.MessageSeverity.TechnicalError, "EXCEPTION", exception.ToString());
            }
            return status;
        }



        [WebMethod]
        [return: XmlElement(ElementName = "Status")]
        public Framework.WebService.Status GetSubjectRelationship(
            [XmlElement(ElementName = "SubjectIdentifier")]
            SubjectIdentifier subjectIdentifier,
            [XmlElement(ElementName = "RelationshipDirection")]
            string relationshipDirectionCode,
            [XmlElement(ElementName = "RelationshipType")]
            string[] relationshipTypeCodeList,
            [XmlElement(ElementName = "SubjectRelationship")]
            out SubjebelleTix.Base.Model.SubjectRelationship[] subjectRelationshipList
            )
        {
            // Same logging pattern as the other lookups. It runs before the subject is resolved.
            WriteLog("GetSubjectRelationship\t" + (String.IsNullOrEmpty(subjectIdentifier?.Source) ? "(null)" : subjectIdentifier.Source.ToString())
                + "\t" + subjectIdentifier?.Value.ToString());

            subjectRelationshipList = null;
            Framework.WebService.Status status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.OK);
            try
            {
                // Subject resolution matches GetGroupBySubject: the directory service is called, a
                // non-OK status is fatal, and only SIEBEL identifiers found in the business layer
                // are used.
                SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService sds = calvoLia.LimitMachine.WebService.Utils.CreateSubjectDirectorytService();
                SubjebelleTix.Base.SubjectDirectoryService.SubjectIdentifier si = new SubjebelleTix.Base.SubjectDirectoryService.SubjectIdentifier();
                si.Source = subjectIdentifier.Source;
                si.Value = subjectIdentifier.Value;
                SubjebelleTix.Base.SubjectDirectoryService.Subject subject;
                SubjebelleTix.Base.SubjectDirectoryService.Status wsStatus = sds.GetSubject(si, out subject);
                if (wsStatus.Code != SubjebelleTix.Base.SubjectDirectoryService.StatusCode.OK)
                {
                    throw new NotImplementedException("wsStatus.Code != Base.SubjectDirectoryService.StatusCode.OK");
                }

                if (subject != null && subject.Attribute != null)
                {
                    ArrayList al = new ArrayList();
                    foreach (SubjebelleTix.Base.SubjectDirectoryService.SubjectAttribute a in subject.Attribute)
                    {
                        if (a.Code != "SubjectIdentifier.SIEBEL")
                            continue;

                        calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt s = calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt.VratitSubjekt(calvoLia.LimitMachine.LimitMachineBLL.ZakladniSubjekt.IdentCodeType.Infoklient, a.Value, null);
                        if (s != null)
                        {
                            // "SUPERORDINATE" returns the links to the subject's owners, and
                            // "SUBORDINATE" returns the links to its participations. Any other
                            // value, including null, returns both, owners first.
                            switch (relationshipDirectionCode)
                            {
                                case "SUPERORDINATE":
                                    al.AddRange(s.VratitSeznamVazebSVlastniky(null));
                                    break;
                                case "SUBORDINATE":
                                    al.AddRange(s.VratitSeznamVazebSUcastmi(null));
                                    break;
                                default:
                                    al.AddRange(s.VratitSeznamVazebSVlastniky(null));
                                    al.AddRange(s.VratitSeznamVazebSUcastmi(null));
                                    break;
                            }
                        }
                    }

                    if (al != null && al.Count > 0)
                    {
                        subjectRelationshipList = new SubjebelleTix.Base.Model.SubjectRelationship[al.Count];
                        int index = 0;

                        // Every item in the combined list gets one array slot. A null item leaves
                        // a null entry at its slot, so the positions still match the combined
                        // list.
                        foreach (calvoLia.LimitMachine.LimitMachineBLL.VazbaSubjektSubjekt v in al)
                        {
                            SubjebelleTix.Base.Model.SubjectRelationship sr = null;

                            if (v != null)
                            {
                                sr = new SubjebelleTix.Base.Model.SubjectRelationship();
                                // Both ends of a relationship are reported by business-layer
                                // subject id under source "ESSK", whichever identifier the caller
                                // sent.
                                sr.SuperordinateSubjectIdentifier = new SubjebelleTix.Base.Model.SubjectIdentifier("ESSK", v.NadrazenySubjektId.ToString());
                                sr.SubordinateSubjectIdentifier = new SubjebelleTix.Base.Model.SubjectIdentifier("ESSK", v.PodrazenySubjektId.ToString());
                                // The type id is looked up as a decimal string, for example 2
                                // becomes "OWNER". Ids missing from TypVazbyTranslate become
                                // "UNKNOWN".
                                sr.RelationshipType = TypVazbyTranslate[v.TypVazbyId.ToString()] ?? "UNKNOWN";
                                sr.Portion = v.Podil;
                            }

                            subjectRelationshipList[index++] = sr;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                status = new Framework.WebService.Status(Framework.WebService.Status.StatusCode.SystemError);
                status.AddMessage(Framework.Message.MessageSeverity.TechnicalError, "EXCEPTION", exception.ToString());
            }
            return status;
        }

        /// <summary>
        /// Maps relationship type ids, as strings, to the codes returned to callers. Each key
        /// appears once, so lookups return a single value rather than a comma-joined list.
        /// </summary>
        static NameValueCollection TypVazbyTranslate = new NameValueCollection() { { "2", "OWNER" }, { "3", "PERSONAL" }, { "4", "BUSINESS" }, { "5", "EXECUTIVE" }, { "6", "VENTURER" }, { "7", "BOARDMEMBER" }, { "8", "BOARDHEAD" }, { "9", "SUPERVISORYMEMBER" }, { "10", "CONTROL" }, { "11", "STATUTORY" }, { "12", "PROCURATION" }, { "13", "GUARANTEE" }, { "14", "CODEBTOR" } };
        /// <summary>
        /// Maps set type ids to the group type codes used by ConvertG2G. These are the same codes
        /// that GetGroupBySubject accepts as input.
        /// </summary>
        static NameValueCollection TypMnozinyTranslate = new NameValueCollection() { { "1", "SUBGCC" }, { "2", "GCC" } };


        /// <summary>
        /// Static, so one lock is shared by every service instance and request in the process.
        /// </summary>
        static readonly object LogLock = new object();

        /// <summary>
        /// Appends one line made of a local timestamp in sortable "s" format, a tab, and the
        /// message. A missing or empty LogFile setting turns logging off.
        /// </summary>
        private void WriteLog(string message)
        {
            string logFileName = ConfigurationManager.AppSettings["LogFile"];

            if (!String.IsNullOrEmpty(logFileName))
            {
                // Holding the lock for the whole open, write and close keeps concurrent requests
                // from interleaving lines or failing to open the same file. The true argument
                // makes the writer append rather than overwrite.
                lock (LogLock)
                using (StreamWriter sw = new StreamWriter(logFileName, true, System.Text.Encoding.Default))
                {
                    sw.WriteLine(DateTime.Now.ToString("s") + "\t" + message);
                    sw.Close();
                }
            }
        }
    }
}
