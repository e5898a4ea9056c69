using System.Runtime.InteropServices;

namespace STLViewer64Lib
{
    /// <summary>
    /// Represents the method that will handle the event raised by this interface. 
    /// </summary>
    public delegate void ISTLViewer64Events_updateSignalEventHandler();
}
