using System.Runtime.InteropServices;

namespace GCodeViewer64Lib
{
    /// <summary>
    /// Represends the method that will handle the event raised by this interface. 
    /// </summary>
    [TypeIdentifier("a411f8e6-38f4-408e-b4f3-1682c28e4e2e", "GCodeViewer64Lib.IGCodeViewer64Events_saveButtonEventHandler")]
    public delegate void IGCodeViewer64Events_saveButtonEventHandler();
}
