/*
 * Connects a document's own events to this handler and each of its model views to a new DocView,
 * and disconnects them again. AttachEventHandlers picks the part or drawing event set from the
 * handler's runtime type, then calls ConnectModelViews. ConnectModelViews can be called again
 * later, and the openModelViews table stops it from joining a view twice. DetachEventHandlers
 * undoes both and then asks the add-in to drop the document from its openDocs table.
 */
using System.Collections;

using SolidWorks.Interop.sldworks;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Joins a part or drawing handler and a DocView for each of its model views to their events,
    /// and takes them off again when the document closes or the add-in unloads.
    /// </summary>
    public class DocumentEventHandler
    {
        protected ISldWorks iSwApp;
        protected ModelDoc2 document;
        protected SwAddin userAddin;
        /// <summary>
        /// Keyed by the model view object, with its DocView as the value; it keeps the delegates so
        /// that DetachEventHandlers can remove exactly the ones that were added.
        /// </summary>
        protected Hashtable openModelViews = new Hashtable();

        public DocumentEventHandler(ModelDoc2 modDoc, SwAddin addin)
        {
            document = modDoc;
            userAddin = addin;
            iSwApp = addin.SwApp;
        }

        public bool AttachEventHandlers()
        {
            // A handler that is neither a PartEventHandler nor a DrawingEventHandler joins no
            // document events here, only view events.
            PartEventHandler part = this as PartEventHandler;
            if (part != null)
            {
                ((PartDoc)document).DestroyNotify += part.OnDestroy;
                ((PartDoc)document).NewSelectionNotify += part.OnNewSelection;
            }
            DrawingEventHandler drawing = this as DrawingEventHandler;
            if (drawing != null)
            {
                ((DrawingDoc)document).DestroyNotify += drawing.OnDestroy;
                ((DrawingDoc)document).NewSelectionNotify += drawing.OnNewSelection;
            }
            ConnectModelViews();
            return true;
        }

        public bool ConnectModelViews()
        {
            IModelView mView = (IModelView)document.GetFirstModelView();
            while (mView != null)
            {
                // Skipping known views means a repeated call, as the add-in makes on every
                // document change, adds only the views that are new.
                if (!openModelViews.Contains(mView))
                {
                    DocView dView = new DocView(userAddin, mView, this);
                    ((ModelView)mView).DestroyNotify2 += dView.OnDestroy;
                    ((ModelView)mView).RepaintNotify += dView.OnRepaint;
                    openModelViews.Add(mView, dView);
                }
                mView = (IModelView)mView.GetNext();
            }
            return true;
        }

        public bool DetachEventHandlers()
        {
            PartEventHandler part = this as PartEventHandler;
            if (part != null)
            {
                ((PartDoc)document).DestroyNotify -= part.OnDestroy;
                ((PartDoc)document).NewSelectionNotify -= part.OnNewSelection;
            }
            DrawingEventHandler drawing = this as DrawingEventHandler;
            if (drawing != null)
            {
                ((DrawingDoc)document).DestroyNotify -= drawing.OnDestroy;
                ((DrawingDoc)document).NewSelectionNotify -= drawing.OnNewSelection;
            }
            foreach (DictionaryEntry entry in openModelViews)
            {
                DocView dView = (DocView)entry.Value;
                ((ModelView)entry.Key).DestroyNotify2 -= dView.OnDestroy;
                ((ModelView)entry.Key).RepaintNotify -= dView.OnRepaint;
            }
            // Clearing after the loop, not inside it, avoids changing the Hashtable while foreach
            // is enumerating it.
            openModelViews.Clear();
            // Removes this document's entry from the add-in's openDocs, so the add-in creates a
            // fresh handler if it meets the document again.
            userAddin.DetachModelEventHandler(document);
            return true;
        }
    }
}
