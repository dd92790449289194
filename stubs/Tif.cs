// Stand-in for TIFQueueProcessor, the TIF integration queue that carries messages to the bank's CRM (Siebel).
// Each message is recorded, with all its header fields and its XML as text, in the table host.tif_message
// (stubs/host.sql) of the project's database (connection string "LimitMachine").
using System;
using System.Xml;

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
            cz.belletix.isor.Frame.Db.Record(
                "INSERT INTO host.tif_message (message_key, system, app, version, operation, object_id, entity_type, message, user_name) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                messageKey, system, app, version, operation, objectId, entityType.ToString(),
                message == null ? null : message.OuterXml, userName);
        }
    }
}
