/*
 * Creates work-task records through RM.TaskDb.CreateTask when groups, their membership or
 * subject-to-subject relations change. Crm calls these methods before it enqueues its own
 * messages. Each group method first passes the Allow gate, which checks the ESSK_CreateTask
 * setting, a non-null group and a Kod not starting with "EB". It then formats Czech message text
 * from the group's type name, code, Coconut code, GAMS/FINGER name and name, and usually builds a
 * link from MainFrame.PgUrl plus AppUrlParameters carrying tab "ESSK" and LOCALID. Deadline and
 * notice, warning and report days come from app settings on every call. Relation tasks use their
 * own gate and build their text and link in GetTaskParameters.
 */
using System;
using System.Configuration;
using System.Text;
using cz.belletix.isor.Frame;
using cz.belletix.isor.Utils;
using System.Collections;
using calvoLia.LimitMachine.LimitMachineBLL;

namespace SubjebelleTix.Base.ExternalInterface
{
    /// <summary>
    /// Static-only helper; it has no fields, and configuration is read on each call.
    /// </summary>
    public class Task
    {
        /// <summary>
        /// Creates an "ESSKNEW" task with a link to the group's page. Exceptions from message
        /// building or task creation propagate to the caller.
        /// </summary>
        public static void CreateTask_CreateGroup(MnozinovySubjekt oMnozina)
        {
            // Read as object and handed to Allow, which treats a missing key or "0" as disabled.
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            if (!Allow(oMnozina, doTaskStr)) return;

            // create text process message
            try
            {
                // A group without GamsFinger shows an empty GAMS/FINGER value.
                string gf = oMnozina.GamsFinger == null ? string.Empty : oMnozina.GamsFinger.Nazev;
                // Placeholder order differs from argument order: {2} is the name and is printed
                // last, while {3} is CoconutKod and {4} is the GAMS/FINGER text.
                string text = string.Format("Byla vytvořena nová skupina: TypSkupiny={0}, KódSkupiny={1}, Coconut={3}, GAMS/FINGER=\"{4}\", Název=\"{2}\"",
                    oMnozina.TypMnoziny.Nazev,
                    oMnozina.Kod,
                    oMnozina.Nazev,
                    oMnozina.CoconutKod,
                    gf);

                // create url for task
                var link = new AppUrlParameters();
                link.IdTab = "ESSK";
                // The page comes from the ESSK_CreateTask_Link setting, and LOCALID carries the
                // group's ObjektId.
                link.PgUrl = ConfigurationManager.AppSettings["ESSK_CreateTask_Link"];
                link.AddParameter("LOCALID", oMnozina.ObjektId.ToString());
                // The full link is the frame's base URL, then "?", then the encoded parameters.
                string url = MainFrame.PgUrl + "?" + link.GetUrlParamString();

                // create task
                int TaskID;

                // Deadline is now plus ESSK_CreateTask_DeadlineOffset days; an offset of 5 at
                // 10:00 gives 10:00 five days later. Convert.ToInt32 turns a missing setting into
                // 0 and throws FormatException on non-numeric text. The new TaskID is not used
                // further.
                RM.TaskDb.CreateTask(
                    "ESSKNEW",                                               // type of task definition
                    text,                                                    // message
                    "ESSKGROUP",                                             // object type
                    oMnozina.ObjektId,                                       // orbject id
                    "RCBPAGE",                                               // url type
                    url,                                                     // url
                    System.DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                    out TaskID);                                             // Newly created task's ID
            }
            catch
            {
                // Rethrows unchanged. Because Crm calls this before enqueuing, a failure here also
                // prevents Crm's queue message.
                throw;
            }
        }

        /// <summary>
        /// Creates an "ESSKDEL" task; unlike the other group tasks it passes no URL type and no
        /// URL.
        /// </summary>
        public static void CreateTask_RemoveGroup(MnozinovySubjekt oMnozina)
        {
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            // Same gate as the other group tasks.
            if (!Allow(oMnozina, doTaskStr)) return;
            // create text process message
            try
            {
                string gf = oMnozina.GamsFinger == null ? string.Empty : oMnozina.GamsFinger.Nazev;
                // Same placeholder order as the creation text: name last, then Coconut as {3} and
                // GAMS/FINGER as {4}.
                string text = string.Format("Byla odstraněna skupina: TypSkupiny={0}, KódSkupiny={1}, Coconut={3}, GAMS/FINGER=\"{4}\", Název=\"{2}\"",
                    oMnozina.TypMnoziny.Nazev,
                    oMnozina.Kod,
                    oMnozina.Nazev,
                    oMnozina.CoconutKod,
                    gf);

                // create task
                int TaskID;

                // Both URL arguments are null, so the task carries no link.
                RM.TaskDb.CreateTask(
                    "ESSKDEL",                                               // type of task definition
                    text,                                                    // message
                    "ESSKGROUP",                                             // object type
                    oMnozina.ObjektId,                                       // orbject id
                    null,                                                    // url type
                    null,                                                    // url
                    System.DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                    out TaskID);                                             // Newly created task's ID
            }
            catch
            {
                // Rethrows so that failures reach the caller.
                throw;
            }
        }

