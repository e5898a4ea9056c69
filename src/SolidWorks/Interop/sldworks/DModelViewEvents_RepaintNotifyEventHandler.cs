using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Represents the method that will handle the event raised by this interface. 
    /// </summary>
    public delegate int DModelViewEvents_RepaintNotifyEventHandler(int paintType);
}
