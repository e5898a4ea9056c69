using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Represends the method that will handle the event raised by this interface. 
    /// </summary>
    [TypeIdentifier("83A33D31-27C5-11CE-BFD4-00400513BB57", "SolidWorks.Interop.sldworks.DSldWorksEvents_FileNewNotify2EventHandler")]
    public delegate int DSldWorksEvents_FileNewNotify2EventHandler([MarshalAs(UnmanagedType.IDispatch)] Object NewDoc, int DocType, [MarshalAs(UnmanagedType.BStr)] String TemplateName);
}