        /// <summary>
        /// Creates an "ESSKCHANGE" task. The group's type, code and Coconut code appear in
        /// parentheses, with the changed GAMS/FINGER and name after them.
        /// </summary>
        public static void CreateTask_ModifyGroup_ChangeAttributes(MnozinovySubjekt oMnozina)
        {
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            // Gated the same way as the other group tasks.
            if (!Allow(oMnozina, doTaskStr)) return;

            // create text process message
            try       
            {
                string gf = oMnozina.GamsFinger == null ? string.Empty : oMnozina.GamsFinger.Nazev;
                // Uses the same group values as the other texts; only the wording differs.
                string text = string.Format("Byly změněny atributy skupiny (TypSkupiny={0}, KódSkupiny={1}, Coconut={3}): GAMS/FINGER=\"{4}\", Název=\"{2}\"",
                    oMnozina.TypMnoziny.Nazev,
                    oMnozina.Kod,
                    oMnozina.Nazev,
                    oMnozina.CoconutKod,
                    gf);

                // create url for task
                var link = new AppUrlParameters();
                link.IdTab = "ESSK";
                link.PgUrl = ConfigurationManager.AppSettings["ESSK_CreateTask_Link"];
                link.AddParameter("LOCALID", oMnozina.ObjektId.ToString());
                string url = MainFrame.PgUrl + "?" + link.GetUrlParamString();

                // create task
                int TaskID;

                // Shares the "ESSKCHANGE" definition with the two membership-change tasks.
                RM.TaskDb.CreateTask(
                    "ESSKCHANGE",                                               // type of task definition
                    text,                                                    // message
                    "ESSKGROUP",                                             // object type
                    oMnozina.ObjektId,                                       // orbject id
                    "RCBPAGE",                                               // url type
                    url,                                                     // url
                    System.DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                    out TaskID);                                             // Newly created task's ID
            }
            catch
            {
                // Rethrows to the caller.
                throw;
            }
        }

        /// <summary>
        /// Creates an "ESSKCHANGE" task whose text ends with a table of the added subjects. Only
        /// subjects already present in the group's element list appear in it.
        /// </summary>
        public static void CreateTask_ModifyGroup_AddSubject(MnozinovySubjekt oMnozina, ICollection oSeznamSubjektu)
        {
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            // Checked before the group's fields are read.
            if (!Allow(oMnozina, doTaskStr)) return;

            // create text process message
            try
            {
                string gf = oMnozina.GamsFinger == null ? string.Empty : oMnozina.GamsFinger.Nazev;
                // The text ends with a newline so the table starts on its own line.
                string text = string.Format("Byla modifikována struktura skupiny: TypSkupiny={0}, KódSkupiny={1}, Coconut={3}, GAMS/FINGER=\"{4}\", Název=\"{2}\". Následující subjekty byly přidány:\n",
                    oMnozina.TypMnoziny.Nazev,
                    oMnozina.Kod,
                    oMnozina.Nazev,
                    oMnozina.CoconutKod,
                    gf);

                // create a tableformat separate
                var tab = new System.Text.StringBuilder();
                // Columns are left-aligned and padded to 10 characters, then separated by a tab.
                // For example, "--" becomes "--" plus eight spaces, then a tab.
                tab.AppendFormat("{0,-10}\t{1,-10}\t{2}\n", "DŮVOD", "PARTYID", "NÁZEV");

                // including list of subjects
                foreach (MnozinovySubjektPrvek oMS in oMnozina.VratitSeznamPrvku(true, null, null, null))
                {
                    // Rows follow the group's element order, not the order of the passed
                    // collection. Matching here uses the subject's SubjektId.
                    foreach (ZakladniSubjekt oSubj in oSeznamSubjektu)
                    {
                        if (oSubj.SubjektId == oMS.SubjektId)
                        {
                            // Any DuvodVazbyId of 0 or less shows "--"; otherwise the reason's
                            // name is shown, not its code.
                            string duvod = oMS.DuvodVazbyId > 0 ? DuvodVazbyMS.VratitDuvodVazbyMS(oMS.DuvodVazbyId).Nazev : "--";
                            string partyId = oMS.Subjekt.InfoKlientId.ToString();
                            string nazev = oMS.Subjekt.Nazev;
                            tab.AppendFormat("{0,-10}\t{1,-10}\t{2}\n", duvod, partyId, nazev);
                            // Only the first matching subject per element adds a row.
                            break;
                        }
                    }
                }

                // create url for task
                var link = new AppUrlParameters();
                link.IdTab = "ESSK";
                link.PgUrl = ConfigurationManager.AppSettings["ESSK_CreateTask_Link"];
                link.AddParameter("LOCALID", oMnozina.ObjektId.ToString());
                string url = MainFrame.PgUrl + "?" + link.GetUrlParamString();

                // create task
                int TaskID;

                // The message is the header text followed by the table.
                RM.TaskDb.CreateTask(
                    "ESSKCHANGE",                                               // type of task definition
                    text + tab.ToString(),                                         // message
                    "ESSKGROUP",                                             // object type
                    oMnozina.ObjektId,                                       // orbject id
                    "RCBPAGE",                                               // url type
                    url,                                                     // url
                    System.DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                    out TaskID);                                             // Newly created task's ID
            }
            catch
            {
                // Rethrows to the caller.
                throw;
            }
        }

