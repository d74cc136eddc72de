namespace Obtano.Wp7.AdvancedExplorer.FileExchangeService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FileExchangeService.IFileExchangeService")]
    public interface IFileExchangeService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/Start", ReplyAction="http://tempuri.org/IFileExchangeService/StartResponse")]
        System.IAsyncResult BeginStart(string path, bool read, System.AsyncCallback callback, object asyncState);
        
        System.Guid EndStart(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/StartEnumeration", ReplyAction="http://tempuri.org/IFileExchangeService/StartEnumerationResponse")]
        System.IAsyncResult BeginStartEnumeration(string path, System.AsyncCallback callback, object asyncState);
        
        System.Guid EndStartEnumeration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/SendData", ReplyAction="http://tempuri.org/IFileExchangeService/SendDataResponse")]
        System.IAsyncResult BeginSendData(System.Guid handle, byte[] bytes, int offset, int count, System.AsyncCallback callback, object asyncState);
        
        void EndSendData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/ReadData", ReplyAction="http://tempuri.org/IFileExchangeService/ReadDataResponse")]
        System.IAsyncResult BeginReadData(System.Guid handle, int maxBuffersize, System.AsyncCallback callback, object asyncState);
        
        byte[] EndReadData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/GetNext", ReplyAction="http://tempuri.org/IFileExchangeService/GetNextResponse")]
        System.IAsyncResult BeginGetNext(System.Guid handle, System.AsyncCallback callback, object asyncState);
        
        FileElements EndGetNext(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IFileExchangeService/End", ReplyAction="http://tempuri.org/IFileExchangeService/EndResponse")]
        System.IAsyncResult BeginEnd(System.Guid handle, System.AsyncCallback callback, object asyncState);
        
        void EndEnd(System.IAsyncResult result);
    }
}
