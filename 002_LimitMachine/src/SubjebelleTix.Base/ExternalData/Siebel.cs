/*
 * Two CRM (Siebel) request messages, each wrapping one nested record: a party-to-group
 * relationship upload and a GCC group upload. XmlSerializer takes element names from these field
 * names, so renaming a field changes the message.
 */
using System.Xml.Serialization;

namespace SubjebelleTix.Base.ExternalData.Siebel
{
    /// <summary>
    /// Zpráva do CRM (Siebel): vazba subjektu na skupinu.
    /// </summary>
    public class uploadPartyRelationRequest
    {
        public uploadPartyRelationRequestPartyRelationship PartyRelationship;
    }

    public class uploadPartyRelationRequestPartyRelationship
    {
        public string PartyID;
        public string RelatedPartyId;
        public string RelationshipType;
        public string RBPGMembReason;
        public bool DeleteFlag;

        /// <summary>
        /// XmlSerializer writes DeleteFlag only when this is true, and XmlIgnore keeps this switch
        /// itself out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool DeleteFlagSpecified;
    }

    /// <summary>
    /// Zpráva do CRM (Siebel): skupina GCC.
    /// </summary>
    public class partyGroupUploadOnlineRequest
    {
        public partyGroupUploadOnlineRequestRBGCCGroup RBGCCGroup;
    }

    public class partyGroupUploadOnlineRequestRBGCCGroup
    {
        public string RBGroupISORId;
        public string RBGroupName;
        public string RBGroupType;
        public string RBGamsFinger;
        public string RBCountryOfRisk;
        public string RBComment;
        /// <summary>
        /// This flag has no Specified companion, so it is written in every message, false included.
        /// </summary>
        public bool DeleteFlag;
    }
}
