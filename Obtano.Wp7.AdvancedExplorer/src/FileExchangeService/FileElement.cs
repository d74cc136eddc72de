namespace Obtano.Wp7.AdvancedExplorer.FileExchangeService {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="FileElement", Namespace="http://schemas.datacontract.org/2004/07/FileExplorerService")]
    public partial class FileElement {
        
        [DataMember]
        public bool IsFile { get; set; }
        
        [DataMember]
        public string Name { get; set; }
    }
}
