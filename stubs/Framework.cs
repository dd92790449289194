// Stand-in for "Framework", the maker's shared framework assembly (not part of the first commit).
// Only what the project calls: Framework.WebService.Status (answer status of the web service, serialized
// into the SOAP answer with its messages), Framework.WebService.SearchMask, Framework.Message.MessageSeverity,
// and Framework.Common (string Truncate extension, Utils.SerializeToXmlDocument).
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Framework.Message
{
    public enum MessageSeverity
    {
        TechnicalError
    }
}

namespace Framework.WebService
{
    public class Status
    {
        public enum StatusCode
        {
            OK,
            SystemError
        }

        public Status()
        {
            Messages = new List<StatusMessage>();
        }

        public Status(StatusCode code) : this()
        {
            Code = code;
        }

        public StatusCode Code { get; set; }

        [XmlElement("Message")]
        public List<StatusMessage> Messages { get; set; }

        public void AddMessage(Framework.Message.MessageSeverity severity, string code, string text)
        {
            Messages.Add(new StatusMessage { Severity = severity, Code = code, Text = text });
        }
    }

    public class StatusMessage
    {
        public Framework.Message.MessageSeverity Severity { get; set; }
        public string Code { get; set; }
        public string Text { get; set; }
    }

    public class SearchMask
    {
        public string Code { get; set; }
        public string Value { get; set; }
    }
}

namespace Framework.Common
{
    public static class StringExtensions
    {
        /// <summary>The string cut to at most maxLength characters (null stays null).</summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return value.Substring(0, maxLength);
        }
    }

    public static class Utils
    {
        /// <summary>The object serialized by XmlSerializer into an XmlDocument.</summary>
        public static XmlDocument SerializeToXmlDocument(object value)
        {
            XmlSerializer serializer = new XmlSerializer(value.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, value);
                stream.Position = 0;
                XmlDocument document = new XmlDocument();
                document.Load(stream);
                return document;
            }
        }
    }
}
