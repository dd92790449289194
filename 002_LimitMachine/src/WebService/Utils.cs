using System.Configuration;
using System.Xml;

namespace calvoLia.LimitMachine.WebService
{
    /// <summary>
    /// Pomocné metody webových služeb: proxy na Subject Directory a FileStore, hledání v detailu SOAP chyby.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// The class holds only static members, so it cannot be instantiated.
        /// </summary>
        private Utils()
        {
        }

        /// <summary>
        /// Vytvoří proxy služby Subject Directory, adresa z nastavení SubjectDirectoryService.Url.
        /// </summary>
        public static SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService CreateSubjectDirectorytService()
        {
            SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService service = new SubjebelleTix.Base.SubjectDirectoryService.SubjectDirectoryService();
            // The address is read from configuration each time a proxy is created, so a changed
            // setting applies to the next proxy.
            service.Url = ConfigurationManager.AppSettings["SubjectDirectoryService.Url"];
            return service;
        }

        /// <summary>
        /// Vytvoří proxy služby FileStore, adresa z nastavení FileStoreService.Url.
        /// </summary>
        public static SubjebelleTix.Base.FileStoreService.FileStoreService CreateFileStoreService()
        {
            SubjebelleTix.Base.FileStoreService.FileStoreService service = new SubjebelleTix.Base.FileStoreService.FileStoreService();
            service.Url = ConfigurationManager.AppSettings["FileStoreService.Url"];
            return service;
        }

        /// <summary>
        /// Vrátí první potomka uzlu s daným lokálním jménem bez ohledu na jmenný prostor.
        /// </summary>
        public static XmlNode SelectSingleNodeSpecial(XmlNode node, string name)
        {
            // Only direct children are searched, and only by LocalName, so any prefix or namespace
            // is ignored. The first match wins, and null is returned when no child matches.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.LocalName == name)
                    return child;
            }
            return null;
        }
    }
}
