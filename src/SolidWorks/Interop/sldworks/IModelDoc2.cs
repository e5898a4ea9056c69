using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
	/// <summary>
	/// Provides access to model-specific methods and data.
	/// </summary>
	[ComImport, Guid("B90793FB-EF3D-4B80-A5C4-99959CDB6CEB")]
	public interface IModelDoc2
	{
		/// <summary>
		/// Gets the title of this model.
		/// </summary>
		[DispId(65607)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTitle();

		/// <summary>
		/// GetType
		/// </summary>
		[DispId(65609)]
		int GetType();

		/// <summary>
		/// SetBlockingState
		/// </summary>
		[DispId(65904)]
		void SetBlockingState([In] int StateIn);

		/// <summary>
		/// ResetBlockingState
		/// </summary>
		[DispId(65905)]
		void ResetBlockingState();

		/// <summary>
		/// Gets the first model view in this model.
		/// </summary>
		[DispId(65982)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetFirstModelView();

		/// <summary>
		/// GetNext
		/// </summary>
		[DispId(65985)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetNext();

		/// <summary>
		/// GetBlockingState
		/// </summary>
		[DispId(66122)]
		int GetBlockingState();

		/// <summary>
		/// ClearSelection2
		/// </summary>
		[DispId(66263)]
		void ClearSelection2([In] bool All);

		/// <summary>
		/// Gets the ModelViewManager for this model.
		/// </summary>
		ModelViewManager ModelViewManager { [return: MarshalAs(UnmanagedType.Interface)] [DispId(66305)] get; }

		/// <summary>
		/// Gets the ModelDocExtension object of this model.
		/// </summary>
		ModelDocExtension Extension { [return: MarshalAs(UnmanagedType.Interface)] [DispId(66306)] get; }
	}
}
