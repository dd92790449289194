/*
 * IKServiceFault is an exception that carries a SoapException and reads fault details back from
 * its detail element. It can be built in two ways. Create wraps an incoming SoapException that has
 * at least one detail child, and returns null otherwise. The public constructor builds an outgoing
 * client fault whose detail holds code, message and description elements, with the request URL as
 * actor. Code, Message and Description look up those elements by name and return null when the
 * detail or element is missing. GetBaseException hands back the wrapped SoapException, not this
 * object.
 */
using System;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;

namespace calvoLia.LimitMachine.WebService
{
    public class IKServiceFault : Exception
    {
        /// <summary>
        /// Every property reads from this field, so it must be set by one of the constructors.
        /// </summary>
        protected SoapException soapException;

        /// <summary>
        /// Protected; outside code wraps an existing SoapException through Create.
        /// </summary>
        protected IKServiceFault(SoapException e)
        {
            this.soapException = e;
        }

		/// <summary>
		/// context must be non-null, because its request URL becomes the fault's actor.
		/// </summary>
		public IKServiceFault(string code, string message, string description, HttpContext context)
		{
            XmlDocument doc = new XmlDocument();
            XmlNode detailNode = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);

            XmlNode codeNode = doc.CreateNode(XmlNodeType.Element, "code", "http://tempuri.org/");
            codeNode.InnerText = code;

            XmlNode messageNode = doc.CreateNode(XmlNodeType.Element, "message", "http://tempuri.org/");
            messageNode.InnerText = message;

            XmlNode descriptionNode = doc.CreateNode(XmlNodeType.Element, "description", "http://tempuri.org/");
            descriptionNode.InnerText = description;

            detailNode.AppendChild(codeNode);
            detailNode.AppendChild(messageNode);
            detailNode.AppendChild(descriptionNode);

            // Always a client fault code; the base Exception is given no message.
            soapException = new SoapException(message, SoapException.ClientFaultCode, context.Request.Url.AbsoluteUri, detailNode);
        }

        public static IKServiceFault Create(SoapException e)
        {
            // A missing detail or an empty detail yields null, so callers must check for null.
            if ((e.Detail != null) && (e.Detail.ChildNodes[0] != null))
                return new IKServiceFault(e);
            else
                return null;
        }

        #region Properties
        public string Code
        {
            get
            {
                if (soapException.Detail != null)
                {
                    XmlNode node = Utils.SelectSingleNodeSpecial(soapException.Detail, "code");
                    if (node != null)
                        return node.InnerText;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the detail's message text, or null, instead of the base exception message.
        /// </summary>
        public override string Message
        {
            get
            {
                if (soapException.Detail != null)
                {
                    XmlNode node = Utils.SelectSingleNodeSpecial(soapException.Detail, "message");
                    if (node != null)
                        return node.InnerText;
                }
                return null;
            }
        }

        public string Description
        {
            get
            {
                if (soapException.Detail != null)
                {
                    XmlNode node = Utils.SelectSingleNodeSpecial(soapException.Detail, "description");
                    if (node != null)
                        return node.InnerText;
                }
                return null;
            }
        }
        #endregion Properties

        /// <summary>
        /// Overriding GetBaseException()
        /// </summary>
        public override Exception GetBaseException()
        {
            // Returns the wrapped SoapException rather than walking inner exceptions.
            return soapException;
        }
    }
}
