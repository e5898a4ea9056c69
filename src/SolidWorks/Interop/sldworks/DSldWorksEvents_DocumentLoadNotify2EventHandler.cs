using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Represents the method that will handle the event raised by this interface. 
    /// </summary>
    public delegate int DSldWorksEvents_DocumentLoadNotify2EventHandler([MarshalAs(UnmanagedType.BStr)] String docTitle, [MarshalAs(UnmanagedType.BStr)] String docPath);
}