        /// <summary>
        /// Creates an "ESSKCHANGE" task listing removed subjects. They are taken straight from the
        /// passed collection, in its order, because they are no longer in the group.
        /// </summary>
        public static void CreateTask_ModifyGroup_RemoveSubject(MnozinovySubjekt oMnozina, ICollection oSeznamSubjektu)
        {
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            if (!Allow(oMnozina, doTaskStr)) return;
            // create text process message
            try
            {
                string gf = oMnozina.GamsFinger == null ? string.Empty : oMnozina.GamsFinger.Nazev;
                string text = string.Format("Byla modifikována struktura skupiny: TypSkupiny={0}, KódSkupiny={1}, Coconut={3}, GAMS/FINGER=\"{4}\", Název=\"{2}\". Následující subjekty byly odstraněny:\n",
                    oMnozina.TypMnoziny.Nazev,
                    oMnozina.Kod,
                    oMnozina.Nazev,
                    oMnozina.CoconutKod,
                    gf);

                // create a tableformat separate
                var tab = new System.Text.StringBuilder();
                // Two columns only: party id padded to 10 characters, then the name; there is no
                // reason column.
                tab.AppendFormat("{0,-10}\t{1}\n", "PARTYID", "NÁZEV");
                foreach (ZakladniSubjekt oMS in oSeznamSubjektu)
                {
                    string partyId = oMS.InfoKlientId.ToString();
                    string nazev = oMS.Nazev;
                    // An empty collection leaves only the header row.
                    tab.AppendFormat("{0,-10}\t{1}\n", partyId, nazev);
                }

                // create url for task
                var link = new AppUrlParameters();
                link.IdTab = "ESSK";
                link.PgUrl = ConfigurationManager.AppSettings["ESSK_CreateTask_Link"];
                link.AddParameter("LOCALID", oMnozina.ObjektId.ToString());
                string url = MainFrame.PgUrl + "?" + link.GetUrlParamString();

                // create task
                int TaskID;

                // Same task definition and link as the other change tasks.
                RM.TaskDb.CreateTask(
                    "ESSKCHANGE",                                               // type of task definition
                    text + tab.ToString(),                                         // message
                    "ESSKGROUP",                                             // object type
                    oMnozina.ObjektId,                                       // orbject id
                    "RCBPAGE",                                               // url type
                    url,                                                     // url
                    System.DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                    Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                    out TaskID);                                             // Newly created task's ID
            }
            catch
            {
                // Rethrows to the caller.
                throw;
            }
        }

