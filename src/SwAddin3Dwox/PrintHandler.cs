/*
 * Handles the events of the Print 3D property manager page. It keeps the paired easy-mode and
 * advanced-mode controls in step, writes combo and radio choices into the add-in's two slice
 * profiles, and applies rotation, scale and size edits to the selected volume in the STL viewer.
 * Slice saves the active profile to the recent-settings INI, exports the models and a thumbnail,
 * runs the slicer in a modal progress dialog and, on success, rebuilds the G-code with the
 * thumbnail beside the STL. GoPrint checks the model, printer and material, asks for confirmation,
 * optionally slices, then sends the G-code through a modal print dialog. The public m_PMP field
 * must be assigned before any page event arrives.
 */
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swpublished;
using System.Diagnostics;
using System.Windows.Forms;
using System;
using System.IO;
using GCodeViewer64Lib;
namespace SwAddin3Dwox
{
    /// <summary>
    /// SolidWorks calls these members as the user works the page, and nearly all non-empty handlers
    /// dereference both m_PMP and userAddin, so both must be ready before the page is shown.
    /// </summary>
    public class PrintHandler : IPropertyManagerPage2Handler9
    {
        /// <summary>
        /// Thrown from OnClose when printing after OK does not go ahead, so the close callback ends
        /// in a COM error instead of returning normally.
        /// </summary>
        public class notCloseException : System.Runtime.InteropServices.COMException
        {
            public notCloseException():base("Cannot close PropertyManage page", -2146828287)
            {
            }
        }
        public delegate void myCallBack();
        ISldWorks iSwApp;
        SwAddin userAddin;
        /// <summary>
        /// Both dialogs are created afresh on every print attempt; prtConfirm is still read after
        /// its dialog has closed, to take the password that will be sent.
        /// </summary>
        PrintConfirm        prtConfirm;
        PrintProcess        prtProcess;
        PrinterManagementLib.PrinterManagement prtManagement;
        /// <summary>
        /// Recreated on each Slice call; its success flag and gcodepath are read only after its
        /// modal dialog returns.
        /// </summary>
        SliceProgress slcProgress;
        /// <summary>
        /// Page object whose controls the handlers read and write; the constructor does not set it,
        /// so it is assigned from outside.
        /// </summary>
        public PrintPMP m_PMP;
        /// <summary>
        /// Holds the same instance as gcodeViewer, typed as a plain object; each successful preview
        /// replaces both.
        /// </summary>
        public object gcodeViewerObject;
        GCodeViewer64      gcodeViewer;
        
        /// <summary>
        /// Shared state of the two uniform checkboxes, passed as the last argument of the
        /// millimetre size calls in OnNumberboxChanged.
        /// </summary>
        public bool isUniform = true;
        
        /// <summary>
        /// Type that Activator.CreateInstance builds for the preview window; it must be
        /// GCodeViewer64 or derive from it, because the new object is cast to that type.
        /// </summary>
        public System.Type gcodeViewerType = typeof(GCodeViewer64);

        /// <summary>
        /// The page argument is not kept; only the add-in and its SolidWorks application are
        /// stored.
        /// </summary>
        public PrintHandler(SwAddin addin, IPropertyManagerPage2 pmp)
        {
            userAddin = addin;
            iSwApp =    userAddin.SwApp;
        }
        public void AfterClose()
        {
            // Runs once the page has closed and clears the blocking state of whichever document is
            // active then, which OnClose has just made the add-in's document.
            ModelDoc2 swModel;
            swModel = (ModelDoc2)iSwApp.IActiveDoc2;
            swModel.ResetBlockingState();
        }

        public void OnCheckboxCheck(int id, bool status)
        {            
            // Control 116 only shows a notice and has no other effect.
            if(id == 116)
            {
                MessageBox.Show("Checkbox changed.");
            }
            // Easy and advanced pages each have a uniform checkbox; whichever one fires, both are
            // set to the new state and isUniform follows, so the three never disagree.
            if(id == PrintPMP.uniformChkID || id == PrintPMP.a_uniformChkID)
            {
                m_PMP.uniformChk.Checked = status;
                m_PMP.a_uniformChk.Checked = status;
                isUniform = status;
            }
            
        }

