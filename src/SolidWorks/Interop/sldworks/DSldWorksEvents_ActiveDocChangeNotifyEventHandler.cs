using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Represends the method that will handle the event raised by this interface. 
    /// </summary>
    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DSldWorksEvents_ActiveDocChangeNotifyEventHandler")]
    public delegate int DSldWorksEvents_ActiveDocChangeNotifyEventHandler();
}
