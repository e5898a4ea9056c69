// Stand-in for the PrinterManagement library that talks to the printers (devices that cannot be had here).
using System;

namespace PrinterManagementLib
{
    public class PrinterManagement : IPrinterManagement
    {
        public event IPrinterManagementEvents_transferPerEventHandler transferPer;

        public void setGlobal(string p_pConnType, string p_pId, string p_defaultPath) { throw new NotImplementedException(); }
        public bool checkNetwork() { throw new NotImplementedException(); }
        public bool checkConnection() { throw new NotImplementedException(); }
        public bool checkCylarelMachine() { throw new NotImplementedException(); }
        public string getUserPrinterName() { throw new NotImplementedException(); }
        public string getModel() { throw new NotImplementedException(); }
        public string getStatus() { throw new NotImplementedException(); }
        public string getSecurityValue() { throw new NotImplementedException(); }
        public int getFilaLength() { throw new NotImplementedException(); }
        public int getFilaRemains() { throw new NotImplementedException(); }
        public string getFilaMaterial() { throw new NotImplementedException(); }
        public string getFilaColor() { throw new NotImplementedException(); }
        public bool getOpenMaterial() { throw new NotImplementedException(); }
        public void startFileTransfer(string p_pConnType, string p_pFilePath, string p_pId, object p_pwd) { throw new NotImplementedException(); }
        public void cancelPrint() { throw new NotImplementedException(); }
    }
}
