// Stand-in for the SolidWorks API's document and application types (SolidWorks.Interop.sldworks), which
// this add-in links but which cannot be had here: plain interfaces with the members the add-in calls.
// The SolidWorks stand-in (stubs/SolidWorks/Host) implements them.
namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Only five application events are declared here, while SolidWorks' DSldWorksEvents_Event has
    /// many more.
    /// </summary>
    public interface DSldWorksEvents_Event
    {
        event DSldWorksEvents_ActiveDocChangeNotifyEventHandler ActiveDocChangeNotify;
        event DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler ActiveModelDocChangeNotify;
        event DSldWorksEvents_DocumentLoadNotify2EventHandler DocumentLoadNotify2;
        event DSldWorksEvents_FileNewNotify2EventHandler FileNewNotify2;
        event DSldWorksEvents_FileOpenPostNotifyEventHandler FileOpenPostNotify;
    }

    public interface SldWorks : ISldWorks, DSldWorksEvents_Event
    {
    }

    public interface ModelDoc2 : IModelDoc2
    {
    }

    public interface DPartDocEvents_Event
    {
        event DPartDocEvents_DestroyNotifyEventHandler DestroyNotify;
        event DPartDocEvents_NewSelectionNotifyEventHandler NewSelectionNotify;
    }

    public interface PartDoc : DPartDocEvents_Event
    {
    }

    public interface DDrawingDocEvents_Event
    {
        event DDrawingDocEvents_DestroyNotifyEventHandler DestroyNotify;
        event DDrawingDocEvents_NewSelectionNotifyEventHandler NewSelectionNotify;
    }

    public interface DrawingDoc : DDrawingDocEvents_Event
    {
    }

    public interface DModelViewEvents_Event
    {
        event DModelViewEvents_DestroyNotify2EventHandler DestroyNotify2;
        event DModelViewEvents_RepaintNotifyEventHandler RepaintNotify;
    }

    public interface ModelView : IModelView, DModelViewEvents_Event
    {
    }

    public interface ModelViewManager
    {
        object AddControl3(string Name, string ControlName, string BstrLicKey, bool SplitWindow);
        bool DeleteControlTab(string Name);
        bool ActivateModelTab();
    }

    public interface ModelDocExtension
    {
        bool SaveAs(string Name, int Version, int Options, object ExportData, ref int Errors, ref int Warnings);
    }

    public interface TaskpaneView
    {
    }
}
