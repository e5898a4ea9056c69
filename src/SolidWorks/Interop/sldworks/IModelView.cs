using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
	/// <summary>
	/// Provides methods for updating model views.
	/// </summary>
	[ComImport, Guid("83A33D4C-27C5-11CE-BFD4-00400513BB57")]
	public interface IModelView
	{
		/// <summary>
		/// GetNext
		/// </summary>
		[DispId(45)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetNext();
	}
}
