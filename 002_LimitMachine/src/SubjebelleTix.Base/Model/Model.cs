using System;

namespace SubjebelleTix.Base.Model
{
    /// <summary>
    /// Skupina (množinový subjekt) tak, jak ji vrací webová služba.
    /// </summary>
    public class Group
    {
        public int Id;
        public string Code;
        public string TigerCode;
        public string Name;
        public string GroupType;
        public string ManagerName;
        public bool Quoted;
        public string ApprovedRating;
        /// <summary>
        /// Nullable, so a group can have no rating approval date.
        /// </summary>
        public DateTime? RatingApprovalDate;
        public string RatingModel;
        public int PrimaryCareLPAM;
        public int PrimaryCareAnalyst;
        public int PrimaryCareRisc;
        /// <summary>
        /// This field has no initializer, so it is null until filled in. Check for null before
        /// iterating.
        /// </summary>
        public GroupMember[] GroupMember;
    }

    /// <summary>
    /// Člen skupiny s podílem a důvodem členství.
    /// </summary>
    public class GroupMember
    {
        public GroupIdentifier GroupIdentifier;
        public SubjectIdentifier SubjectIdentifier;
        public double SubjectPortion;
        public string VazbaDuvodCode;
        public string MembershipReason;
    }

    /// <summary>
    /// Identifikace skupiny: zdroj (prázdný = LimitMachine) a hodnota.
    /// </summary>
    public class GroupIdentifier
    {
        public string Source;
        public string Value;

        public GroupIdentifier()
        {
        }

        public GroupIdentifier(int id)
        {
            // Only Value is set here. Source stays null, so the identifier carries no source
            // unless the caller assigns one.
            Value = id.ToString();
        }
    }

    /// <summary>
    /// Identifikace subjektu: zdroj a hodnota.
    /// </summary>
    public class SubjectIdentifier
    {
        public string Source;
        public string Value;

        public SubjectIdentifier()
        {
        }

        /// <summary>
        /// Both arguments are stored as given, with no null or empty check.
        /// </summary>
        public SubjectIdentifier(string source, string value)
        {
            Source = source;
            Value = value;
        }
    }

    /// <summary>
    /// Vazba mezi nadřízeným a podřízeným subjektem.
    /// </summary>
    public class SubjectRelationship
    {
        public SubjectIdentifier SuperordinateSubjectIdentifier;
        public SubjectIdentifier SubordinateSubjectIdentifier;
        public string RelationshipType;
        public double Portion;
    }
}