        public void OnClose(int reason)
        {
           // OK first tries to print with slicing; when GoPrint returns false (a check failed,
           // confirmation was cancelled, slicing failed or an error was caught) the exception is
           // thrown before the cleanup below runs.
           if(reason == (int)swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay)
           {
               if (!GoPrint(true))
               {
                  throw new notCloseException();
               }
           }
            
            ModelDoc2 swModel;
            ModelViewManager swView;
            // For every other outcome the viewer's model view is removed, the add-in's document is
            // activated by title and its model tab is brought to the front.
            userAddin.stlViewer.DeleteModelView();
            {
                int errors = 0;
                iSwApp.ActivateDoc2(userAddin.docTitleWithoutExtension, false, ref errors);
                swModel = (ModelDoc2)iSwApp.IActiveDoc2;
                swView = swModel.ModelViewManager;
                swView.ActivateModelTab();
            }
            
        }

        public void OnComboboxEditChanged(int id, string text)
        {
        }

        public int OnActiveXControlCreated(int id, bool status)
        {
            return (-1);
        }

        public void OnComboboxSelectionChanged(int id, int item)
        {
            // Each setting has an easy control and an advanced control whose id starts with a_;
            // the branches below go by which one fired.
            if(id == PrintPMP.printerValueID || id == PrintPMP.a_printerValueID)
            {
                // The new printer index is copied to the twin combo so both tabs show the same
                // printer, then the printer information for that item is loaded.
                if(id == PrintPMP.printerValueID)
                {
                    m_PMP.a_printerValue.CurrentSelection = m_PMP.printerValue.CurrentSelection;
                }
                else if(id == PrintPMP.a_printerValueID)
                {
                    m_PMP.printerValue.CurrentSelection = m_PMP.a_printerValue.CurrentSelection;
                }

                m_PMP.setPrinterInfo(item);
                
            }
            else if (id == PrintPMP.materialValueID)
            {
                // A material choice reloads profile values for its own mode only: the easy combo
                // passes EASY, the advanced combo ADVANCED.
                m_PMP.SetProfileValueByMaterial(m_PMP.materialValue.CurrentSelection, (int)MODE.EASY);
            }
            else if (id == PrintPMP.a_materialValueID)
            {
                m_PMP.SetProfileValueByMaterial(m_PMP.a_materialValue.CurrentSelection, (int)MODE.ADVANCED);
            }
            else if (id == PrintPMP.a_InfillPatternValueID)
            {
                // Item index maps to pattern in list order: 0 automatic, 1 grid, 2 line, 3
                // concentric, 4 and 5 the two crystal patterns; any other index leaves the stored
                // value unchanged.
                if (item == 0)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.AUTOMATIC;
                }
                else if (item == 1)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.GRID;
                }
                else if (item == 2)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.LINE;
                }
                else if (item == 3)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.CONCENTRIC;
                }
                else if (item == 4)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.CRYSTAL_1;
                }
                else if (item == 5)
                {
                    userAddin.a_sliceProfile.fill_pattern.value = (double)INFILL_PATTERN.CRYSTAL_2;
                }
            }


            else if (id == PrintPMP.supportValueID)
            {
                // Easy-mode support goes into sliceProfile and advanced-mode support into
                // a_sliceProfile with the same mapping, 0 none, 1 touching build plate, 2
                // everywhere; other indices change nothing.
                if(item == 0)
                {
                    userAddin.sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.NONE;
                }
                else if(item == 1)
                {
                    userAddin.sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.TOUCHING_BUILDPLATE;
                }
                else if(item == 2)
                {
                    userAddin.sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.EVERYWHERE;
                }
            }
            else if (id == PrintPMP.a_supportValueID)
            {
                if (item == 0)
                {
                    userAddin.a_sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.NONE;
                }
                else if (item == 1)
                {
                    userAddin.a_sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.TOUCHING_BUILDPLATE;
                }
                else if (item == 2)
                {
                    userAddin.a_sliceProfile.support.value = (double)SUPPORT_GENERATION_TYPE.EVERYWHERE;
                }
            }
            else if (id == PrintPMP.a_platformAdhesionValueID)
            {
                // Adhesion is set only for the advanced profile: 0 none, 1 brim, 2 raft.
                if (item == 0)
                {
                    userAddin.a_sliceProfile.platform_adhesion.value = (double)PLATFORM_ADHESION.NONE;
                }
                else if (item == 1)
                {
                    userAddin.a_sliceProfile.platform_adhesion.value = (double)PLATFORM_ADHESION.BRIM;
                }
                else if (item == 2)
                {
                    userAddin.a_sliceProfile.platform_adhesion.value = (double)PLATFORM_ADHESION.RAFT;
                }
            }
        }

        public void OnGroupCheck(int id, bool status)
        {
        }

        public void OnGroupExpand(int id, bool status)
        {
        }

        public bool OnHelp()
        {
            // Opens the help page under the add-in folder with the shell's default handler and
            // reports the help request as handled.
            Process.Start(userAddin.currentPath + "\\help\\help.html");
            return true;
        }

        public void OnButtonPress(int id)
        {
            // PREVIEW slices and shows the result in the G-code viewer, whose Print sends the
            // sliced file and whose Save exports it.
            if (id == PrintPMP.previewButtonID || id == PrintPMP.a_previewButtonID)
            {
                // A viewer opens only when slicing succeeded; a viewer still open from an earlier
                // preview is closed first, so one preview shows at a time.
                if (Slice())
                {
                    if (gcodeViewer != null && !gcodeViewer.IsDisposed)
                        gcodeViewer.Close();
                    gcodeViewerObject = System.Activator.CreateInstance(gcodeViewerType);
                    gcodeViewer = (GCodeViewer64)gcodeViewerObject;
                    // The viewer's Print sends the already sliced file without slicing again, and
                    // its Save copies that file elsewhere.
                    gcodeViewer.printButton += GcodePrint;
                    gcodeViewer.saveButton += exportGcode;
                    // Loads the rebuilt G-code beside the STL, not the slicer's temp output.
                    gcodeViewer.LoadGcodeFile(userAddin.saveFileWithoutExtension + ".gcode");
                    gcodeViewer.Show();
                }
            }
            else if (id == PrintPMP.printButtonID || id == PrintPMP.a_printButtonID)
            {
                // Print from the page always slices again, after the confirmation dialog and
                // before sending.
                GoPrint(true);
            }
            else if (id == PrintPMP.a_resetButtonID)
            {
                // Reset reapplies the values for the advanced material currently selected.
                m_PMP.SetProfileValueByMaterial(m_PMP.a_materialValue.CurrentSelection, (int)MODE.ADVANCED);
            }
        }

        public void OnListboxSelectionChanged(int id, int item)
        {
        }

        public bool OnNextPage()
        {
            return true;
        }
        

        public void OnNumberboxChanged(int id, double val)
        {
            // Copies every control into the slice profile and then writes the profile back to the
            // controls, so both agree before any transform is applied.
            m_PMP.UpdatePMPcontrollerToSliceProfile();
            m_PMP.UpdateSliceProfileToPMPcontroller();


            // Rotation values go straight to the chosen axis of the selected volume; UpdateInform
            // then refreshes the viewer's information for that volume.
            if(id == PrintPMP.rotationXValueID || id == PrintPMP.a_rotationXValueID)
            {
                userAddin.stlViewer.GetViewer.SelectedVolumeRotate_X(val);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.rotationYValueID || id == PrintPMP.a_rotationYValueID)
            {
                userAddin.stlViewer.GetViewer.SelectedVolumeRotate_Y(val);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.rotationZValueID || id == PrintPMP.a_rotationZValueID)
            {
                userAddin.stlViewer.GetViewer.SelectedVolumeRotate_Z(val);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.scaleValueID || id == PrintPMP.a_scaleValueID)
            {
                // Scale is entered as a percentage, so 150 becomes 1.5; axis 0 and true are passed
                // whatever the uniform checkbox says.
                userAddin.stlViewer.GetViewer.SelectedVolumeScale2(val / 100, 0, true);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.sizeXValueID || id == PrintPMP.a_sizeXValueID)
            {
                // Size boxes report metres, so the value times 1000 goes to the millimetre call:
                // 0.12 becomes 120. The axis index is 0 for X, 1 for Y and 2 for Z.
                userAddin.stlViewer.GetViewer.SelectedVolumeScale2_mm(val * 1000, 0, this.isUniform);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.sizeYValueID || id == PrintPMP.a_sizeYValueID)
            {
                userAddin.stlViewer.GetViewer.SelectedVolumeScale2_mm(val * 1000, 1, this.isUniform);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());
            }
            else if(id == PrintPMP.sizeZValueID || id == PrintPMP.a_sizeZValueID)
            {
                userAddin.stlViewer.GetViewer.SelectedVolumeScale2_mm(val * 1000, 2, this.isUniform);
                userAddin.stlViewer.UpdateInform(userAddin.stlViewer.GetViewer.GetSelectedVolumeIndex());

            }
        }

        public void OnNumberBoxTrackingCompleted(int id, double val)
        {
        }

        public void OnOptionCheck(int id)
        {
            // Each easy-mode radio button records its mode, then loads a preset INI from the
            // printer model's profile folder: Fine uses the quality files, Normal standard, Fast
            // speed; material index 0 picks the PLA file and any other index the ABS file. A
            // failed load shows a warning.
            if(id == PrintPMP.FineModeID)
            {
                m_PMP.easy_mode = (int)EASY_MODE.FINE;
                if(m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_quality_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_quality_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            else if(id == PrintPMP.NormalModeID)
            {
                m_PMP.easy_mode = (int)EASY_MODE.NORMAL;
                if(m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_standard_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_standard_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            else if(id == PrintPMP.FastModeID)
            {
                m_PMP.easy_mode = (int)EASY_MODE.FAST;
                if(m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_speed_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_speed_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }   
            }
        }

        public bool OnPreviousPage()
        {
            return true;
        }

        public void OnSelectionboxCalloutCreated(int id)
        {
        }

        public void OnSelectionboxCalloutDestroyed(int id)
        {
        }

        public void OnSelectionboxFocusChanged(int id)
        {
        }

        public void OnSelectionboxListChanged(int id, int item)
        {
        }

        public void OnTextboxChanged(int id, string text)
        {
        }
        
       #region
        public void AfterActivation()
        {
           
        }

        public bool OnKeystroke(int Wparam, int Message, int Lparam, int Id)
        {
            return true;
        }

        public void OnPopupMenuItem(int Id)
        {
          
        }

        public void OnPopupMenuItemUpdate(int Id, ref int retval)
        {
           
        }

        public bool OnPreview()
        {
            return true;
        }

        public void OnSliderPositionChanged(int Id, double Value)
        {
           
        }

        public void OnSliderTrackingCompleted(int Id, double Value)
        {
           
        }

        
        public bool OnSubmitSelection(int Id, object Selection, int SelType, ref string ItemText)
        {
            return true;
        }

        public bool OnTabClicked(int Id)
        {
           
            // Switching tab sets the mode that Slice uses to pick which profile to save, then
            // refreshes the controls from the profile.
            if (Id == PrintPMP.easyModeTabID)
            {
                m_PMP.mode = (int)MODE.EASY;
                this.m_PMP.UpdateSliceProfileToPMPcontroller();
            }
            else if (Id == PrintPMP.advancedModeTabID)
            {
                m_PMP.mode = (int)MODE.ADVANCED;
                this.m_PMP.UpdateSliceProfileToPMPcontroller();
            }
            return true;
        }

        public void OnUndo()
        {
          
        }

        public void OnWhatsNew()
        {
           
        }

        public void OnGainedFocus(int Id)
        {
          
        }

        public void OnListboxRMBUp(int Id, int PosX, int PosY)
        {
           
        }

        public void OnLostFocus(int Id)
        {
          
        }

        public void OnRedo()
        {
           
        }
        #endregion


        public int OnWindowFromHandleControlCreated(int Id, bool Status)
        {
            return 0;
        }
        /// <summary>
        /// Returns true only when the slicer reports success; a failed check, a failed slice or a
        /// caught exception returns false after a message box.
        /// </summary>
        public bool Slice()
        {
            try
            {
                // Both checks stop before any file is written.
                if (!userAddin.stlViewer.GetViewer.CheckExistsObject())
                {
                    MessageBox.Show("There is no model to print.\nPlease close \"Print 3D\" and restart.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!userAddin.stlViewer.GetViewer.IsPrintable())
                {
                    MessageBox.Show("The object is out of printable range.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (m_PMP.mode == (int)MODE.EASY)
                {
                    // Easy mode reloads the preset for the checked quality and material, copies
                    // the page controls over it and saves the result; advanced mode saves
                    // a_sliceProfile instead. Both write the same recent-settings file the slicer
                    // reads below.
                    modeCheckingForEasymode();
                    m_PMP.UpdatePMPcontrollerToSliceProfile();
                    userAddin.sliceProfile.SaveSliceProfileToFile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\recent_profile_setting_value.ini");
                }
                else if (m_PMP.mode == (int)MODE.ADVANCED)
                {
                    m_PMP.UpdatePMPcontrollerToSliceProfile();
                    userAddin.a_sliceProfile.SaveSliceProfileToFile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\recent_profile_setting_value.ini");
                }
                // SaveModels returns the mesh count handed to the slicer dialog; STL, thumbnail
                // and final G-code share one base path.
                int num_mesh = userAddin.stlViewer.GetViewer.SaveModels(userAddin.saveFileWithoutExtension + ".STL");
                userAddin.stlViewer.GetViewer.SaveThumbnail(userAddin.saveFileWithoutExtension + ".png");

                int errors = 0;
                // Reactivates the add-in's document by title before the modal dialog; the model
                // and view fetched here are not used further.
                iSwApp.ActivateDoc2(userAddin.docTitleWithoutExtension, false, ref errors);
                ModelDoc2 swModel = (ModelDoc2)iSwApp.IActiveDoc2;
                ModelViewManager swView = swModel.ModelViewManager;

                slcProgress = new SliceProgress();
                slcProgress.num_mesh = num_mesh;
                slcProgress.stlpath = userAddin.saveFileWithoutExtension;
                // Slicer inputs are the profile just saved and the machine and start/end code INIs
                // of the current printer model; output goes to a temp file.
                slcProgress.inipath = userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\recent_profile_setting_value.ini";
                slcProgress.machinePath = userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\machine_setting_value.ini";
                slcProgress.startEndPath = userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_start_end_code.ini";
                slcProgress.gcodepath = userAddin.TempDirectory + "\\temp.gcode";
                // Slicing is started before ShowDialog, and ShowDialog blocks until the dialog is
                // closed, so success is read only afterwards.
                slcProgress.startSlicing();
                slcProgress.ShowDialog();

                if (slcProgress.success)
                {
                    // On success the temp G-code is rebuilt with the thumbnail into the .gcode
                    // file that preview, print and export all use.
                    userAddin.gcodeRecast.recastGcodeFor3Dwox(slcProgress.gcodepath, userAddin.saveFileWithoutExtension + ".png", userAddin.saveFileWithoutExtension + ".gcode");
                }
                return slcProgress.success;
            }
            catch(Exception except)
            {
                MessageBox.Show(except.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            
        }

        /// <summary>
        /// Copies the sliced G-code to a path the user picks; the suggested name is the base name
        /// of the save path, so a path ending in part suggests part.
        /// </summary>
        public void exportGcode()
        {
            if (System.IO.File.Exists(userAddin.saveFileWithoutExtension + ".gcode"))
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "G-code Files (*.gcode)|*.gcode";
                sfd.FileName = System.IO.Path.GetFileNameWithoutExtension(userAddin.saveFileWithoutExtension);

                sfd.Title = "Save as *.gcode file";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // The whole file is read into memory and written out as text; only
                        // IOException is caught here, other exceptions propagate to the caller.
                        using (StreamReader r = new StreamReader(userAddin.saveFileWithoutExtension + ".gcode"))
                        {
                            string content = r.ReadToEnd();
                            using (StreamWriter w = new StreamWriter(sfd.FileName))
                            {
                                w.Write(content);
                                r.Close();
                                w.Close();
                            }

                            MessageBox.Show("G-code file saved successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                    catch (IOException e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }

            else
            {
                // Reached when nothing has been sliced yet, since the rebuilt .gcode file does not
                // exist.
                MessageBox.Show("Cannot save the G-code file.\nPlease check the existence of slicing file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void GcodePrint()
        {
            // The viewer's Print passes false because the file shown in the viewer is already
            // sliced.
            GoPrint(false);
        }

        /// <summary>
        /// Returns true once the print dialog has been shown and closed; false if a check fails,
        /// confirmation is cancelled, slicing fails or an exception is caught.
        /// </summary>
        public bool GoPrint(bool sliceFlag)
        {
            bool securityFlag = false;
            string securityPW = "";
            try
            {
                DialogResult result = DialogResult.None;

                if (!userAddin.stlViewer.GetViewer.CheckExistsObject())
                {
                    MessageBox.Show("There is no model to print.\nPlease close \"Print 3D\" and restart.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!userAddin.stlViewer.GetViewer.IsPrintable())
                {
                    MessageBox.Show("The object is out of printable range.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // -1 means no printer is selected in the easy printer combo, which the advanced
                // combo mirrors.
                if(userAddin.Pmp.printerValue.CurrentSelection == -1)
                {
                    MessageBox.Show("Please select the printer you want to use.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Printer and material checks report their own failures; here they only make the
                // method return false.
                if (!userAddin.Pmp.prtInfo.checkPrinter(userAddin.mConnType, userAddin.mPrinterID))
                    return false;

                if (!userAddin.Pmp.prtInfo.checkMaterial())
                    return false;

                // setSecurity fills mSecurityPrint; a leading 1 turns secure printing on and the
                // text from index 2, trimmed, is the password. For example "1 abcd " gives true
                // and abcd. An empty string throws and ends in the catch below.
                userAddin.Pmp.prtInfo.setSecurity();
                string securitystr = userAddin.Pmp.prtInfo.mSecurityPrint;
                string strTemp = securitystr.Substring(0, 1);
                if (strTemp == "1")
                {
                    securityFlag = true;
                    securityPW = securitystr.Substring(2, securitystr.Length - 2).Trim();
                }
                prtConfirm = new PrintConfirm(this);
                prtConfirm.mConnType = userAddin.mConnType;
                prtConfirm.mPrinterID = userAddin.mPrinterID;
                prtConfirm.mSecurityPW = securityPW;
                prtConfirm.mIsSecurityPrint = securityFlag;
                prtConfirm.setUI();
                result = prtConfirm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    //Print 선택하면 슬라이스 실행, 슬라이스가 정상적으로 실행되면 출력 실행.
                    if (sliceFlag)
                    {
                        // Slicing only after confirmation means a cancelled dialog costs no
                        // slicing, and a failed slice returns false before anything is sent.
                        if (!Slice())
                            return false;
                    }

                    prtProcess = new PrintProcess(userAddin);
                    prtProcess.mConnType = userAddin.mConnType;
                    prtProcess.mPrinterID = userAddin.mPrinterID;
                    prtProcess.mFilePath = userAddin.saveFileWithoutExtension + ".gcode";
                    // The password sent is read from the confirmation dialog after it closed, not
                    // taken from securityPW.
                    prtProcess.mSendPw = prtConfirm.sendPwd;
                    prtProcess.ShowDialog();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception excep)
            {
                MessageBox.Show(excep.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Loads the easy preset for the checked radio button and material with the same file
        /// mapping as OnOptionCheck, falling back to Fast when neither Fine nor Normal is checked.
        /// A failed load only shows a warning, and Slice carries on with the profile as it stands.
        /// </summary>
        public void modeCheckingForEasymode()
        {
            if (m_PMP.FineModeValue.Checked)
            {
                m_PMP.easy_mode = (int)EASY_MODE.FINE;
                if (m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_quality_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_quality_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            else if (m_PMP.NormalModeValue.Checked)
            {
                m_PMP.easy_mode = (int)EASY_MODE.NORMAL;
                if (m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_standard_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_standard_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            else
            {
                m_PMP.easy_mode = (int)EASY_MODE.FAST;
                if (m_PMP.materialValue.CurrentSelection == 0)
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_speed_PLA.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_easy_speed_ABS.ini"))
                    {
                        MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
        }
    }
}
