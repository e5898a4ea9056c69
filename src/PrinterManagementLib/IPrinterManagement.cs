/*
 * Declares a late-bound COM dispatch interface to a printer-management object: because it is
 * marked InterfaceIsIDispatch, each call is routed through IDispatch by the DispId attached to the
 * method, not by its position in the interface. Strings cross the boundary as BSTRs, and results
 * come back as bool, int or string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrinterManagementLib
{
	/// <summary>
	/// Provides access to printer management operations.
	/// </summary>
	[ComImport, Guid("2B8BA80A-284E-48F8-A28B-D7B422C0C1B0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPrinterManagement
	{
		/// <summary>
		/// Takes a connection type, an id and a default path, all as BSTR strings.
		/// </summary>
		[PreserveSig]
		[DispId(53)]
		void setGlobal([In, MarshalAs(UnmanagedType.BStr)] string p_pConnType, [In, MarshalAs(UnmanagedType.BStr)] string p_pId, [In, MarshalAs(UnmanagedType.BStr)] string p_defaultPath);

		[PreserveSig]
		[DispId(54)]
		bool checkNetwork();

		[PreserveSig]
		[DispId(55)]
		bool checkConnection();

		[PreserveSig]
		[DispId(56)]
		bool checkCylarelMachine();

		[PreserveSig]
		[DispId(60)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getUserPrinterName();

		[PreserveSig]
		[DispId(61)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getModel();

		[PreserveSig]
		[DispId(62)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getStatus();

		[PreserveSig]
		[DispId(63)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getSecurityValue();

		[PreserveSig]
		[DispId(64)]
		int getFilaLength();

		[PreserveSig]
		[DispId(66)]
		int getFilaRemains();

		[PreserveSig]
		[DispId(67)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getFilaMaterial();

		[PreserveSig]
		[DispId(68)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getFilaColor();

		[PreserveSig]
		[DispId(69)]
		bool getOpenMaterial();

		/// <summary>
		/// The first three arguments are BSTR strings; the fourth is optional and marshalled as a
		/// VARIANT, so callers may pass any object or leave it out.
		/// </summary>
		[PreserveSig]
        [DispId(70)]
        void startFileTransfer([In, MarshalAs(UnmanagedType.BStr)] string p_pConnType, [In, MarshalAs(UnmanagedType.BStr)] string p_pFilePath, [In, MarshalAs(UnmanagedType.BStr)] string p_pId, [Optional, MarshalAs(UnmanagedType.Struct), In]  object p_pwd);

		[PreserveSig]
		[DispId(75)]
		void cancelPrint();

	}
}
