/*
 * Embeds the viewer control as a tab in the active document's model view manager and routes the
 * control's events to this class's handlers.
 */
using SolidWorks.Interop.sldworks;

namespace SwAddin3Dwox
{
    public partial class STLViewer
    {
        //==========================================================================================
        // Function name	: CreateModelView
        // Description     	: add the "3D Viewer" tab to the active part and join the viewer's events
        //==========================================================================================
        public void CreateModelView()
        {
            iSwApp = userAddin.SwApp;
            printPage = userAddin.Pmp;

            ModelDoc2 swModel = (ModelDoc2)iSwApp.IActiveDoc2;
            m_ModelViewMgr = swModel.ModelViewManager;
            // The control is created from the ProgId STLViewer64.STLViewer64 and cast to the
            // STLViewer64Lib class.
            viewer = (STLViewer64Lib.STLViewer64)m_ModelViewMgr.AddControl3(stlViewerName, "STLViewer64.STLViewer64", "", true);

            // Hooking the events here, before a model is loaded into the viewer, lets the load
            // signals reach this class.
            viewer.VolumeSelected += UpdateInform;
            viewer.ChangeRotateValue += ChangeRotateValue;
            viewer.SetAllMenuEnabled += setAllMenuEnabled;
            viewer.updateSignal += UpdateSelected;
        }
    }
}
