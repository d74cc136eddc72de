#pragma warning disable 1591

namespace Obtano.Wp7.AdvancedExplorer.FileExchangeService {
    using System;
    using System.Diagnostics;
    using System.ServiceModel;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FileExchangeServiceClient : System.ServiceModel.ClientBase<IFileExchangeService>, IFileExchangeService {
        
        private BeginOperationDelegate onBeginStartDelegate;
        
        private EndOperationDelegate onEndStartDelegate;
        
        private System.Threading.SendOrPostCallback onStartCompletedDelegate;
        
        private BeginOperationDelegate onBeginStartEnumerationDelegate;
        
        private EndOperationDelegate onEndStartEnumerationDelegate;
        
        private System.Threading.SendOrPostCallback onStartEnumerationCompletedDelegate;
        
        private BeginOperationDelegate onBeginSendDataDelegate;
        
        private EndOperationDelegate onEndSendDataDelegate;
        
        private System.Threading.SendOrPostCallback onSendDataCompletedDelegate;
        
        private BeginOperationDelegate onBeginReadDataDelegate;
        
        private EndOperationDelegate onEndReadDataDelegate;
        
        private System.Threading.SendOrPostCallback onReadDataCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetNextDelegate;
        
        private EndOperationDelegate onEndGetNextDelegate;
        
        private System.Threading.SendOrPostCallback onGetNextCompletedDelegate;
        
        private BeginOperationDelegate onBeginEndDelegate;
        
        private EndOperationDelegate onEndEndDelegate;
        
        private System.Threading.SendOrPostCallback onEndCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public FileExchangeServiceClient() {
        }
        
        public FileExchangeServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileExchangeServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileExchangeServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileExchangeServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an " +
                            "HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<StartCompletedEventArgs> StartCompleted;
        
        public event System.EventHandler<StartEnumerationCompletedEventArgs> StartEnumerationCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendDataCompleted;
        
        public event System.EventHandler<ReadDataCompletedEventArgs> ReadDataCompleted;
        
        public event System.EventHandler<GetNextCompletedEventArgs> GetNextCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EndCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        /// <summary>
        /// Gets a file ID and a file object that can be used with the file read
        /// command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginStart(string path, bool read, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStart(path, read, callback, asyncState);
        }
        
