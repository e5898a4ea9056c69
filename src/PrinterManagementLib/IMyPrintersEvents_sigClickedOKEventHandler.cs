using System.Runtime.InteropServices;

namespace PrinterManagementLib
{
    /// <summary>
    /// Represends the method that will handle the event raised by this interface. 
    /// </summary>
    [TypeIdentifier("7489a40c-535a-4bd2-bc5d-e190df901730", "PrinterManagementLib.IMyPrintersEvents_sigClickedOKEventHandler")]
    public delegate void IMyPrintersEvents_sigClickedOKEventHandler([In] int selectedIndex);
}
