/*
 * Declares COM-imported interfaces for property-page controls (window-from-handle host, combo box,
 * check box, number box and option button), plus the event interface a page handler implements and
 * the add-in entry interface. The control interfaces are reached by DispId. The host calls the
 * handler's methods with a control Id to report events, and some of those methods return a bool or
 * int back to it.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
	[ComImport()]
	[Guid("2B55C90A-BCDF-48FB-A3AF-03E120F8E4F3")]
	public interface IPropertyManagerPageWindowFromHandle
	{
		int Height
		{
			[DispId(1)]
			get;
			[DispId(1)]
			[param: In]
			set;
		}

		[DispId(2)]
		bool SetWindowHandle([In] int WindowHandle);
	}

	[ComImport()]
	[Guid("0BD2BA62-18C5-11D5-AF24-00C04F603FAF")]
	public interface IPropertyManagerPageCombobox
	{
		/// <summary>
		/// Texts is marshaled as a VARIANT, so a managed array such as string[] arrives as a
		/// SAFEARRAY inside it.
		/// </summary>
		[DispId(196609)]
		void AddItems([In][MarshalAs(UnmanagedType.Struct)]
		object Texts);

		[DispId(196611)]
		void Clear();

		/// <summary>
		/// Typed as short, so a selected index must fit in 16 bits.
		/// </summary>
		short CurrentSelection
		{
			[DispId(196612)]
			get;
			[DispId(196612)]
			[param: In]
			set;
		}
	}

	[ComImport()]
	[Guid("EBBD7B5A-170D-11D5-AF24-00C04F603FAF")]
	public interface IPropertyManagerPageCheckbox
	{
		bool Checked
		{
			[DispId(196609)]
			get;
			[DispId(196609)]
			[param: In]
			set;
		}
	}

	[ComImport()]
	[Guid("96567554-1EDA-11D5-AF25-00C04F603FAF")]
	public interface IPropertyManagerPageNumberbox
	{
		double Value
		{
			[DispId(196609)]
			get;
			[DispId(196609)]
			[param: In]
			set;
		}

		int Style
		{
			[DispId(196611)]
			get;
			[DispId(196611)]
			[param: In]
			set;
		}

		[DispId(196621)]
		void SetRange2([In] int Units, [In] double Minimum, [In] double Maximum, [In] bool Inclusive, [In] double Increment, [In] double FastIncr, [In] double SlowIncr);

		int DisplayedUnit
		{
			[DispId(196623)]
			get;
			[DispId(196623)]
			[param: In]
			set;
		}
	}

	[ComImport()]
	[Guid("3A66C296-17CE-11D5-AF24-00C04F603FAF")]
	public interface IPropertyManagerPageOption
	{
		bool Checked
		{
			[DispId(196609)]
			get;
			[DispId(196609)]
			[param: In]
			set;
		}
	}
}

namespace SolidWorks.Interop.swpublished
{
	/// <summary>
	/// Being IUnknown-based, this interface is called through its vtable, so each method's position
	/// here fixes its slot; reordering, inserting or removing members would make the host invoke
	/// the wrong method.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	[Guid("46BB87B4-AFF4-4E3F-B77E-B459356F660C")]
	public interface IPropertyManagerPage2Handler9
	{
		void AfterActivation();

		void OnClose([In] int Reason);

		void AfterClose();

		bool OnHelp();

		bool OnPreviousPage();

		bool OnNextPage();

		bool OnPreview();

		void OnWhatsNew();

		void OnUndo();

		void OnRedo();

		bool OnTabClicked([In] int Id);

		void OnGroupExpand([In] int Id, [In] bool Expanded);

		void OnGroupCheck([In] int Id, [In] bool Checked);

		void OnCheckboxCheck([In] int Id, [In] bool Checked);

		void OnOptionCheck([In] int Id);

		void OnButtonPress([In] int Id);

		void OnTextboxChanged([In] int Id, [In][MarshalAs(UnmanagedType.BStr)]
		string Text);

		void OnNumberboxChanged([In] int Id, [In] double Value);

		void OnComboboxEditChanged([In] int Id, [In][MarshalAs(UnmanagedType.BStr)]
		string Text);

		void OnComboboxSelectionChanged([In] int Id, [In] int Item);

		void OnListboxSelectionChanged([In] int Id, [In] int Item);

		void OnSelectionboxFocusChanged([In] int Id);

		void OnSelectionboxListChanged([In] int Id, [In] int Count);

		void OnSelectionboxCalloutCreated([In] int Id);

		void OnSelectionboxCalloutDestroyed([In] int Id);

		/// <summary>
		/// ItemText is passed in and out by reference, so the handler can read the incoming string
		/// and write a new one back, while the bool result goes to the host.
		/// </summary>
		bool OnSubmitSelection([In] int Id, [In][MarshalAs(UnmanagedType.IDispatch)]
		object Selection, [In] int SelType, [Out][In][MarshalAs(UnmanagedType.BStr)]
		ref string ItemText);

		int OnActiveXControlCreated([In] int Id, [In] bool Status);

		void OnSliderPositionChanged([In] int Id, [In] double Value);

		void OnSliderTrackingCompleted([In] int Id, [In] double Value);

		bool OnKeystroke([In] int Wparam, [In] int Message, [In] int Lparam, [In] int Id);

		void OnPopupMenuItem([In] int Id);

		void OnPopupMenuItemUpdate([In] int Id, [In] ref int retval);

		void OnGainedFocus([In] int Id);

		void OnLostFocus([In] int Id);

		int OnWindowFromHandleControlCreated([In] int Id, [In] bool Status);

		void OnListboxRMBUp([In] int Id, [In] int PosX, [In] int PosY);

		void OnNumberBoxTrackingCompleted([In] int Id, [In] double Value);
	}
	/// <summary>
	/// Follows the same vtable-order rule as the handler interface; ConnectToSW receives the host
	/// object as IDispatch together with an int Cookie.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	[Guid("DA306A0D-EAC5-4406-8610-B1DA805D9270")]
	public interface ISwAddin
	{
		bool ConnectToSW([In][MarshalAs(UnmanagedType.IDispatch)]
		object ThisSW, [In] int Cookie);

		bool DisconnectFromSW();
	}
}
