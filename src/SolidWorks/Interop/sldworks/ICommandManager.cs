using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
	/// <summary>
	/// Provides access to methods that create and use named command menu items.
	/// </summary>
	[ComImport, Guid("F61069CF-2E42-4AC4-A517-6A95B79E45EE")]
	public interface ICommandManager
	{
		/// <summary>
		/// Removes the specified command group.
		/// </summary>
		[DispId(2)]
		bool RemoveCommandGroup([In] int UserID);

		/// <summary>
		/// Gets the specified command tab in the document pane.
		/// </summary>
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandTab GetCommandTab([In] int DocumentType, [In, MarshalAs(UnmanagedType.BStr)] string TabName);

		/// <summary>
		/// Adds a command tab to the document pane.
		/// </summary>
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandTab AddCommandTab([In] int DocumentType, [In, MarshalAs(UnmanagedType.BStr)] string TabName);

		/// <summary>
		/// Removes the specified command tab from the document pane.
		/// </summary>
		[DispId(13)]
		bool RemoveCommandTab([In, MarshalAs(UnmanagedType.Interface)] CommandTab TabToRemove);

		/// <summary>
		/// Creates a command group.
		/// </summary>
		[DispId(14)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandGroup CreateCommandGroup2([In] int UserID, [In, MarshalAs(UnmanagedType.BStr)] string Title, [In, MarshalAs(UnmanagedType.BStr)] string ToolTip, [In, MarshalAs(UnmanagedType.BStr)] string Hint, [In] int Position, [In] bool IgnorePreviousVersion, [In, Out] ref int Errors);

		/// <summary>
		/// Gets users from the specified user group that is within the registry.
		/// </summary>
		[DispId(21)]
		bool GetGroupDataFromRegistry([In] int UserGroupId, [Out, MarshalAs(UnmanagedType.Struct)] out Object UserIDs);
	}
}
