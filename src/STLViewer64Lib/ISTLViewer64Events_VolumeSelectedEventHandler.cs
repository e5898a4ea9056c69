using System.Runtime.InteropServices;

namespace STLViewer64Lib
{
    /// <summary>
    /// Represends the method that will handle the event raised by this interface. 
    /// </summary>
    [TypeIdentifier("310bde38-a051-4662-a89f-9750a0936f85", "STLViewer64Lib.ISTLViewer64Events_VolumeSelectedEventHandler")]
    public delegate void ISTLViewer64Events_VolumeSelectedEventHandler([In] int p_index);
}
