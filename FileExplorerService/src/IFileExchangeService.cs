/*
 * The WCF contract for the handle-based protocol. Start or StartEnumeration returns a handle;
 * after that, SendData, ReadData or GetNext may be called repeatedly, and End closes a file
 * transfer. A listing closes itself after its final batch.
 */
using System;
using System.ServiceModel;

namespace FileExplorerService
{
    [ServiceContract]
    public interface IFileExchangeService
    {
        [OperationContract]
        Guid Start(string path, bool read);

        [OperationContract]
        Guid StartEnumeration(string path);

        [OperationContract]
        void SendData(Guid handle, byte[] bytes, int offset, int count);

        [OperationContract]
        byte[] ReadData(Guid handle, int maxBuffersize);

        [OperationContract]
        FileElements GetNext(Guid handle);

        [OperationContract]
        void End(Guid handle);
    }
}
