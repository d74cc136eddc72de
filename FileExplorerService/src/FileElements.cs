/*
 * A serializable batch of entries. IsMore false means the listing is finished and the service has
 * dropped its session.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FileExplorerService
{
    [DataContract]
    public class FileElements
    {
        [DataMember]
        public bool IsMore { get; set; }

        [DataMember]
        public List<FileElement> Content { get; set; }
    }
}
