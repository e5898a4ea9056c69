/*
 * The COM add-in class that SolidWorks loads. ConnectToSW stores the host, reads the add-in folder
 * and version, takes the default machine model, adds the command group and starts following
 * documents; DisconnectFromSW removes the command group and the event hooks. The host calls
 * Print3D and EnablePrint3D by name from the command item. Print3D exports the active part to STL,
 * builds fresh profiles, the page and the viewer, and blocks editing of the part. Every document
 * event leads to AttachEventsToAllDocuments, which gives each part or drawing one
 * DocumentEventHandler in openDocs, keyed by the document.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

using SolidWorksTools;

namespace SwAddin3Dwox
{
    /// <summary>
    /// The add-in the host loads: it registers the "Print 3D" command, follows the open documents and
    /// holds the state that the page, the viewer and the printer classes share.
    /// </summary>
    [Guid("6A3F2B1E-2C4D-4E8F-9A1B-3C5D7E9F1A2B"), ComVisible(true)]
    [SwAddin(Description = "Prepares the part for 3D printing", Title = "Print 3D", LoadAtStartup = true)]
    public class SwAddin : ISwAddin
    {
        #region Local Variables
        ISldWorks iSwApp = null;
        ICommandManager iCmdMgr = null;
        int addinID = 0;
        SldWorks SwEventPtr = null;
        /// <summary>
        /// Maps each followed ModelDoc2 to its DocumentEventHandler; entries leave the table only
        /// through DetachModelEventHandler.
        /// </summary>
        Hashtable openDocs = new Hashtable();
        /// <summary>
        /// Read by EnablePrint3D: while this is true, the Print 3D command is disabled.
        /// </summary>
        bool systemBlocked = false;

        /// <summary>
        /// Identifies the command group to the command manager both when it is created and when it
        /// is removed, so the two calls must use the same value.
        /// </summary>
        public const int mainCmdGroupID = 5;
        public const int mainItemID1 = 0;
        #endregion

        #region Shared state
        public PrintPMP Pmp;
        public STLViewer stlViewer;
        public MachineProfile machineProfile;
        public SliceProfile sliceProfile;
        public SliceProfile a_sliceProfile;
        public GcodeRecast gcodeRecast = new GcodeRecast();

        public string currentPath;
        public string currentVersion;
        public string mModel;
        public string docTitleWithoutExtension;
        public string TempDirectory;
        public string saveFileWithoutExtension;

        public int mCurrentIdx = -1;
        public string mConnType;
        public string mPrinterID;

        public string defaultMachineProfileFilePath
        {
            // For example, with the add-in in folder addin and mModel M1, this gives
            // addin\profile\M1\machine_setting_value.ini.
            get { return currentPath + "\\profile\\" + mModel + "\\machine_setting_value.ini"; }
        }
        #endregion

        public ISldWorks SwApp
        {
            get { return iSwApp; }
        }

        public Hashtable OpenDocs
        {
            get { return openDocs; }
        }

        #region ISwAddin
        public bool ConnectToSW(object ThisSW, int cookie)
        {
            iSwApp = (ISldWorks)ThisSW;
            addinID = cookie;
            // Registers this object as the target of the callbacks named in the command item,
            // Print3D and EnablePrint3D.
            iSwApp.SetAddinCallbackInfo(0, this, addinID);

            currentPath = Path.GetDirectoryName(typeof(SwAddin).Assembly.Location);
            currentVersion = typeof(SwAddin).Assembly.GetName().Version.ToString(3);
            MachineProfile defaultMachine = new MachineProfile();
            defaultMachine.SetProfileDataDefault();
            // mModel picks the profile folder used by every later profile path; here it is set to
            // the default machine's model.
            mModel = defaultMachine.machine_model;

            iCmdMgr = iSwApp.GetCommandManager(cookie);
            AddCommandMgr();

            // The SldWorks class type carries the host's events. AttachEventHandlers uses
            // SwEventPtr, so this assignment must come first.
            SwEventPtr = (SldWorks)iSwApp;
            AttachEventHandlers();

            new VersionCheck(this).startCheck();
            return true;
        }

        public bool DisconnectFromSW()
        {
            // These calls come before the references are set to null, because they still use
            // iCmdMgr and SwEventPtr.
            RemoveCommandMgr();
            DetachEventHandlers();

            iCmdMgr = null;
            SwEventPtr = null;
            iSwApp = null;
            return true;
        }
        #endregion

        #region UI Methods
        public void AddCommandMgr()
        {
            int errors = 0;
            CommandGroup cmdGroup = iCmdMgr.CreateCommandGroup2(mainCmdGroupID, "Print 3D", "Print 3D", "Prepare the part for 3D printing", -1, true, ref errors);
            // Combining both flags lets the single item appear in the menu and on the toolbar.
            int menuToolbarOption = (int)(swCommandItemType_e.swMenuItem | swCommandItemType_e.swToolbarItem);
            // The two strings after the image index name the methods the host calls back on this
            // object: one to run the command and one to decide whether it is enabled.
            cmdGroup.AddCommandItem2("Print 3D", -1, "Print the active part", "Print 3D", 0, "Print3D", "EnablePrint3D", mainItemID1, menuToolbarOption);
            cmdGroup.HasToolbar = true;
            cmdGroup.HasMenu = true;
            cmdGroup.Activate();
        }

        public void RemoveCommandMgr()
        {
            iCmdMgr.RemoveCommandGroup(mainCmdGroupID);
        }

        /// <summary>
        /// The viewer blocks the add-in's commands while it works.
        /// </summary>
        public void blockSystem(bool block)
        {
            systemBlocked = block;
        }

        public int EnablePrint3D()
        {
            // 1 enables the command and 0 disables it.
            return systemBlocked ? 0 : 1;
        }

        /// <summary>
        /// Exports the active part to STL in the temp folder, shows it in the "3D Viewer" tab and opens
        /// the "Print 3D" page; the part stays blocked until the page closes.
        /// </summary>
        public void Print3D()
        {
            ModelDoc2 swModel = (ModelDoc2)iSwApp.IActiveDoc2;
            // GetType here is the document's ModelDoc2 type code, not the .NET type, which is why
            // it is compared with swDocPART.
            if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocPART)
            {
                iSwApp.SendMsgToUser("Please open a part to print.");
                return;
            }

            docTitleWithoutExtension = Path.GetFileNameWithoutExtension(swModel.GetTitle());
            // GetTempPath ends with a separator; TempDirectory is stored without it, and
            // Path.Combine adds one back for the save name.
            TempDirectory = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
            // For example, a part titled Bracket.SLDPRT gives the name Bracket, so the export goes
            // to Bracket.STL in the temp folder.
            saveFileWithoutExtension = Path.Combine(TempDirectory, docTitleWithoutExtension);

            int errors = 0;
            int warnings = 0;
            // The silent option keeps the host from prompting the user. If the export fails, the
            // method stops before any profile or window is built.
            if (!swModel.Extension.SaveAs(saveFileWithoutExtension + ".STL", (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings))
            {
                iSwApp.SendMsgToUser("Cannot export the part to STL.");
                return;
            }

            machineProfile = new MachineProfile();
            // Defaults are set before the file is loaded, the same order that LoadMaterialProfile
            // uses.
            machineProfile.SetProfileDataDefault();
            machineProfile.LoadMachineProfile(defaultMachineProfileFilePath);
            sliceProfile = LoadMaterialProfile();
            // Two separate objects are loaded from the same file, so a change made to one does not
            // reach the other.
            a_sliceProfile = LoadMaterialProfile();

            // Both objects are stored on the add-in before the calls that follow run.
            Pmp = new PrintPMP(this);
            stlViewer = new STLViewer(this);
            Pmp.UpdateMachineProfileToPMPcontroller();
            stlViewer.LoadModelFile(saveFileWithoutExtension + ".STL");

            Pmp.Show();
            Pmp.setPrinterInfo(Pmp.printerValue.CurrentSelection);
            // swModifyBlock stops the user from editing the part while the print is being
            // prepared.
            swModel.SetBlockingState((int)swBlockingStates_e.swModifyBlock);
        }

        SliceProfile LoadMaterialProfile()
        {
            SliceProfile profile = new SliceProfile();
            profile.SetProfileDataDefault();
            // The file name depends on filament_material as it stands after the defaults are set;
            // for example, material PLA with model M1 reads
            // profile\M1\profile_setting_value_PLA.ini.
            profile.LoadSliceProfile(currentPath + "\\profile\\" + mModel + "\\profile_setting_value_" + profile.filament_material + ".ini");
            return profile;
        }

        /// <summary>
        /// The material index is the position in the machine profile's available_material_list.
        /// </summary>
        public int getMaterialIndexFromString(string material)
        {
            // Returns -1 when the material is not in the list.
            return machineProfile.available_material_list.IndexOf(material);
        }

        public string getMaterialStringFromIndex(int index)
        {
            // An out-of-range index, including the -1 that getMaterialIndexFromString can return,
            // gives an empty string.
            if (index < 0 || index >= machineProfile.available_material_list.Count)
                return "";
            return machineProfile.available_material_list[index];
        }
        #endregion

        #region Event Methods
        public bool AttachEventHandlers()
        {
            // Every one of these handlers rescans all documents, so any of these events picks up
            // documents and views that are not yet joined.
            SwEventPtr.ActiveDocChangeNotify += OnDocChange;
            SwEventPtr.DocumentLoadNotify2 += OnDocLoad;
            SwEventPtr.FileNewNotify2 += OnFileNew;
            SwEventPtr.ActiveModelDocChangeNotify += OnModelChange;
            SwEventPtr.FileOpenPostNotify += FileOpenPostNotify;
            AttachEventsToAllDocuments();
            return true;
        }

        public bool DetachEventHandlers()
        {
            SwEventPtr.ActiveDocChangeNotify -= OnDocChange;
            SwEventPtr.DocumentLoadNotify2 -= OnDocLoad;
            SwEventPtr.FileNewNotify2 -= OnFileNew;
            SwEventPtr.ActiveModelDocChangeNotify -= OnModelChange;
            SwEventPtr.FileOpenPostNotify -= FileOpenPostNotify;

            // The values are copied first because each handler's DetachEventHandlers removes its
            // own entry from openDocs through DetachModelEventHandler, which would break a foreach
            // over the table itself.
            DocumentEventHandler[] handlers = new DocumentEventHandler[openDocs.Count];
            openDocs.Values.CopyTo(handlers, 0);
            foreach (DocumentEventHandler docHandler in handlers)
            {
                docHandler.DetachEventHandlers();
            }
            return true;
        }

        public void AttachEventsToAllDocuments()
        {
            ModelDoc2 modDoc = (ModelDoc2)iSwApp.GetFirstDocument();
            while (modDoc != null)
            {
                // A known document is not joined again, but its views are rescanned, because a new
                // window on the document adds a model view.
                if (!openDocs.Contains(modDoc))
                {
                    AttachModelDocEventHandler(modDoc);
                }
                else
                {
                    ((DocumentEventHandler)openDocs[modDoc]).ConnectModelViews();
                }
                modDoc = (ModelDoc2)modDoc.GetNext();
            }
        }

        public bool AttachModelDocEventHandler(ModelDoc2 modDoc)
        {
            if (modDoc == null)
                return false;

            DocumentEventHandler docHandler = null;
            if (!openDocs.Contains(modDoc))
            {
                // Only parts and drawings get a handler. Any other type returns false without
                // entering openDocs, so it is tried again on every later scan.
                switch (modDoc.GetType())
                {
                    case (int)swDocumentTypes_e.swDocPART:
                        docHandler = new PartEventHandler(modDoc, this);
                        break;
                    case (int)swDocumentTypes_e.swDocDRAWING:
                        docHandler = new DrawingEventHandler(modDoc, this);
                        break;
                    default:
                        return false;
                }
                // Events are joined before the entry is added. A document that is already in the
                // table is left alone and still counts as success.
                docHandler.AttachEventHandlers();
                openDocs.Add(modDoc, docHandler);
            }
            return true;
        }

        public bool DetachModelEventHandler(ModelDoc2 modDoc)
        {
            // Hashtable.Remove does nothing when the key is not present.
            openDocs.Remove(modDoc);
            return true;
        }

        public int OnDocChange()
        {
            AttachEventsToAllDocuments();
            return 0;
        }

        public int OnDocLoad(string docTitle, string docPath)
        {
            AttachEventsToAllDocuments();
            return 0;
        }

        public int OnFileNew(object newDoc, int docType, string templateName)
        {
            AttachEventsToAllDocuments();
            return 0;
        }

        public int OnModelChange()
        {
            AttachEventsToAllDocuments();
            return 0;
        }

        public int FileOpenPostNotify(string FileName)
        {
            AttachEventsToAllDocuments();
            return 0;
        }
        #endregion
    }
}
