// Stand-in for TIFQueueProcessor, the TIF integration queue that carries messages to the bank's CRM (Siebel).
// Each message is recorded, with all its header fields and its XML as text, in the table host.tif_message
// (stubs/host.sql) of the project's database (connection string "LimitMachine").
using System;
using System.Xml;
using Npgsql;

namespace TIFQueueProcessor
{
    public enum TIFEntityType
    {
        GCCGroup,
        GroupMemberShip
    }

    public static class TIFQueueProcessor
    {
        /// <summary>Puts the message on the queue (records it in host.tif_message).</summary>
        public static void EnqueueMessage(string messageKey, string system, string app, string version,
            string operation, int objectId, TIFEntityType entityType, XmlDocument message, string userName)
        {
            using (var connection = (NpgsqlConnection)cz.belletix.isor.Frame.Db.GetConnectionDB())
            {
                connection.Open();
                using (var command = new NpgsqlCommand(
                    "INSERT INTO host.tif_message (message_key, system, app, version, operation, object_id, entity_type, message, user_name) " +
                    "VALUES (@key, @system, @app, @version, @operation, @oid, @etype, @message, @user)", connection))
                {
                    command.Parameters.AddWithValue("key", (object)messageKey ?? DBNull.Value);
                    command.Parameters.AddWithValue("system", (object)system ?? DBNull.Value);
                    command.Parameters.AddWithValue("app", (object)app ?? DBNull.Value);
                    command.Parameters.AddWithValue("version", (object)version ?? DBNull.Value);
                    command.Parameters.AddWithValue("operation", (object)operation ?? DBNull.Value);
                    command.Parameters.AddWithValue("oid", objectId);
                    command.Parameters.AddWithValue("etype", entityType.ToString());
                    command.Parameters.AddWithValue("message", message == null ? (object)DBNull.Value : message.OuterXml);
                    command.Parameters.AddWithValue("user", (object)userName ?? DBNull.Value);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
