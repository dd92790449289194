// Stand-in for Microsoft.Web.Services3 (Web Services Enhancements 3.0), which cannot be had here.
// It gives the project what it uses of WSE: Design.PolicyAttribute, Security.Tokens.UsernameTokenManager
// (AuthenticateToken) and UsernameToken, plus the caller check itself: UsernameTokenSoapExtension,
// registered in Web.config (system.web/webServices/soapExtensionTypes). For a service class marked with
// PolicyAttribute it reads the wsse:Security UsernameToken from the request, asks the token manager named
// by the appSetting "Wse3.UsernameTokenManager" for the password and refuses the call with a SOAP fault
// when the header is missing, the user unknown or the password wrong.
// The base AuthenticateToken (Windows accounts in WSE) looks the user up in the config section
// "wse3Users" (System.Configuration.NameValueSectionHandler: <add key="user" value="password" />).
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Design
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PolicyAttribute : Attribute
    {
        public PolicyAttribute(string policyName)
        {
            PolicyName = policyName;
        }

        public string PolicyName { get; private set; }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public class UsernameToken
    {
        public UsernameToken(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; private set; }
        public string Password { get; private set; }
    }

    public class UsernameTokenManager
    {
        /// <summary>Config section holding the known users (key = user name, value = password).</summary>
        public const string UsersSection = "wse3Users";

        /// <summary>Returns the user's password, or null when the user is unknown.</summary>
        protected virtual string AuthenticateToken(UsernameToken token)
        {
            NameValueCollection users = ConfigurationManager.GetSection(UsersSection) as NameValueCollection;
            if (users == null || token == null || token.Username == null)
                return null;
            return users[token.Username];
        }

        internal bool Verify(UsernameToken token)
        {
            string password = AuthenticateToken(token);
            return password != null && password == token.Password;
        }
    }
}

namespace Microsoft.Web.Services3
{
    public class UsernameTokenSoapExtension : SoapExtension
    {
        public const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string ManagerSetting = "Wse3.UsernameTokenManager";

        private bool checkCaller;
        private Stream oldStream;
        private MemoryStream newStream;

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute) { return false; }

        // called once per service class: the check applies to classes marked with PolicyAttribute
        public override object GetInitializer(Type serviceType)
        {
            return serviceType.IsDefined(typeof(PolicyAttribute), true);
        }

        public override void Initialize(object initializer)
        {
            checkCaller = initializer is bool && (bool)initializer;
        }

        public override Stream ChainStream(Stream stream)
        {
            oldStream = stream;
            newStream = new MemoryStream();
            return newStream;
        }

        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.BeforeDeserialize:
                    Copy(oldStream, newStream);
                    newStream.Position = 0;
                    if (checkCaller && message is SoapServerMessage)
                    {
                        Check(newStream);
                        newStream.Position = 0;
                    }
                    break;
                case SoapMessageStage.AfterDeserialize:
                    // the Security header is understood here (WSE clients send it with mustUnderstand="1")
                    foreach (SoapHeader header in message.Headers)
                    {
                        SoapUnknownHeader unknown = header as SoapUnknownHeader;
                        if (unknown != null && unknown.Element != null
                            && unknown.Element.LocalName == "Security" && unknown.Element.NamespaceURI == WsseNamespace)
                            unknown.DidUnderstand = true;
                    }
                    break;
                case SoapMessageStage.AfterSerialize:
                    newStream.Position = 0;
                    Copy(newStream, oldStream);
                    break;
            }
        }

        private static void Check(Stream request)
        {
            UsernameToken token = ReadToken(request);
            if (token == null)
                throw Fault("wsse:InvalidSecurity", "The request carries no wsse:Security UsernameToken.");

            UsernameTokenManager manager = CreateManager();
            if (!manager.Verify(token))
                throw Fault("wsse:FailedAuthentication", "The security token could not be authenticated.");
        }

        private static UsernameToken ReadToken(Stream request)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(request);
            }
            catch (XmlException)
            {
                return null;
            }
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("wsse", WsseNamespace);
            XmlNode token = doc.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Header']/wsse:Security/wsse:UsernameToken", ns);
            if (token == null)
                return null;
            XmlNode username = token.SelectSingleNode("wsse:Username", ns);
            XmlNode password = token.SelectSingleNode("wsse:Password", ns);
            if (username == null)
                return null;
            return new UsernameToken(username.InnerText.Trim(), password == null ? null : password.InnerText);
        }

        private static UsernameTokenManager CreateManager()
        {
            string typeName = ConfigurationManager.AppSettings[ManagerSetting];
            if (String.IsNullOrEmpty(typeName))
                return new UsernameTokenManager();
            Type type = Type.GetType(typeName, true);
            return (UsernameTokenManager)Activator.CreateInstance(type);
        }

        private static SoapException Fault(string code, string text)
        {
            return new SoapException(text, new XmlQualifiedName(code.Substring(code.IndexOf(':') + 1), WsseNamespace));
        }

        private static void Copy(Stream from, Stream to)
        {
            byte[] buffer = new byte[8192];
            int n;
            while ((n = from.Read(buffer, 0, buffer.Length)) > 0)
                to.Write(buffer, 0, n);
            to.Flush();
        }
    }
}
