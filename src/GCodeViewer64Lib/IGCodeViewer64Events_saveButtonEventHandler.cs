using System.Runtime.InteropServices;

namespace GCodeViewer64Lib
{
    /// <summary>
    /// Represents the method that will handle the event raised by this interface. 
    /// </summary>
    public delegate void IGCodeViewer64Events_saveButtonEventHandler();
}
