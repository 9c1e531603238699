/*
 * Downloads an XML list of updates and returns the entries newer than a given version.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace FentaLor
{
    public class UpdateChecker
    {
        public static string UpdateUrl = "https://updates.example/updates/launcher_update.xml";

        /// <summary>
        /// With actualVersion 5 and listed versions 3, 5 and 7, only the entry for 7 is returned,
        /// and the order follows the XML. Download or parse errors propagate to the caller.
        /// </summary>
        public static IList<UpdateItem> GetUpdateList(int actualVersion)
        {
            using (WebClient httpClient = new WebClient())
            {
                var versionFile = httpClient.DownloadString(UpdateUrl);
                var estrutura = versionFile.XmlDeserializeFromString<UpdateStructure>();

                var updateList = new List<UpdateItem>();
                // Adiciona todos os elementos de Updates que possuem Version maior que actualVersion
                updateList.AddRange(estrutura.Updates.Where(x => x.Version > actualVersion));
                return updateList;
            }
        }
    }

    public class UpdateItem
    {
        public int Version { get; set; }
        public string Url { get; set; }
    }

    public class UpdateStructure
    {
        public UpdateStructure()
        {
            Updates = new List<UpdateItem>();
        }

        /// <summary>
        /// Each item is a repeated Updates element placed directly under the root, with no wrapper.
        /// Because the constructor creates the list, a document with no such elements gives an
        /// empty list.
        /// </summary>
        [XmlElement("Updates")]
        public List<UpdateItem> Updates { get; set; }
    }
}
