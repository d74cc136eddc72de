namespace Obtano.Wp7.AdvancedExplorer.FileExchangeService {
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="FileElements", Namespace="http://schemas.datacontract.org/2004/07/FileExplorerService")]
    public partial class FileElements {
        
        [DataMember]
        public ObservableCollection<FileElement> Content { get; set; }
        
        [DataMember]
        public bool IsMore { get; set; }
    }
}
