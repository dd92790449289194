/*
 * Each public method mirrors one change to a group or its membership in two steps. First it asks
 * Task to raise a work task; UpdateGroupMember does this only when createTask is true. Then, only
 * for groups whose TypMnoziny.Kod is "ESSK", it builds a request object, serializes it to XML and
 * enqueues it on the TIF queue. The system, app and version values come from app settings:
 * membership methods use the PartyRelationUploadOnline keys and send one message per subject,
 * while group methods use the PartyGroupUploadOnline keys and send one message per group. Every
 * message is keyed "GCCID=" plus the group's ObjektId and carries an operation name and the
 * current user's name.
 */
using Framework.Common;
using SubjebelleTix.Base.ExternalData.Siebel;
using TIFQueueProcessor;
using LimitMachineBLL = calvoLia.LimitMachine.LimitMachineBLL;

// ReSharper disable CheckNamespace
namespace SubjebelleTix.Base.ExternalInterface
{
    /// <summary>
    /// Force external CRM to create new group.
    /// </summary>
    public class Crm
    {
        /// <summary>
        /// Empty static constructor; the class holds no state, and every method reads its settings
        /// afresh on each call.
        /// </summary>
        static Crm()
        {
        }

        /// <summary>
        /// Sends one membership message per subject that is already present in the group, so call
        /// it after the new members are stored. A subject with no matching element in the group's
        /// member list sends nothing. The task step also receives the whole collection.
        /// </summary>
        public static void CreateGroupMember(LimitMachineBLL.MnozinovySubjekt group, System.Collections.ICollection subjects)
        {
            Task.CreateTask_ModifyGroup_AddSubject(group, subjects);

            // The task step above runs for any group type, subject to Task's own checks; only the
            // queue messages are limited to "ESSK" groups.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.System"];
            // A missing key yields null here and is passed to the queue as is.
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.Version"];

            // Prepare the message
            var request = new uploadPartyRelationRequest();
            request.PartyRelationship = new uploadPartyRelationRequestPartyRelationship();
            // One request object is reused for every subject, so the group-side fields are set
            // once and the per-member fields are overwritten on each match.
            request.PartyRelationship.RelatedPartyId = group.Kod;                       // Group code
            request.PartyRelationship.RelationshipType = "GCC_MEMBER";                  // Type manually set - primary or member
            foreach (LimitMachineBLL.ZakladniSubjekt sub in subjects)                   // go through list of added subjects
            {
                // The member list is fetched again for each subject. With 3 subjects and a group
                // of 50 elements this means three list fetches and up to 150 comparisons.
                foreach (LimitMachineBLL.MnozinovySubjektPrvek sub_prv in group.VratitSeznamPrvku(true, null, null, null))  // Go through all group members to find which one was added
                {
                    if (sub.ObjektId == sub_prv.SubjektId)
                    {
                        // PartyID comes from the matched group element's subject, not from the
                        // passed-in subject object.
                        request.PartyRelationship.PartyID = sub_prv.Subjekt.InfoKlientId.ToString();        // get its InfoKlientId and use it as PartyID
                        // A DuvodVazbyId of 0 means no reason and sends null. This explicit null
                        // also clears a code left by the previous subject on the shared request,
                        // so if subject A has reason 7 and subject B has 0, B's message carries
                        // null.
                        request.PartyRelationship.RBPGMembReason = (sub_prv.DuvodVazbyId != 0) ? LimitMachineBLL.DuvodVazbyMS.VratitDuvodVazbyMS(sub_prv.DuvodVazbyId).Kod : null;

                        // send message
                        TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "CreateGroupMember", sub.ObjektId, TIFEntityType.GroupMemberShip, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
                        // Stops at the first matching element, so each passed subject yields at
                        // most one message even if several elements share its id.
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Same matching and message as CreateGroupMember, tagged "UpdateGroupMember". The task is
        /// raised only when createTask is true; by default nothing is added to the task list.
        /// </summary>
        public static void UpdateGroupMember(LimitMachineBLL.MnozinovySubjekt group, System.Collections.ICollection subjects, bool createTask = false)
        {
            // When requested, the task reuses the "subjects added" task text.
            if (createTask) Task.CreateTask_ModifyGroup_AddSubject(group, subjects);

            // Non-"ESSK" groups stop here, after the optional task.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.System"];
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.Version"];

            // Prepare the message
            var request = new uploadPartyRelationRequest();
            request.PartyRelationship = new uploadPartyRelationRequestPartyRelationship();
            // The group code is the related party; each member's InfoKlientId becomes PartyID
            // inside the loop below.
            request.PartyRelationship.RelatedPartyId = group.Kod;                       // Group code
            request.PartyRelationship.RelationshipType = "GCC_MEMBER";                  // Type manually set - primary or member

            foreach (LimitMachineBLL.ZakladniSubjekt sub in subjects)                   // go through list of added subjects
            {
                foreach (LimitMachineBLL.MnozinovySubjektPrvek sub_prv in group.VratitSeznamPrvku(true, null, null, null))  // Go through all group members to find which one was added
                {
                    // A subject is matched by its ObjektId against the element's SubjektId.
                    if (sub.ObjektId == sub_prv.SubjektId)
                    {
                        request.PartyRelationship.PartyID = sub_prv.Subjekt.InfoKlientId.ToString();        // get its InfoKlientId and use it as PartyID
                        // Reset to null when no reason exists, so a previous subject's code never
                        // carries over on the shared request.
                        request.PartyRelationship.RBPGMembReason = (sub_prv.DuvodVazbyId != 0) ? LimitMachineBLL.DuvodVazbyMS.VratitDuvodVazbyMS(sub_prv.DuvodVazbyId).Kod : null;

                        // send message
                        TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "UpdateGroupMember", sub.ObjektId, TIFEntityType.GroupMemberShip, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Raises the removal task, then, for "ESSK" groups, sends one delete-flagged membership
        /// message per passed subject.
        /// </summary>
        public static void DeleteGroupMember(LimitMachineBLL.MnozinovySubjekt group, System.Collections.ICollection subjects)
        {
            Task.CreateTask_ModifyGroup_RemoveSubject(group, subjects);

            // Non-"ESSK" groups get only the task.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.System"];
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyRelationUploadOnline.Version"];

            // Prepare the message
            var request = new uploadPartyRelationRequest();
            request.PartyRelationship = new uploadPartyRelationRequestPartyRelationship();
            request.PartyRelationship.RelatedPartyId = group.Kod;                                      // Group code
            request.PartyRelationship.RelationshipType = "GCC_MEMBER";                                 // Type manually set - primary or member
            // Set once before the loop, so every message in this call is a deletion.
            request.PartyRelationship.DeleteFlag = true;                                              // Flag for deletion
            request.PartyRelationship.DeleteFlagSpecified = true;                                     // This must be set to true to specify the delete flag

            // An empty collection sends nothing; duplicate subjects send duplicate messages.
            foreach (LimitMachineBLL.ZakladniSubjekt sub in subjects)                                 // go through list of removed subjects, they are already removed so we don't need to find them in the group
            {
                // PartyID is read from the passed subject itself, unlike create and update, which
                // read it from the group element.
                request.PartyRelationship.PartyID = sub.InfoKlientId.ToString();

                // send message
                TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "DeleteGroupMember", sub.ObjektId, TIFEntityType.GroupMemberShip, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
            }
        }

        /// <summary>
        /// Raises the creation task, then, for "ESSK" groups, enqueues one group message under the
        /// "CreateGroup" operation.
        /// </summary>
        public static void CreateGroup(LimitMachineBLL.MnozinovySubjekt group)
        {
            Task.CreateTask_CreateGroup(group);

            // Every other group type returns after the task step.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.System"];
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.Version"];

            // Create the message
            var request = new partyGroupUploadOnlineRequest();
            request.RBGCCGroup = new partyGroupUploadOnlineRequestRBGCCGroup();
            // The group's Kod is sent as its identifier, and the queue key uses ObjektId.
            request.RBGCCGroup.RBGroupISORId = group.Kod;
            request.RBGCCGroup.RBGroupName = group.Nazev;
            // Always the literal "GCC", whatever the group's own type.
            request.RBGCCGroup.RBGroupType = "GCC";
            // A group without a GamsFinger sends an empty string rather than omitting the field.
            request.RBGCCGroup.RBGamsFinger = group.GamsFinger == null ? string.Empty : group.GamsFinger.Nazev;
            // CountryOfRisk is dereferenced with no null check, so it must be set before this
            // call.
            request.RBGCCGroup.RBCountryOfRisk = group.CountryOfRisk.Kod;
            // Poznamka goes through the Truncate(250) helper before it is sent.
            request.RBGCCGroup.RBComment = group.Poznamka.Truncate(250);

            // send message
            TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "CreateGroup", group.ObjektId, TIFEntityType.GCCGroup, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
        }

        /// <summary>
        /// Same payload as CreateGroup, preceded by the attribute-change task and tagged
        /// "UpdateGroup".
        /// </summary>
        public static void UpdateGroup(LimitMachineBLL.MnozinovySubjekt group)
        {
            Task.CreateTask_ModifyGroup_ChangeAttributes(group);

            // Non-"ESSK" groups get only the task.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.System"];
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.Version"];

            // Create the message
            var request = new partyGroupUploadOnlineRequest();
            request.RBGCCGroup = new partyGroupUploadOnlineRequestRBGCCGroup();
            request.RBGCCGroup.RBGroupISORId = group.Kod;
            request.RBGCCGroup.RBGroupName = group.Nazev;
            request.RBGCCGroup.RBGroupType = "GCC";
            request.RBGCCGroup.RBGamsFinger = group.GamsFinger == null ? string.Empty : group.GamsFinger.Nazev;
            request.RBGCCGroup.RBCountryOfRisk = group.CountryOfRisk.Kod;
            request.RBGCCGroup.RBComment = group.Poznamka.Truncate(250);

            // send message
            TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "UpdateGroup", group.ObjektId, TIFEntityType.GCCGroup, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
        }

        /// <summary>
        /// Same payload as CreateGroup plus DeleteFlag, preceded by the removal task and tagged
        /// "DeleteGroup". The group still has to provide Nazev, CountryOfRisk and Poznamka.
        /// </summary>
        public static void DeleteGroup(LimitMachineBLL.MnozinovySubjekt group)
        {
            Task.CreateTask_RemoveGroup(group);

            // Non-"ESSK" groups get only the removal task.
            if (group.TypMnoziny.Kod != "ESSK") return;

            // get TIF Queue settings to send
            string system = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.System"];
            string app = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.App"];
            string version = System.Configuration.ConfigurationManager.AppSettings["SubjebelleTix.TIF.Invocation.PartyGroupUploadOnline.Version"];

            // Create the message
            var request = new partyGroupUploadOnlineRequest();
            request.RBGCCGroup = new partyGroupUploadOnlineRequestRBGCCGroup();
            request.RBGCCGroup.RBGroupISORId = group.Kod;
            request.RBGCCGroup.RBGroupName = group.Nazev;
            request.RBGCCGroup.RBGroupType = "GCC";
            request.RBGCCGroup.RBGamsFinger = group.GamsFinger == null ? string.Empty : group.GamsFinger.Nazev;
            request.RBGCCGroup.RBCountryOfRisk = group.CountryOfRisk.Kod;
            request.RBGCCGroup.RBComment = group.Poznamka.Truncate(250);
            // The only field that distinguishes this payload from create and update.
            request.RBGCCGroup.DeleteFlag = true;

            // send message
            TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage("GCCID=" + group.ObjektId.ToString(), system, app, version, "DeleteGroup", group.ObjektId, TIFEntityType.GCCGroup, Utils.SerializeToXmlDocument(request), cz.belletix.isor.Frame.UserIdentity.Current.Name);
        }
    }
}
