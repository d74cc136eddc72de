/*
 * A serializable directory entry: its bare name plus whether it is a file.
 */
using System.Runtime.Serialization;

namespace FileExplorerService
{
    [DataContract]
    public class FileElement
    {
        [DataMember]
        public bool IsFile { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
