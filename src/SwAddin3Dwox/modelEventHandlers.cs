/*
 * Per-document and per-view event callbacks for the add-in. The part and drawing handlers wrap a
 * ModelDoc2 through the DocumentEventHandler base and narrow its document to the specific
 * interface. DocView receives view events for a handler passed in as its parent. Every callback
 * shown returns 0, and only the two document OnDestroy methods take any action.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorksTools;

namespace SwAddin3Dwox
{
    public class PartEventHandler : DocumentEventHandler
    {
        #region Local Variables
        PartDoc doc;
        #endregion

        #region Constructor
        public PartEventHandler(ModelDoc2 modDoc, SwAddin addin) : base(modDoc, addin)
        {
            // The cast of the base class's document to PartDoc fails if a ModelDoc2 that is not a
            // part is passed in.
            doc = (PartDoc)document;
        }
        #endregion

        #region ModelDoc Event Methods
        public int OnDestroy()
        {
            DetachEventHandlers();  //Be sure to call this so that all events are detached
            return 0;
        }

        /// <summary>
        /// Selection changes are accepted with no action.
        /// </summary>
        public int OnNewSelection()
        {
            return 0;
        }
        #endregion
    }

    public class DrawingEventHandler : DocumentEventHandler
    {
        //Drawings have no unique events.
        #region Local Variables
        DrawingDoc doc;
        #endregion

        #region Constructor
        public DrawingEventHandler(ModelDoc2 modDoc, SwAddin addin) : base(modDoc, addin)
        {
            // The same narrowing as the part handler, here to DrawingDoc.
            doc = (DrawingDoc)document;
        }
        #endregion

        #region ModelDoc Event Methods
        public int OnDestroy()
        {
            DetachEventHandlers();  //Be sure to call this so that all events are detached
            return 0;
        }

        public int OnNewSelection()
        {
            return 0;
        }
        #endregion
    }

    public class DocView
    {
        #region Local Variables
        ISldWorks iSwApp;
        SwAddin userAddin;
        ModelView mView;
        DocumentEventHandler parent;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the add-in, its SwApp, the view cast to ModelView and the owning document
        /// handler. None of these are read by the callbacks shown.
        /// </summary>
        public DocView(SwAddin addin, IModelView mv, DocumentEventHandler doc)
        {
            userAddin = addin;
            mView = (ModelView)mv;
            iSwApp = userAddin.SwApp;
            parent = doc;
        }
        #endregion

        #region Event Methods
        public int OnDestroy(int destroyType)
        {
            // The hidden and destroyed notify types, and any other value, all lead to the same 0
            // result.
            switch ((swDestroyNotifyType_e)destroyType)
            {
                case swDestroyNotifyType_e.swDestroyNotifyHidden:
                    {
                        return 0;
                    }
                case swDestroyNotifyType_e.swDestroyNotifyDestroy:
                    {
                        return 0;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Repaint notifications are accepted with no drawing done.
        /// </summary>
        public int OnRepaint(int repaintType)
        {
            return 0;
        }
        #endregion
    }
}
