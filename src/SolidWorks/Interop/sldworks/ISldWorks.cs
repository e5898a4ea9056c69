/*
 * Declares a COM-imported interface to the host application object. Through it, managed code reads
 * the active or first document, shows messages, opens property pages and task panes, gets the
 * command manager, and reads or moves the main frame window. Each member is bound by its DispId.
 */
using SolidWorks.Interop.sldworks;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
	[ComImport]
	[Guid("83A33D22-27C5-11CE-BFD4-00400513BB57")]
	public interface ISldWorks
	{
		object ActiveDoc
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(5)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Frame();

		[DispId(85)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetFirstDocument();

		[DispId(76)]
		int SendMsgToUser2([In][MarshalAs(UnmanagedType.BStr)] string Message, [In] int Icon, [In] int Buttons);

		[DispId(4)]
		void SendMsgToUser([In][MarshalAs(UnmanagedType.BStr)] string Message);

		/// <summary>
		/// Errors is passed in and out by reference, so the caller supplies an int variable and
		/// reads back whatever the host writes into it. The activated document comes back as an
		/// untyped IDispatch object.
		/// </summary>
		[DispId(91)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object ActivateDoc2([In][MarshalAs(UnmanagedType.BStr)] string Name, [In] bool Silent, [In][Out] ref int Errors);

		/// <summary>
		/// Takes an int Cookie of the same type that ConnectToSW receives, alongside an IDispatch
		/// callback object.
		/// </summary>
		[DispId(146)]
		bool SetAddinCallbackInfo([In] int ModuleHandle, [In][MarshalAs(UnmanagedType.IDispatch)] object AddinCallbacks, [In] int Cookie);

		[DispId(45)]
		void SetUserPreferenceToggle([In] int UserPreferenceValue, [In] bool OnFlag);

		[DispId(51)]
		bool SetUserPreferenceIntegerValue([In] int UserPreferenceValue, [In] int Value);

		/// <summary>
		/// Unlike ActiveDoc, which yields a raw IDispatch object, this returns a typed ModelDoc2
		/// interface reference.
		/// </summary>
		ModelDoc2 IActiveDoc2
		{
			[DispId(156)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(163)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreatePropertyManagerPage([In][MarshalAs(UnmanagedType.BStr)] string Title, [In] int Options, [In][MarshalAs(UnmanagedType.IDispatch)] object Handler, [In][Out] ref int Errors);

		[DispId(219)]
		[return: MarshalAs(UnmanagedType.Interface)]
		TaskpaneView CreateTaskpaneView2([In][MarshalAs(UnmanagedType.BStr)] string Bitmap, [In][MarshalAs(UnmanagedType.BStr)] string ToolTip);

		[DispId(220)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandManager GetCommandManager([In] int Cookie);

		/// <summary>
		/// A COM property's get and put share one dispatch id, so both accessors use 232; the frame
		/// properties below follow the same pattern with 258 to 261.
		/// </summary>
		bool TaskPaneIsPinned
		{
			[DispId(232)]
			get;
			[DispId(232)]
			[param: In]
			set;
		}

		int FrameLeft
		{
			[DispId(258)]
			get;
			[DispId(258)]
			[param: In]
			set;
		}

		int FrameTop
		{
			[DispId(259)]
			get;
			[DispId(259)]
			[param: In]
			set;
		}

		int FrameWidth
		{
			[DispId(260)]
			get;
			[DispId(260)]
			[param: In]
			set;
		}

		int FrameHeight
		{
			[DispId(261)]
			get;
			[DispId(261)]
			[param: In]
			set;
		}
	}
}
