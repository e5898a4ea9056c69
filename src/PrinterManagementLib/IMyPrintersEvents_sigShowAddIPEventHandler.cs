using System.Runtime.InteropServices;

namespace PrinterManagementLib
{
    /// <summary>
    /// Represents the method that will handle the event raised by this interface. 
    /// </summary>
    public delegate void IMyPrintersEvents_sigShowAddIPEventHandler();
}
