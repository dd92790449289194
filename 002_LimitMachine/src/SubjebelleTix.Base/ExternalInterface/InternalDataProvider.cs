using System.Data;

namespace SubjebelleTix.Base.ExternalInterface
{
    public class UserDirectory
    {
        /// <summary>
        /// Returns true if current user is in user directory group.
        /// </summary>
        /// <param name="userGroupCode">user group code</param>
        /// <returns>true if user is in group, false otherwise</returns>
        public static bool IsCurrentInGroup(string userGroupCode)
        {
            // The result depends only on the code, never on the current user. Four codes always
            // return true, and every other code, including unlisted ones, returns false.
            switch (userGroupCode)
            {
            case "ESSK_QUOTEDADMIN":
                return true;
            case "ESSK_READER":
                return true;
            case "ESSK_SUGGESTER":
                return true;
            case "ESSK_WRITER":
                return true;
            
            case "ESSK_GESTOR":
                return false;
            case "ESSK_ADMIN":
                return false;
            case "ESSK_LIMITINFOEDITOR":
                return false;
            case "ESSK_CREATESUBJECT":
                return false;
            default:
                return false;
            } 
        }

        /// <summary>
        /// Provides a list of users that have a specific user group code.
        /// </summary>
        /// <param name="userGroupCode"> user group code which the user have to have </param>
        /// <returns>Dataset of users (columns: 'DISPLAYNAME', 'IDUSER') </returns>
        public static DataSet GetUsersForUserGroup(string userGroupCode)
        {
            // Always returns one table with a single fixed row, whatever code is passed in.
            DataSet ret = new DataSet(); 

            DataTable table = new DataTable(); 
            // Columns are added without a type, so they default to string and IDUSER holds "0"
            // rather than an integer.
            table.Columns.Add(new DataColumn("DISPLAYNAME")); 
            table.Columns.Add(new DataColumn("IDUSER")); 

            DataRow row = table.NewRow(); 
            row["DISPLAYNAME"] = "Doe John"; 
            row["IDUSER"] = 0; 
            table.Rows.Add(row); 

            ret.Tables.Add(table); 
            return ret;
        }
    }

    public class MailService
    {
        /// <summary>
        /// Dočasný mail servis.
        /// </summary>
        /// <param name="userId">Kód uživatele.</param>
        /// <param name="subject">Předmět.</param>
        /// <param name="message">Zpráva.</param>
        public static void SendMail(int userId, string subject, string message)
        {
            System.Exception excep;
            // SendEmail reports failure through its return value and the out exception. The
            // exception is rethrown as ApplicationException and keeps the original as inner
            // exception.
            if (!RB.Isor.Common.Services.Mail.SendEmail(cz.belletix.isor.Frame.Db.GetConnectionDB(), subject, message, userId, out excep))
            {
                throw new System.ApplicationException(excep.Message, excep);
            }
        }
    }
}