        /// <summary>
        /// Creates an "ESSKSUBJECTREL" task for an added, changed or deleted relation between a
        /// superior and a subordinate subject. The task's object id is the superior subject's id,
        /// and the link comes from GetTaskParameters. There is no try block, so any exception
        /// propagates.
        /// </summary>
        public static void CreateTask_Relation(VazbaSubjektSubjekt vazba, RelationAction action)
        {
            if (!AllowRelationTask(vazba)) return;

            string text = "";

            string url;
            // Builds the description first, so subject and relation-type lookups run even when the
            // action turns out to be invalid.
            string popisVazby = GetTaskParameters(vazba, out url);

            switch (action)
            {
                case RelationAction.Delete:
                    text += "Vazba byla smazána:\n";
                    break;
                case RelationAction.Add:
                    text += "Vazba byla přidána:\n";
                    break;
                case RelationAction.Update:
                    text += "Vazba byla změněna:\n";
                    break;
                default:
                    // An undefined enum value, such as (RelationAction)5, throws with parameter
                    // name "5", and no task is created.
                    throw new ArgumentOutOfRangeException(action.ToString(), action, null);
            }

            // The result is one header line followed by the four-line relation description.
            text += popisVazby;

            int TaskID;

            // The object type is still "ESSKGROUP" even though the id is a subject's id.
            RM.TaskDb.CreateTask(
                "ESSKSUBJECTREL",                                               // type of task definition
                text,                                                    // message
                "ESSKGROUP",                                             // object type
                vazba.NadrazenySubjektId,                                       // orbject id
                "RCBPAGE",                                               // url type
                url,                                                     // url
                DateTime.Now.AddDays(Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_DeadlineOffset"])),  // DefaultDeadline = currentDate + DeadlineOffset
                Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_NoticeDays"]),      // NoticeDays
                Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_WarningDays"]),     // WarningDays
                Convert.ToInt32(ConfigurationManager.AppSettings["ESSK_CreateTask_ReportDays"]),      // ReportDays
                out TaskID);                                             // Newly created task's ID
        }


        #region private methods

        /// <summary>
        /// Returns false when tasks are disabled (a missing setting or 0), the group is null, or
        /// its Kod starts with "EB". The setting is checked first, and the null check runs before
        /// Kod is read, relying on short-circuit evaluation.
        /// </summary>
        private static bool Allow(MnozinovySubjekt oMnozina, object allow)
        {
            // Convert.ToInt32 accepts the setting string, so "1" enables tasks and "0" disables
            // them; non-numeric text throws.
            if (allow == null || Convert.ToInt32(allow) == 0)
            {
                // task are not wanted
                return false;
            }

            // Groups whose code begins with "EB" never get tasks.
            if (oMnozina == null || oMnozina.Kod.StartsWith("EB"))
            {
                // can't get object id
                // or group is for testing
                return false;
            }

            return true;
        }

        /// <summary>
        /// Relation gate: needs a non-null relation and a non-zero ESSK_CreateTask setting. There
        /// is no code-prefix filter here.
        /// </summary>
        private static bool AllowRelationTask(VazbaSubjektSubjekt oNavrh)
        {
            object doTaskStr = ConfigurationManager.AppSettings["ESSK_CreateTask"];
            if (oNavrh == null || doTaskStr == null || Convert.ToInt32(doTaskStr) == 0)
            {
                // 1. task are not wanted
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three relation changes CreateTask_Relation accepts; every other value throws.
        /// </summary>
        public enum RelationAction { Delete, Add, Update };

        /// <summary>
        /// Returns the four-line description (superior, subordinate, type, share) and sets url
        /// through the out parameter.
        /// </summary>
        private static string GetTaskParameters(VazbaSubjektSubjekt vazba, out string url)
        {
            // Both subjects are built from their ids so their Nazev values can go into the text.
            ZakladniSubjekt oNadrazeny = new ZakladniSubjekt(vazba.NadrazenySubjektId, null);
            ZakladniSubjekt oPodrazeny = new ZakladniSubjekt(vazba.PodrazenySubjektId, null);
            // A TypVazbyId of 0 skips the lookup. A zero id or a null lookup result shows the type
            // as "jiná".
            TypVazbySS typVazbySS = (vazba.TypVazbyId != 0) ? TypVazbySS.VratitTypVazbySS(vazba.TypVazbyId) : null;
            string typSubjVazby = (typVazbySS != null) ? typVazbySS.Nazev : "jiná";
            // The share is formatted with default ToString, so its look follows the current
            // culture.
            string podil = vazba.Podil.ToString();

            string msg = string.Format("Nadřazený subjekt: {0}\nPodřazený subjekt: {1}\nTyp vazby: {2}\nPodíl: {3}", oNadrazeny.Nazev, oPodrazeny.Nazev, typSubjVazby, podil);

            // The setting is followed directly by "&LOCALID=", so it must already contain a query
            // string. Unlike the group links, it is not prefixed with MainFrame.PgUrl.
            url = ConfigurationManager.AppSettings["ESSK_CreateTaskRelation_Link"] + "&LOCALID=" + vazba.NadrazenySubjektId;
            return msg;
        }

        #endregion


    }
}