        /// <summary>
        /// Gets a file ID and a file object that can be used with the file read
        /// command.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Guid Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndStart(System.IAsyncResult result) {
            return base.Channel.EndStart(result);
        }
        
        private System.IAsyncResult OnBeginStart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string path = ((string)(inValues[0]));
            bool read = ((bool)(inValues[1]));
            return ((IFileExchangeService)(this)).BeginStart(path, read, callback, asyncState);
        }
        
        private object[] OnEndStart(System.IAsyncResult result) {
            System.Guid retVal = ((IFileExchangeService)(this)).EndStart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStartCompleted(object state) {
            if ((this.StartCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.StartCompleted(this, new StartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Gets a file ID and a file object that can be used with the file read
        /// command.
        /// </summary>
        public void StartAsync(string path, bool read) {
            this.StartAsync(path, read, null);
        }
        
        /// <summary>
        /// Gets a file ID and a file object that can be used with the file read
        /// command.
        /// </summary>
        public void StartAsync(string path, bool read, object userState) {
            if ((this.onBeginStartDelegate == null)) {
                this.onBeginStartDelegate = new BeginOperationDelegate(this.OnBeginStart);
            }
            if ((this.onEndStartDelegate == null)) {
                this.onEndStartDelegate = new EndOperationDelegate(this.OnEndStart);
            }
            if ((this.onStartCompletedDelegate == null)) {
                this.onStartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartCompleted);
            }
            base.InvokeAsync(this.onBeginStartDelegate, new object[] {
                        path,
                        read}, this.onEndStartDelegate, this.onStartCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginStartEnumeration(string path, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartEnumeration(path, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Guid Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndStartEnumeration(System.IAsyncResult result) {
            return base.Channel.EndStartEnumeration(result);
        }
        
        private System.IAsyncResult OnBeginStartEnumeration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string path = ((string)(inValues[0]));
            return ((IFileExchangeService)(this)).BeginStartEnumeration(path, callback, asyncState);
        }
        
        private object[] OnEndStartEnumeration(System.IAsyncResult result) {
            System.Guid retVal = ((IFileExchangeService)(this)).EndStartEnumeration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStartEnumerationCompleted(object state) {
            if ((this.StartEnumerationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.StartEnumerationCompleted(this, new StartEnumerationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StartEnumerationAsync(string path) {
            this.StartEnumerationAsync(path, null);
        }
        
        public void StartEnumerationAsync(string path, object userState) {
            if ((this.onBeginStartEnumerationDelegate == null)) {
                this.onBeginStartEnumerationDelegate = new BeginOperationDelegate(this.OnBeginStartEnumeration);
            }
            if ((this.onEndStartEnumerationDelegate == null)) {
                this.onEndStartEnumerationDelegate = new EndOperationDelegate(this.OnEndStartEnumeration);
            }
            if ((this.onStartEnumerationCompletedDelegate == null)) {
                this.onStartEnumerationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartEnumerationCompleted);
            }
            base.InvokeAsync(this.onBeginStartEnumerationDelegate, new object[] {
                        path}, this.onEndStartEnumerationDelegate, this.onStartEnumerationCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginSendData(System.Guid handle, byte[] bytes, int offset, int count, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendData(handle, bytes, offset, count, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndSendData(System.IAsyncResult result) {
            base.Channel.EndSendData(result);
        }
        
        private System.IAsyncResult OnBeginSendData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid handle = ((System.Guid)(inValues[0]));
            byte[] bytes = ((byte[])(inValues[1]));
            int offset = ((int)(inValues[2]));
            int count = ((int)(inValues[3]));
            return ((IFileExchangeService)(this)).BeginSendData(handle, bytes, offset, count, callback, asyncState);
        }
        
        private object[] OnEndSendData(System.IAsyncResult result) {
            ((IFileExchangeService)(this)).EndSendData(result);
            return null;
        }
        
        private void OnSendDataCompleted(object state) {
            if ((this.SendDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SendDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendDataAsync(System.Guid handle, byte[] bytes, int offset, int count) {
            this.SendDataAsync(handle, bytes, offset, count, null);
        }
        
        public void SendDataAsync(System.Guid handle, byte[] bytes, int offset, int count, object userState) {
            if ((this.onBeginSendDataDelegate == null)) {
                this.onBeginSendDataDelegate = new BeginOperationDelegate(this.OnBeginSendData);
            }
            if ((this.onEndSendDataDelegate == null)) {
                this.onEndSendDataDelegate = new EndOperationDelegate(this.OnEndSendData);
            }
            if ((this.onSendDataCompletedDelegate == null)) {
                this.onSendDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendDataCompleted);
            }
            base.InvokeAsync(this.onBeginSendDataDelegate, new object[] {
                        handle,
                        bytes,
                        offset,
                        count}, this.onEndSendDataDelegate, this.onSendDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginReadData(System.Guid handle, int maxBuffersize, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReadData(handle, maxBuffersize, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        byte[] Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndReadData(System.IAsyncResult result) {
            return base.Channel.EndReadData(result);
        }
        
        private System.IAsyncResult OnBeginReadData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid handle = ((System.Guid)(inValues[0]));
            int maxBuffersize = ((int)(inValues[1]));
            return ((IFileExchangeService)(this)).BeginReadData(handle, maxBuffersize, callback, asyncState);
        }
        
        private object[] OnEndReadData(System.IAsyncResult result) {
            byte[] retVal = ((IFileExchangeService)(this)).EndReadData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnReadDataCompleted(object state) {
            if ((this.ReadDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ReadDataCompleted(this, new ReadDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ReadDataAsync(System.Guid handle, int maxBuffersize) {
            this.ReadDataAsync(handle, maxBuffersize, null);
        }
        
        public void ReadDataAsync(System.Guid handle, int maxBuffersize, object userState) {
            if ((this.onBeginReadDataDelegate == null)) {
                this.onBeginReadDataDelegate = new BeginOperationDelegate(this.OnBeginReadData);
            }
            if ((this.onEndReadDataDelegate == null)) {
                this.onEndReadDataDelegate = new EndOperationDelegate(this.OnEndReadData);
            }
            if ((this.onReadDataCompletedDelegate == null)) {
                this.onReadDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReadDataCompleted);
            }
            base.InvokeAsync(this.onBeginReadDataDelegate, new object[] {
                        handle,
                        maxBuffersize}, this.onEndReadDataDelegate, this.onReadDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginGetNext(System.Guid handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNext(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FileElements Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndGetNext(System.IAsyncResult result) {
            return base.Channel.EndGetNext(result);
        }
        
        private System.IAsyncResult OnBeginGetNext(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid handle = ((System.Guid)(inValues[0]));
            return ((IFileExchangeService)(this)).BeginGetNext(handle, callback, asyncState);
        }
        
        private object[] OnEndGetNext(System.IAsyncResult result) {
            FileElements retVal = ((IFileExchangeService)(this)).EndGetNext(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNextCompleted(object state) {
            if ((this.GetNextCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNextCompleted(this, new GetNextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNextAsync(System.Guid handle) {
            this.GetNextAsync(handle, null);
        }
        
        public void GetNextAsync(System.Guid handle, object userState) {
            if ((this.onBeginGetNextDelegate == null)) {
                this.onBeginGetNextDelegate = new BeginOperationDelegate(this.OnBeginGetNext);
            }
            if ((this.onEndGetNextDelegate == null)) {
                this.onEndGetNextDelegate = new EndOperationDelegate(this.OnEndGetNext);
            }
            if ((this.onGetNextCompletedDelegate == null)) {
                this.onGetNextCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNextCompleted);
            }
            base.InvokeAsync(this.onBeginGetNextDelegate, new object[] {
                        handle}, this.onEndGetNextDelegate, this.onGetNextCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.BeginEnd(System.Guid handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnd(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void Obtano.Wp7.AdvancedExplorer.FileExchangeService.IFileExchangeService.EndEnd(System.IAsyncResult result) {
            base.Channel.EndEnd(result);
        }
        
        private System.IAsyncResult OnBeginEnd(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid handle = ((System.Guid)(inValues[0]));
            return ((IFileExchangeService)(this)).BeginEnd(handle, callback, asyncState);
        }
        
        private object[] OnEndEnd(System.IAsyncResult result) {
            ((IFileExchangeService)(this)).EndEnd(result);
            return null;
        }
        
        private void OnEndCompleted(object state) {
            if ((this.EndCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EndCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EndAsync(System.Guid handle) {
            this.EndAsync(handle, null);
        }
        
        public void EndAsync(System.Guid handle, object userState) {
            if ((this.onBeginEndDelegate == null)) {
                this.onBeginEndDelegate = new BeginOperationDelegate(this.OnBeginEnd);
            }
            if ((this.onEndEndDelegate == null)) {
                this.onEndEndDelegate = new EndOperationDelegate(this.OnEndEnd);
            }
            if ((this.onEndCompletedDelegate == null)) {
                this.onEndCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEndCompleted);
            }
            base.InvokeAsync(this.onBeginEndDelegate, new object[] {
                        handle}, this.onEndEndDelegate, this.onEndCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IFileExchangeService CreateChannel() {
            return new FileExchangeServiceClientChannel(this);
        }
        
        private class FileExchangeServiceClientChannel : ChannelBase<IFileExchangeService>, IFileExchangeService {
            
            public FileExchangeServiceClientChannel(System.ServiceModel.ClientBase<IFileExchangeService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginStart(string path, bool read, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = path;
                _args[1] = read;
                System.IAsyncResult _result = base.BeginInvoke("Start", _args, callback, asyncState);
                return _result;
            }
            
            public System.Guid EndStart(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Guid _result = ((System.Guid)(base.EndInvoke("Start", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginStartEnumeration(string path, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = path;
                System.IAsyncResult _result = base.BeginInvoke("StartEnumeration", _args, callback, asyncState);
                return _result;
            }
            
            public System.Guid EndStartEnumeration(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Guid _result = ((System.Guid)(base.EndInvoke("StartEnumeration", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSendData(System.Guid handle, byte[] bytes, int offset, int count, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = handle;
                _args[1] = bytes;
                _args[2] = offset;
                _args[3] = count;
                System.IAsyncResult _result = base.BeginInvoke("SendData", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSendData(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SendData", _args, result);
            }
            
            public System.IAsyncResult BeginReadData(System.Guid handle, int maxBuffersize, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = handle;
                _args[1] = maxBuffersize;
                System.IAsyncResult _result = base.BeginInvoke("ReadData", _args, callback, asyncState);
                return _result;
            }
            
            public byte[] EndReadData(System.IAsyncResult result) {
                object[] _args = new object[0];
                byte[] _result = ((byte[])(base.EndInvoke("ReadData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetNext(System.Guid handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("GetNext", _args, callback, asyncState);
                return _result;
            }
            
            public FileElements EndGetNext(System.IAsyncResult result) {
                object[] _args = new object[0];
                FileElements _result = ((FileElements)(base.EndInvoke("GetNext", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginEnd(System.Guid handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("End", _args, callback, asyncState);
                return _result;
            }
            
            public void EndEnd(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("End", _args, result);
            }
        }
    }
}

#pragma warning restore 1591
