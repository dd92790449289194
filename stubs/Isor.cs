// Stand-in for the services of the intranet host ("ISOR") the project runs in:
// cz.belletix.isor.Frame (UserIdentity, MainFrame, Db), cz.belletix.isor.Utils.AppUrlParameters,
// the task list RM.TaskDb and the mail service RB.Isor.Common.Services.Mail.
// Tasks and mails are recorded in the tables host.task and host.mail (stubs/host.sql) of the project's
// database, reached through the connection string "LimitMachine" (Npgsql).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Text;
using System.Threading;
using Npgsql;

namespace cz.belletix.isor.Frame
{
    public class UserIdentity
    {
        private UserIdentity(string name)
        {
            Name = name;
        }

        /// <summary>The caller: the thread's principal (the request's user in ASP.NET), else the process's user.</summary>
        public static UserIdentity Current
        {
            get
            {
                var principal = Thread.CurrentPrincipal;
                string name = principal != null && principal.Identity != null ? principal.Identity.Name : null;
                return new UserIdentity(String.IsNullOrEmpty(name) ? Environment.UserName : name);
            }
        }

        public string Name { get; private set; }
    }

    public static class MainFrame
    {
        /// <summary>Address of the host's main page (appSetting "Isor.MainFrame.PgUrl", default "MainFrame.aspx").</summary>
        public static string PgUrl
        {
            get { return ConfigurationManager.AppSettings["Isor.MainFrame.PgUrl"] ?? "MainFrame.aspx"; }
        }
    }

    public static class Db
    {
        /// <summary>A new (closed) connection to the project's database: connection string "LimitMachine".</summary>
        public static DbConnection GetConnectionDB()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["LimitMachine"];
            if (settings == null)
                throw new ConfigurationErrorsException("Connection string \"LimitMachine\" is missing.");
            return new NpgsqlConnection(settings.ConnectionString);
        }

        /// <summary>Runs an INSERT with the values as @p0, @p1, ... (null as NULL); gives back what it returns.</summary>
        internal static object Record(string sql, params object[] values)
        {
            using (var connection = (NpgsqlConnection)GetConnectionDB())
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return command.ExecuteScalar();
                }
            }
        }
    }
}

namespace cz.belletix.isor.Utils
{
    public class AppUrlParameters
    {
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

        public string IdTab { get; set; }
        public string PgUrl { get; set; }

        public void AddParameter(string name, string value)
        {
            parameters.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>"IdTab=..&amp;PgUrl=..&amp;name=value..." (values URL-escaped; unset IdTab / PgUrl left out).</summary>
        public string GetUrlParamString()
        {
            var all = new List<KeyValuePair<string, string>>();
            if (IdTab != null) all.Add(new KeyValuePair<string, string>("IdTab", IdTab));
            if (PgUrl != null) all.Add(new KeyValuePair<string, string>("PgUrl", PgUrl));
            all.AddRange(parameters);

            var sb = new StringBuilder();
            foreach (var p in all)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value ?? ""));
            }
            return sb.ToString();
        }
    }
}

namespace RM
{
    public static class TaskDb
    {
        /// <summary>Records the task in host.task and gives back its id.</summary>
        public static void CreateTask(string taskDefinition, string text, string objectType, int objectId,
            string urlType, string url, DateTime deadline, int noticeDays, int warningDays, int reportDays,
            out int taskId)
        {
            taskId = Convert.ToInt32(cz.belletix.isor.Frame.Db.Record(
                "INSERT INTO host.task (task_definition, text, object_type, object_id, url_type, url, deadline, notice_days, warning_days, report_days, user_name) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING task_id",
                taskDefinition, text, objectType, objectId, urlType, url, deadline, noticeDays, warningDays, reportDays,
                cz.belletix.isor.Frame.UserIdentity.Current.Name));
        }
    }
}

namespace RB.Isor.Common.Services
{
    public static class Mail
    {
        /// <summary>
        /// Records the mail for the user in host.mail. False, with the exception, when it cannot be recorded
        /// (e.g. no subject). Opens the connection if it is closed and then closes it again.
        /// </summary>
        public static bool SendEmail(DbConnection connection, string subject, string message, int userId, out Exception exception)
        {
            exception = null;
            bool opened = false;
            try
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                    opened = true;
                }
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO host.mail (user_id, subject, message) VALUES (@user_id, @subject, @message)";
                    AddParameter(command, "user_id", userId);
                    AddParameter(command, "subject", subject);
                    AddParameter(command, "message", message);
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
