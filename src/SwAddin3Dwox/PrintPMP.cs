/*
 * Builds and drives a SolidWorks PropertyManager page for 3D printing. It has an easy tab and an
 * advanced tab, and each one carries a printer picker, print settings and scale, size and rotation
 * boxes for the model in the add-in's STL viewer. The constructor creates the page with a
 * PrintHandler that gets a back-reference to this object, then AddControls builds both tabs and
 * loads the current slice profile into them. Show fills the printer lists and opens the page. The
 * Update methods copy values between the controls and the add-in's sliceProfile or a_sliceProfile,
 * chosen by the mode field, scaling lengths by 1000 and angles by π/180. Most shared state, such
 * as the selected printer, model and profiles, lives on the SwAddin passed in.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

using SolidWorksTools;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Exposes every control and its ID as a public member, so code holding this object can read
    /// and set controls directly. The handler gets such a reference through m_PMP.
    /// </summary>
    public class PrintPMP
    {
        /// <summary>
        /// Page returned by CreatePropertyManagerPage. It stays null when the add-in is missing or
        /// creation fails, and Show then does nothing.
        /// </summary>
        private IPropertyManagerPage2 swPropertyPage;
        /// <summary>
        /// Event handler for the page. It is created before the page because
        /// CreatePropertyManagerPage takes it as an argument, and Show sets its isUniform flag
        /// before each display.
        /// </summary>
        private PrintHandler handler;
        /// <summary>
        /// Host application taken from userAddin.SwApp in the constructor. It stays null when no
        /// add-in was passed.
        /// </summary>
        private ISldWorks iSwApp;
        /// <summary>
        /// Owner of the shared state this class reads and writes: currentPath, the selected printer
        /// index, connection type, model and printer ID, the slice and machine profiles, the
        /// material lookups and the STL viewer.
        /// </summary>
        private SwAddin userAddin;

        /// <summary>
        /// Created in AddControls. It supplies the printer names, defaultIdx and the myPrinters
        /// tuples. Item1, Item3 and Item4 of each tuple are copied into the add-in's mConnType,
        /// mModel and mPrinterID.
        /// </summary>
        public ManagePrinters printerList;
        /// <summary>
        /// Printer information window shown inside the easy tab's printerInfoValue. Show attaches
        /// it by window handle, and setPrinterInfo updates it together with a_prtInfo.
        /// </summary>
        public PrinterInfo prtInfo;
        /// <summary>
        /// Separate information window for the advanced tab. It gets the same connection type and
        /// printer ID as prtInfo in setPrinterInfo, so both tabs show the same printer.
        /// </summary>
        public PrinterInfo a_prtInfo;

        /// <summary>
        /// Names from the last getPrinterList call. printerListRefresh reloads them every time and
        /// loads the same array into both printer combo boxes.
        /// </summary>
        private string[] printers;

        /// <summary>
        /// Decides which tab and profile the two Update transfer methods work on, and starts as
        /// easy. Only MODE.EASY and MODE.ADVANCED are acted on. With any other value, the
        /// profile-to-control method only refreshes the material lists, and the control-to-profile
        /// method does nothing.
        /// </summary>
        public int mode = (int)MODE.EASY;

        /// <summary>
        /// Quality choice for the easy tab. UpdateSliceProfileToPMPcontroller turns it into exactly
        /// one checked option button. A value outside FINE, NORMAL and FAST matches no case and
        /// leaves the buttons as they were.
        /// </summary>
        public int easy_mode = (int)EASY_MODE.NORMAL;

        #region UI components
        public PropertyManagerPageTab easyModeTab;
        /// <summary>
        /// Tab IDs 1 and 2 clash with no group or control ID in this class.
        /// </summary>
        public const int easyModeTabID = 1;
        public PropertyManagerPageTab advancedModeTab;
        public const int advancedModeTabID = 2;

        //EasyMode Member UI
        public IPropertyManagerPageGroup printerGroup;
        /// <summary>
        /// Easy-tab groups use IDs 11 to 13, and its controls use 1101 to 1219, with the print
        /// button at 14. The advanced tab mirrors this with 21 to 25, 2101 to 2219, and 29 and 30
        /// for its buttons. The two tabs therefore never share an ID, even though their layouts
        /// match control for control.
        /// </summary>
        public const int printerGroupID = 11;
        public IPropertyManagerPageGroup printingGroup;
        public const int printingGroupID = 12;
        public IPropertyManagerPageGroup modifyGroup;
        public const int modifyGroupID = 13;

        public IPropertyManagerPageLabel printerTxt;
        public const int printerTxtID = 1101;
        public IPropertyManagerPageCombobox printerValue;
        public const int printerValueID = 1102;
        /// <summary>
        /// Window-from-handle control. It shows nothing of its own until Show passes it prtInfo's
        /// window handle.
        /// </summary>
        public IPropertyManagerPageWindowFromHandle printerInfoValue;
        public const int printerInfoID = 1105;
        public IPropertyManagerPageLabel materialTxt;
        public const int materialTxtID = 1103;
        public IPropertyManagerPageCombobox materialValue;
        public const int materialValueID = 1104;

        public IPropertyManagerPageLabel ModeTxt;
        public const int optionTxtID = 1109;
        /// <summary>
        /// The three quality options map to easy_mode in UpdateSliceProfileToPMPcontroller: FINE
        /// checks this one, NORMAL checks NormalModeValue and FAST checks FastModeValue.
        /// </summary>
        public IPropertyManagerPageOption FineModeValue;
        public const int FineModeID = 1110;
        public IPropertyManagerPageOption NormalModeValue;
        public const int NormalModeID = 1111;
        public IPropertyManagerPageOption FastModeValue;
        public const int FastModeID = 1112;

        public IPropertyManagerPageLabel supportTxt;
        public const int supportTxtID = 1113;
        public IPropertyManagerPageCombobox supportValue;
        public const int supportValueID = 1114;

        public IPropertyManagerPageLabel scaleTxt;
        public const int scaleTxtID = 1215;
        /// <summary>
        /// Holds scale as a percentage. UpdateInformation writes the viewer's X scale factor times
        /// 100 here and copies it to a_scaleValue.
        /// </summary>
        public IPropertyManagerPageNumberbox scaleValue;
        public const int scaleValueID = 1216;
        public const int scaleXValueID = 1217;
        public const int scaleYValueID = 1218;
        public const int scaleZValueID = 1219;

        public IPropertyManagerPageLabel sizeTxt;
        public const int sizeTxtID = 1203;
        public IPropertyManagerPageCheckbox uniformChk;
        public const int uniformChkID = 1204;
        /// <summary>
        /// The size boxes hold the model's extent along each axis in metres, the length unit of
        /// SolidWorks number boxes. UpdateInformation fills them from the viewer's GetScaleX_mm,
        /// GetScaleY_mm and GetScaleZ_mm values divided by 1000.
        /// </summary>
        public IPropertyManagerPageNumberbox sizeXValue;
        public const int sizeXValueID = 1205;
        public IPropertyManagerPageNumberbox sizeYValue;
        public const int sizeYValueID = 1206;
        public IPropertyManagerPageNumberbox sizeZValue;
        public const int sizeZValueID = 1207;
        public IPropertyManagerPageLabel rotationTxt;
        public const int rotationTxtID = 1208;
        /// <summary>
        /// Rotation boxes use the angle unit, so they hold radians. UpdateInformation writes the
        /// viewer's GetRotX, GetRotY and GetRotZ values into them unconverted.
        /// </summary>
        public IPropertyManagerPageNumberbox rotationXValue;
        public const int rotationXValueID = 1209;
        public IPropertyManagerPageNumberbox rotationYValue;
        public const int rotationYValueID = 1210;
        public IPropertyManagerPageNumberbox rotationZValue;
        public const int rotationZValueID = 1211;

        public IPropertyManagerPageButton previewButton;
        public const int previewButtonID = 1214;
        public IPropertyManagerPageButton printButton;
        public const int printButtonID = 14;

        // AdvancedMode Member UI
        public IPropertyManagerPageGroup a_printerGroup;
        /// <summary>
        /// The advanced tab repeats the easy tab's printer and modify groups. It splits print
        /// settings into three groups: quality/infill, speed/temperature and support.
        /// </summary>
        public const int a_printerGroupID = 21;
        public IPropertyManagerPageGroup a_printingGroup1;
        public const int a_printingGroup1ID = 22;
        public IPropertyManagerPageGroup a_printingGroup2;
        public const int a_printingGroup2ID = 23;
        public IPropertyManagerPageGroup a_printingGroup3;
        public const int a_printingGroup3ID = 24;
        public IPropertyManagerPageGroup a_modifyGroup;
        public const int a_modifyGroupID = 25;

        public IPropertyManagerPageLabel a_printerTxt;
        public const int a_printerTxtID = 2101;
        public IPropertyManagerPageCombobox a_printerValue;
        public const int a_printerValueID = 2102;
        public IPropertyManagerPageWindowFromHandle a_printerInfoValue;
        public const int a_printerInfoID = 2105;
        public IPropertyManagerPageLabel a_materialTxt;
        public const int a_materialTxtID = 2103;
        public IPropertyManagerPageCombobox a_materialValue;
        public const int a_materialValueID = 2104;

        public const int a_optionValue1TxtID = 2110;
        public const int a_optionValue2TxtID = 2111;
        public const int a_optionValue3TxtID = 2112;

        public IPropertyManagerPageLabel a_supportTxt;            //Support menu
        public const int a_supportTxtID = 2113;
        public IPropertyManagerPageCombobox a_supportValue;
        public const int a_supportValueID = 2114;

        public IPropertyManagerPageLabel a_layerHeightTxt;        // Layer -01
        public const int a_layerHeightTxtID = 2115;
        /// <summary>
        /// Layer height, wall thickness and bottom/top thickness are length boxes in metres, while
        /// the profile stores millimetres. A 0.2 mm layer height therefore shows as 0.0002.
        /// </summary>
        public IPropertyManagerPageNumberbox a_layerHeightValue;
        public const int a_layerHeightValueID = 2116;
        public IPropertyManagerPageLabel a_wallThicknessTxt;      // Layer -02
        public const int a_wallThicknessTxtID = 2117;
        public IPropertyManagerPageNumberbox a_wallThicknessValue;
        public const int a_wallThicknessValueID = 2118;
        public IPropertyManagerPageLabel a_solidLayerThicknessTxt; // Layer -03
        public const int a_solidLayerThicknessTxtID = 2119;
        public IPropertyManagerPageNumberbox a_solidLayerThicknessValue;
        public const int a_solidLayerThicknessValueID = 2120;
        public IPropertyManagerPageLabel a_InfillDensityTxt;       // Layer -04
        public const int a_InfillDensityTxtID = 2121;
        /// <summary>
        /// Infill density moves between box and profile with no scaling. The box value is the
        /// profile's fill_density value exactly.
        /// </summary>
        public IPropertyManagerPageNumberbox a_InfillDensityValue;
        public const int a_InfillDensityValueID = 2122;
        public IPropertyManagerPageLabel a_InfillPatternTxt;       //Layer- 05
        public const int a_InfillPatternTxtID = 2123;
        public IPropertyManagerPageCombobox a_InfillPatternValue;
        public const int a_InfillPatternValueID = 2124;


        public IPropertyManagerPageLabel a_printSpeedTxt;          //Speed/Temperature -01
        public const int a_printSpeedTxtID = 2130;
        /// <summary>
        /// Print speed and both temperatures are unitless integer boxes, copied to and from the
        /// profile unchanged.
        /// </summary>
        public IPropertyManagerPageNumberbox a_printSpeedValue;
        public const int a_printSpeedValueID = 2131;
        public IPropertyManagerPageLabel a_printTemperatureTxt;    //Speed/Temperature -02
        public const int a_printTemperatureTxtID = 2132;
        public IPropertyManagerPageNumberbox a_printTemperatureValue;
        public const int a_printTemperatureValueID = 2133;
        public IPropertyManagerPageLabel a_printBedTemperatureTxt; //Speed/Temperature -03
        public const int a_printBedTemperatureTxtID = 2134;
        public IPropertyManagerPageNumberbox a_printBedTemperatureValue;
        public const int a_printBedTemperatureValueID = 2135;
        public IPropertyManagerPageLabel a_platformAdhesionTxt;    //Speed/Temperature -04
        public const int a_platformAdhesionTxtID = 2136;
        public IPropertyManagerPageCombobox a_platformAdhesionValue;
        public const int a_platformAdhesionValueID = 2137;

        public IPropertyManagerPageLabel a_supportAngleTxt;
        public const int a_supportAngleTxtID = 2140;
        /// <summary>
        /// Overhang angle is held in radians, while the profile stores degrees. A 60° profile value
        /// appears as 60·π/180 ≈ 1.047.
        /// </summary>
        public IPropertyManagerPageNumberbox a_supportAngleValue;
        public const int a_supportAngleValueID = 2141;
        public IPropertyManagerPageLabel a_supportZdistanceTxt;
        public const int a_supportZdistanceTxtID = 2142;
        /// <summary>
        /// Support Z distance is a length in metres, and the profile stores it in millimetres. A
        /// 0.2 mm distance shows as 0.0002.
        /// </summary>
        public IPropertyManagerPageNumberbox a_supportZdistanceValue;
        public const int a_supportZdistanceValueID = 2143;

        public IPropertyManagerPageButton a_resetButton;
        public const int a_resetButtonID = 2144;

        public IPropertyManagerPageLabel a_scaleTxt;
        public const int a_scaleTxtID = 2215;
        public IPropertyManagerPageNumberbox a_scaleValue;
        public const int a_scaleValueID = 2216;
        public const int a_scaleXValueID = 2217;
        public const int a_scaleYValueID = 2218;
        public const int a_scaleZValueID = 2219;

        public IPropertyManagerPageLabel a_sizeTxt;
        public const int a_sizeTxtID = 2203;
        public IPropertyManagerPageCheckbox a_uniformChk;
        public const int a_uniformChkID = 2204;
        public IPropertyManagerPageNumberbox a_sizeXValue;
        public const int a_sizeXValueID = 2205;
        public IPropertyManagerPageNumberbox a_sizeYValue;
        public const int a_sizeYValueID = 2206;
        public IPropertyManagerPageNumberbox a_sizeZValue;
        public const int a_sizeZValueID = 2207;
        public IPropertyManagerPageLabel a_rotationTxt;
        public const int a_rotationTxtID = 2208;
        public IPropertyManagerPageNumberbox a_rotationXValue;
        public const int a_rotationXValueID = 2209;
        public IPropertyManagerPageNumberbox a_rotationYValue;
        public const int a_rotationYValueID = 2210;
        public IPropertyManagerPageNumberbox a_rotationZValue;
        public const int a_rotationZValueID = 2211;

        public IPropertyManagerPageButton a_previewButton;
        public const int a_previewButtonID = 2214;
        public IPropertyManagerPageButton a_printButton;
        public const int a_printButtonID = 29;

        public IPropertyManagerPageButton a_saveprofileToFileButton;
        public const int a_saveprofileToFileButtonID = 30;
		#endregion

        /// <summary>
        /// Needs a non-null add-in, which supplies the host application and, through AddControls,
        /// the paths, profiles and viewer. With null it only shows an error box. The page stays
        /// null, so Show later does nothing.
        /// </summary>
        public PrintPMP(SwAddin addin)
        {
            userAddin = addin;
            if (userAddin != null)
            {
                this.iSwApp = userAddin.SwApp;
                this.CreatePropertyManagerPage();
            }
            else
            {
                MessageBox.Show("SwAddin not set.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates the page with OK and Cancel buttons, and builds controls only when the host
        /// returns a page and reports Okay status. An exception while adding controls goes to the
        /// user through SendMsgToUser2. The page is kept with whatever controls were added before
        /// the failure.
        /// </summary>
        protected void CreatePropertyManagerPage()
        {
            int errors = -1;
            int options = (int)(swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton | swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton);
            // Created before the page exists because the page needs it as its callback target.
            // m_PMP gives the handler a path back to this object's controls and methods.
            this.handler = new PrintHandler(userAddin, swPropertyPage);
            this.handler.m_PMP = this;

            // The host fills errors through the ref argument with the creation status. That status
            // is checked below, together with the null test, before any control is added.
            swPropertyPage = (IPropertyManagerPage2)this.iSwApp.CreatePropertyManagerPage("Print 3D", options, this.handler, ref errors);

            if (swPropertyPage != null && errors == (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay)
            {
                try
                {
                    AddControls();
                }
                catch (Exception e)
                {
                    iSwApp.SendMsgToUser2(e.Message, 0, 0);
                }
            }
        }

        /// <summary>
        /// Order matters here. The printer helpers must exist before Show uses them. Both tabs must
        /// be built before the easy tab is activated. The profile is loaded last because
        /// UpdateSliceProfileToPMPcontroller writes to controls on both tabs, including both
        /// material boxes.
        /// </summary>
        protected void AddControls()
        {
            // Every icon path is built by appending to the add-in's currentPath, so the icons
            // folder has to sit beneath that path for the bitmaps to load.
            swPropertyPage.SetTitleBitmap2(this.userAddin.currentPath + "\\icons\\Print3D.bmp");
            // These helpers are built only after the page is created successfully. Show,
            // printerListRefresh and setPrinterInfo all dereference them.
            printerList = new ManagePrinters(userAddin);
            prtInfo = new PrinterInfo(userAddin);
            a_prtInfo = new PrinterInfo(userAddin);

            AddEasyModeTab();
            AddAdvancedModeTab();

            // The easy tab is opened first, matching the mode field's initial EASY value, so the
            // tab on screen and the profile being synced agree.
            this.easyModeTab.Activate();
            // Mode is still EASY at this point. The call therefore fills both material lists and
            // sets the easy tab's quality option, material and support from sliceProfile. The
            // advanced boxes keep the wide ranges set while building until this method runs with
            // mode ADVANCED.
            this.UpdateSliceProfileToPMPcontroller();
        }

        /// <summary>
        /// Adds the easy tab with three expanded groups. The printer group holds the printer combo,
        /// info window and preview and print buttons. The printing group holds the quality options
        /// and the material and support combos. The modify group holds scale, the uniform check,
        /// size and rotation. Picture labels are attached after all controls exist.
        /// </summary>
        public void AddEasyModeTab()
        {
            // These locals are reused for every control. Where a block leaves one unset, the
            // previous value carries over. For example, the number boxes after each label reuse
            // that label's controlOptions.
            short controlType = -1;
            short alignment = -1;
            int controlOptions = -1;

            this.easyModeTab = swPropertyPage.AddTab(easyModeTabID, "Easy Mode", "", 0);

            // Printer parameter
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            // Easy groups open visible and expanded. In the advanced tab, only the printer and
            // modify groups are expanded; its three print-setting groups start collapsed.
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            this.printerGroup = (IPropertyManagerPageGroup)this.easyModeTab.AddGroupBox(printerGroupID, "3D Printer", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.printerTxt = this.printerGroup.AddControl2(printerTxtID, controlType, "Printer", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // Added empty. printerListRefresh fills it with the printer names each time Show runs.
            this.printerValue = this.printerGroup.AddControl2(printerValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_WindowFromHandle;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // The embedded window's height is fixed at 20. Its content comes from prtInfo once
            // Show attaches that window's handle.
            this.printerInfoValue = this.printerGroup.AddControl(printerInfoID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageWindowFromHandle;
            this.printerInfoValue.Height = 20;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Button;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.previewButton = this.printerGroup.AddControl2(previewButtonID, controlType, "PREVIEW", alignment, controlOptions, "") as IPropertyManagerPageButton;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Button;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.printButton = this.printerGroup.AddControl2(printButtonID, controlType, "PRINT", alignment, controlOptions, "") as IPropertyManagerPageButton;

            // print parameter
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            this.printingGroup = (IPropertyManagerPageGroup)easyModeTab.AddGroupBox(printingGroupID, "Printing", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.ModeTxt = this.printingGroup.AddControl2(optionTxtID, controlType, "Mode", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Option;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // Adding the three options one after another in the same group keeps them together as
            // one choice. UpdateSliceProfileToPMPcontroller still sets all three Checked flags
            // explicitly.
            this.FineModeValue = this.printingGroup.AddControl2(FineModeID, controlType, "High Quality", alignment, controlOptions, "") as IPropertyManagerPageOption;
            this.NormalModeValue = this.printingGroup.AddControl2(NormalModeID, controlType, "Normal", alignment, controlOptions, "") as IPropertyManagerPageOption;
            this.FastModeValue = this.printingGroup.AddControl2(FastModeID, controlType, "Fast Speed", alignment, controlOptions, "") as IPropertyManagerPageOption;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.materialTxt = this.printingGroup.AddControl2(materialTxtID, controlType, "Material", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // Added empty. UpdateMaterialValueItems fills it from the machine profile. Its
            // selection index is translated to and from material strings by the add-in's
            // getMaterialIndexFromString and getMaterialStringFromIndex.
            this.materialValue = this.printingGroup.AddControl2(materialValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.supportTxt = this.printingGroup.AddControl2(supportTxtID, controlType, "Support", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.supportValue = this.printingGroup.AddControl2(supportValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;
            // Items are added only when the cast succeeded. Their order defines the number stored
            // in support.value: None is 0, Touching Buildplate is 1 and Everywhere is 2.
            if (this.supportValue != null)
            {
                // Support type
                string[] itemText = { "None", "Touching Buildplate", "Everywhere" };
                this.supportValue.AddItems(itemText);
            }

            // modify parameter
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            this.modifyGroup = (IPropertyManagerPageGroup)this.easyModeTab.AddGroupBox(modifyGroupID, "Modify", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.scaleTxt = this.modifyGroup.AddControl2(scaleTxtID, controlType, "Scale", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.scaleValue = this.modifyGroup.AddControl2(scaleValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            // Bounds are 0.001 to 100000 inclusive, with a step of 10, a fast step of 10 and a
            // slow step of 1. UpdateInformation writes a percentage here, so 100 means the
            // viewer's unscaled X factor.
            this.scaleValue.SetRange2(11, 0.001, 100000, true, 10, 10, 1);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.sizeTxt = this.modifyGroup.AddControl2(sizeTxtID, controlType, "Size", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            // Uniform scaling is on by default, as Show resets the handler's isUniform.
            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Checkbox;
            this.uniformChk = this.modifyGroup.AddControl2(uniformChkID, controlType, "Uniform", alignment, controlOptions, "") as IPropertyManagerPageCheckbox;
            this.uniformChk.Checked = true;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.sizeXValue = this.modifyGroup.AddControl2(sizeXValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.sizeYValue = this.modifyGroup.AddControl2(sizeYValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.sizeZValue = this.modifyGroup.AddControl2(sizeZValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            // Sizes are limited to 0.000001 to 0.5 in metres, i.e. 1 µm to 500 mm, and step by
            // 0.01 m (10 mm).
            this.sizeXValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);
            this.sizeYValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);
            this.sizeZValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.rotationTxt = this.modifyGroup.AddControl2(rotationTxtID, controlType, "Rotation", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.rotationXValue = this.modifyGroup.AddControl2(rotationXValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.rotationYValue = this.modifyGroup.AddControl2(rotationYValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.rotationZValue = this.modifyGroup.AddControl2(rotationZValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            // The range runs from −2π to 2π, one full turn each way. Every step is π·10/180 ≈
            // 0.1745 rad, which is 10°.
            this.rotationXValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            this.rotationYValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            this.rotationZValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            this.rotationXValue.DisplayedUnit = 0;

            // Set picture
            (this.printerValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\printerIcon.bmp", this.userAddin.currentPath + "\\icons\\printerMask.bmp");
            (this.materialValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\materialIcon.bmp", this.userAddin.currentPath + "\\icons\\materialMask.bmp");
            (this.supportValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\supportIcon.bmp", this.userAddin.currentPath + "\\icons\\supportMask.bmp");
            (this.scaleValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\scaleIcon.bmp", this.userAddin.currentPath + "\\icons\\scaleMask.bmp");
            (this.sizeXValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeXIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeXMask.bmp");
            (this.sizeYValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeYIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeYMask.bmp");
            (this.sizeZValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeZIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeZMask.bmp");
            (this.rotationXValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationXIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationXMask.bmp");
            (this.rotationYValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationYIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationYMask.bmp");
            (this.rotationZValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationZIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationZMask.bmp");
        }

        /// <summary>
        /// Builds the advanced tab: expanded printer and modify groups like the easy tab, plus
        /// three collapsed groups whose number boxes use thumbwheel style. The wide ranges set here
        /// are replaced by the profile's own limits when UpdateSliceProfileToPMPcontroller runs in
        /// advanced mode.
        /// </summary>
        public void AddAdvancedModeTab()
        {
            short controlType = -1;
            short alignment = -1;
            int controlOptions = -1;

            this.advancedModeTab = swPropertyPage.AddTab(advancedModeTabID, "Advanced Mode", "", 0);

            // Printer setting
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            // Same structure as the easy printer group. It uses its own info window,
            // a_printerInfoValue, fed by a_prtInfo.
            this.a_printerGroup = (IPropertyManagerPageGroup)this.advancedModeTab.AddGroupBox(a_printerGroupID, "3D Printer", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printerTxt = this.a_printerGroup.AddControl2(a_printerTxtID, controlType, "Printer", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printerValue = this.a_printerGroup.AddControl2(a_printerValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_WindowFromHandle;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printerInfoValue = this.a_printerGroup.AddControl(a_printerInfoID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageWindowFromHandle;
            this.a_printerInfoValue.Height = 20;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Button;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_previewButton = this.a_printerGroup.AddControl2(a_previewButtonID, controlType, "PREVIEW", alignment, controlOptions, "") as IPropertyManagerPageButton;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Button;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printButton = this.a_printerGroup.AddControl2(a_printButtonID, controlType, "PRINT", alignment, controlOptions, "") as IPropertyManagerPageButton;

            // Print setting
            // quality, infill
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible);
            // Created with only the Visible flag, so this group starts collapsed, as do the
            // speed/temperature and support groups below.
            this.a_printingGroup1 = (IPropertyManagerPageGroup)this.advancedModeTab.AddGroupBox(a_printingGroup1ID, "Quality / Infill", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Button;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // The last AddControl2 argument is the tooltip, here "Reset profile". The button sits
            // first in the group, above the material picker.
            this.a_resetButton = this.a_printingGroup1.AddControl2(a_resetButtonID, controlType, "RESET", alignment, controlOptions, "Reset profile") as IPropertyManagerPageButton;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_materialTxt = this.a_printingGroup1.AddControl2(a_materialTxtID, controlType, "Material", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_materialValue = this.a_printingGroup1.AddControl2(a_materialValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_layerHeightTxt = this.a_printingGroup1.AddControl2(a_layerHeightTxtID, controlType, "Layer Height", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_layerHeightValue = this.a_printingGroup1.AddControl2(a_layerHeightValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_layerHeightValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            // Initial bounds of 0 to 999 m accept any profile value.
            // UpdateSliceProfileToPMPcontroller later narrows them to the profile's min and max
            // converted to metres.
            this.a_layerHeightValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_wallThicknessTxt = this.a_printingGroup1.AddControl2(a_wallThicknessTxtID, controlType, "Wall Thickness", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_wallThicknessValue = this.a_printingGroup1.AddControl2(a_wallThicknessValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_wallThicknessValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            this.a_wallThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_solidLayerThicknessTxt = this.a_printingGroup1.AddControl2(a_solidLayerThicknessTxtID, controlType, "Bottom/Top Thickness", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_solidLayerThicknessValue = this.a_printingGroup1.AddControl2(a_solidLayerThicknessValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_solidLayerThicknessValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            this.a_solidLayerThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_InfillDensityTxt = this.a_printingGroup1.AddControl2(a_InfillDensityTxtID, controlType, "Infill Density", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_InfillDensityValue = this.a_printingGroup1.AddControl2(a_InfillDensityValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_InfillDensityValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            // Step sizes are 1, 5 and 1. The value is copied to and from fill_density without any
            // unit scaling.
            this.a_InfillDensityValue.SetRange2(11, 0, 999, true, 1, 5, 1);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_InfillPatternTxt = this.a_printingGroup1.AddControl2(a_InfillPatternTxtID, controlType, "Infill Pattern", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_InfillPatternValue = this.a_printingGroup1.AddControl2(a_InfillPatternValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;
            if (this.a_InfillPatternValue != null)
            {
                // Infill pattern
                string[] itemText = { "Automatic", "Grid", "Line", "Concentric", "Crystal (1)", "Crystal (2)"};
                this.a_InfillPatternValue.AddItems(itemText);
            }

            // temperature, speed
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible);
            this.a_printingGroup2 = (IPropertyManagerPageGroup)this.advancedModeTab.AddGroupBox(a_printingGroup2ID, "Speed / Temperature", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printSpeedTxt = this.a_printingGroup2.AddControl2(a_printSpeedTxtID, controlType, "Print Speed (mm/s)", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.a_printSpeedValue = this.a_printingGroup2.AddControl2(a_printSpeedValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_printSpeedValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            // The lower bound is read from a_sliceProfile.print_speed.min while the tab is being
            // built, so a_sliceProfile must already be loaded when the page is created. The int
            // cast truncates a fractional minimum, e.g. 20.7 becomes 20.
            this.a_printSpeedValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, (int)userAddin.a_sliceProfile.print_speed.min, 999, true, 1, 5, 1);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printTemperatureTxt = this.a_printingGroup2.AddControl2(a_printTemperatureTxtID, controlType, "Nozzle Temperature (℃)", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printTemperatureValue = this.a_printingGroup2.AddControl2(a_printTemperatureValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_printTemperatureValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            this.a_printTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, 0, 999, true, 1, 5, 1);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printBedTemperatureTxt = this.a_printingGroup2.AddControl2(a_printBedTemperatureTxtID, controlType, "Bed Temperature (℃)", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_printBedTemperatureValue = this.a_printingGroup2.AddControl2(a_printBedTemperatureValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_printBedTemperatureValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            this.a_printBedTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, 0, 999, true, 1, 5, 1);

            // support
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible);
            this.a_printingGroup3 = (IPropertyManagerPageGroup)this.advancedModeTab.AddGroupBox(a_printingGroup3ID, "Support", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            // Same three support items, in the same order as on the easy tab. A given
            // support.value therefore selects the same entry in either profile.
            this.a_supportValue = this.a_printingGroup3.AddControl2(a_supportValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;
            if (this.supportValue != null)
            {
                // Support type
                string[] itemText = { "None", "Touching Buildplate", "Everywhere" };
                this.a_supportValue.AddItems(itemText);
            }

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_platformAdhesionTxt = this.a_printingGroup3.AddControl2(a_platformAdhesionTxtID, controlType, "Type", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Combobox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_platformAdhesionValue = this.a_printingGroup3.AddControl2(a_platformAdhesionValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageCombobox;
            // Item order defines platform_adhesion.value: None is 0, Brim 1 and Raft 2.
            if (this.a_platformAdhesionValue != null)
            {
                // Platform adhesion type
                string[] itemText = { "None", "Brim", "Raft"};
                this.a_platformAdhesionValue.AddItems(itemText);
            }

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_supportAngleTxt = this.a_printingGroup3.AddControl2(a_supportAngleTxtID, controlType, "Overhang Angle", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_supportAngleValue = this.a_printingGroup3.AddControl2(a_supportAngleValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_supportAngleValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            // The initial range is 0 to 2.0 rad, about 0 to 114.6°, stepping 10°. It is replaced
            // by the profile's degree limits converted to radians.
            this.a_supportAngleValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, 0, 2.0, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            
            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_supportZdistanceTxt = this.a_printingGroup3.AddControl2(a_supportZdistanceTxtID, controlType, "Z Distance", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_supportZdistanceValue = this.a_printingGroup3.AddControl2(a_supportZdistanceValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_supportZdistanceValue.Style = (int)swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Thumbwheel;
            // Steps are 1 and 5 in the box's length unit. The initial range of 0 to 999 is
            // narrowed to the profile's support_z_distance limits divided by 1000.
            this.a_supportZdistanceValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999, true, 1, 5, 1);

            // modify parameter
            controlOptions = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            this.a_modifyGroup = (IPropertyManagerPageGroup)this.advancedModeTab.AddGroupBox(a_modifyGroupID, "Modify", controlOptions);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_scaleTxt = this.a_modifyGroup.AddControl2(a_scaleTxtID, controlType, "Scale", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.a_scaleValue = this.a_modifyGroup.AddControl2(a_scaleValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            // Same bounds and steps as the easy scale box. UpdateInformation copies the easy tab's
            // value here, so both tabs show the same percentage.
            this.a_scaleValue.SetRange2(11, 0.001, 100000, true, 10, 10, 1);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_sizeTxt = this.a_modifyGroup.AddControl2(a_sizeTxtID, controlType, "Size", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            // Uniform scaling is on by default, as Show resets the handler's isUniform.
            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Checkbox;
            this.a_uniformChk = this.a_modifyGroup.AddControl2(a_uniformChkID, controlType, "Uniform", alignment, controlOptions, "") as IPropertyManagerPageCheckbox;
            this.a_uniformChk.Checked = true;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.a_sizeXValue = this.a_modifyGroup.AddControl2(a_sizeXValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_sizeYValue = this.a_modifyGroup.AddControl2(a_sizeYValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_sizeZValue = this.a_modifyGroup.AddControl2(a_sizeZValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_sizeXValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);
            this.a_sizeYValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);
            this.a_sizeZValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0.000001, 0.5, true, 0.01, 0.01, 0.01);

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Label;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
            controlOptions = (int)(swAddControlOptions_e.swControlOptions_Visible | swAddControlOptions_e.swControlOptions_Enabled | swAddControlOptions_e.swControlOptions_SmallGapAbove);
            this.a_rotationTxt = this.a_modifyGroup.AddControl2(a_rotationTxtID, controlType, "Rotation", alignment, controlOptions, "") as IPropertyManagerPageLabel;

            controlType = (short)swPropertyManagerPageControlType_e.swControlType_Numberbox;
            alignment = (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
            this.a_rotationXValue = this.a_modifyGroup.AddControl2(a_rotationXValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_rotationYValue = this.a_modifyGroup.AddControl2(a_rotationYValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_rotationZValue = this.a_modifyGroup.AddControl2(a_rotationZValueID, controlType, "", alignment, controlOptions, "") as IPropertyManagerPageNumberbox;
            this.a_rotationXValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            this.a_rotationYValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            this.a_rotationZValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, -Math.PI * 2, Math.PI * 2, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
            // Advanced rotations start at 0 here. The easy tab's rotation boxes get zeroes only
            // when UpdateInformation runs with a negative argument.
            this.a_rotationXValue.Value = 0;
            this.a_rotationYValue.Value = 0;
            this.a_rotationZValue.Value = 0;

            // Set picture
            (this.a_printerValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\printerIcon.bmp", this.userAddin.currentPath + "\\icons\\printerMask.bmp");
            (this.a_materialValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\materialIcon.bmp", this.userAddin.currentPath + "\\icons\\materialMask.bmp");
            (this.a_supportValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\supportIcon.bmp", this.userAddin.currentPath + "\\icons\\supportMask.bmp");
            (this.a_scaleValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\scaleIcon.bmp", this.userAddin.currentPath + "\\icons\\scaleMask.bmp");
            (this.a_sizeXValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeXIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeXMask.bmp");
            (this.a_sizeYValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeYIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeYMask.bmp");
            (this.a_sizeZValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\sizeZIcon.bmp", this.userAddin.currentPath + "\\icons\\sizeZMask.bmp");
            (this.a_rotationXValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationXIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationXMask.bmp");
            (this.a_rotationYValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationYIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationYMask.bmp");
            (this.a_rotationZValue as IPropertyManagerPageControl).SetPictureLabelByName(this.userAddin.currentPath + "\\icons\\rotationZIcon.bmp", this.userAddin.currentPath + "\\icons\\rotationZMask.bmp");
        }

        /// <summary>
        /// Re-attaches both printer info windows and refreshes both printer combos. The selection
        /// keeps the add-in's saved index if there is one, otherwise the printer list's default. It
        /// then sets uniform scaling on in the handler and opens the page. With a null page, none
        /// of this happens.
        /// </summary>
        public void Show()
        {
            if (this.swPropertyPage != null)
            {
                // Handles are re-attached on every Show, so a page that has been shown before
                // still shows both info windows.
                this.printerInfoValue.SetWindowHandle(prtInfo.Handle.ToInt32());
                this.a_printerInfoValue.SetWindowHandle(a_prtInfo.Handle.ToInt32());

                if (userAddin.mCurrentIdx != -1)
                {
                    // After the refresh, the easy combo's CurrentSelection equals mCurrentIdx, so
                    // the lookup below reads that printer's tuple. For example, mCurrentIdx 2
                    // selects row 2 and copies its Item3 into mModel if it differs.
                    this.printerListRefresh(userAddin.mCurrentIdx);

                    if (this.userAddin.mModel != this.printerList.myPrinters[this.printerValue.CurrentSelection].Item3)
                    {
                        this.userAddin.mModel = this.printerList.myPrinters[this.printerValue.CurrentSelection].Item3;
                    }
                }
                else
                {
                    // With no saved printer, both combos fall back to printerList.defaultIdx. The
                    // add-in's printer fields are not touched on this path.
                    this.printerListRefresh(-1);
                }

                // Scale controller default
                handler.isUniform = true;

                this.swPropertyPage.Show();
            }
        }

        /// <summary>
        /// Writes the viewer's current transform into both tabs' modify boxes. The advanced boxes
        /// are copied from the easy ones after those are set, so the two tabs match. A negative val
        /// writes defaults instead: 0.1 m (100 mm) on every size axis and zero rotation, leaving
        /// scale unchanged.
        /// </summary>
        public void UpdateInformation(int val)
        {
            // update page
            if (val < 0)
            {
                // default info
                this.sizeXValue.Value = 0.1;
                this.sizeYValue.Value = 0.1;
                this.sizeZValue.Value = 0.1;
                this.a_sizeXValue.Value = 0.1;
                this.a_sizeYValue.Value = 0.1;
                this.a_sizeZValue.Value = 0.1;
                this.rotationXValue.Value = 0;
                this.rotationYValue.Value = 0;
                this.rotationZValue.Value = 0;
                this.a_rotationXValue.Value = 0;
                this.a_rotationYValue.Value = 0;
                this.a_rotationZValue.Value = 0;
            }
            else
            {
                // Scale is shown as a percentage of the X factor, rounded to 3 decimals. A factor
                // of 1.234567 becomes 123.4567, displayed as 123.457.
                this.scaleValue.Value = Math.Round(userAddin.stlViewer.GetViewer.GetScaleX() * 100.0, 3);
                this.a_scaleValue.Value = this.scaleValue.Value;
                // Millimetres to metres, rounded to 5 decimals (0.01 mm). A size of 123.456789 mm
                // becomes 0.123456789 and is stored as 0.12346.
                this.sizeXValue.Value = Math.Round(userAddin.stlViewer.GetViewer.GetScaleX_mm() / 1000.0, 5);
                this.sizeYValue.Value = Math.Round(userAddin.stlViewer.GetViewer.GetScaleY_mm() / 1000.0, 5);
                this.sizeZValue.Value = Math.Round(userAddin.stlViewer.GetViewer.GetScaleZ_mm() / 1000.0, 5);
                this.a_sizeXValue.Value = this.sizeXValue.Value;
                this.a_sizeYValue.Value = this.sizeYValue.Value;
                this.a_sizeZValue.Value = this.sizeZValue.Value;
                // Written without conversion, so the angle boxes treat the viewer's rotation
                // values as radians.
                this.rotationXValue.Value = userAddin.stlViewer.GetViewer.GetRotX();
                this.rotationYValue.Value = userAddin.stlViewer.GetViewer.GetRotY();
                this.rotationZValue.Value = userAddin.stlViewer.GetViewer.GetRotZ();
                this.a_rotationXValue.Value = this.rotationXValue.Value;
                this.a_rotationYValue.Value = this.rotationYValue.Value;
                this.a_rotationZValue.Value = this.rotationZValue.Value;
            }
        }

        /// <summary>
        /// Refreshes both material lists, then loads the profile of the current mode into its tab.
        /// Easy mode sets the quality option, material and support from sliceProfile. Advanced mode
        /// writes every setting from a_sliceProfile and then narrows each box's range to that
        /// profile's min and max.
        /// </summary>
        public void UpdateSliceProfileToPMPcontroller()
        {
            this.UpdateMaterialValueItems();

            if (this.mode == (int)MODE.EASY)
            {
                // easy mode sync
                switch (this.easy_mode)
                {
                    case (int)EASY_MODE.FINE:
                        this.FineModeValue.Checked = true;
                        this.NormalModeValue.Checked = false;
                        this.FastModeValue.Checked = false;
                        break;
                    case (int)EASY_MODE.NORMAL:
                        this.FineModeValue.Checked = false;
                        this.NormalModeValue.Checked = true;
                        this.FastModeValue.Checked = false;
                        break;
                    case (int)EASY_MODE.FAST:
                        this.FineModeValue.Checked = false;
                        this.NormalModeValue.Checked = false;
                        this.FastModeValue.Checked = true;
                        break;
                }
                // The material string becomes an index into the list that UpdateMaterialValueItems
                // refilled from available_material_list just above.
                this.materialValue.CurrentSelection = (short)userAddin.getMaterialIndexFromString(userAddin.sliceProfile.filament_material);

                // support.value is used directly as the selection index: 0 None, 1 Touching
                // Buildplate, 2 Everywhere.
                this.supportValue.CurrentSelection = (short)userAddin.sliceProfile.support.value;
            }
            else if (this.mode == (int)MODE.ADVANCED)
            {
                // advanced mode sync
                a_layerHeightValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);
                // Ranges are widened to the build-time bounds first, so the values written next
                // lie inside them even if the previous printer or material had narrower limits.
                // The profile's own limits are applied only after the values are in place.
                a_wallThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);
                a_solidLayerThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999.0, true, 0.01, 0.01, 0.01);
                a_InfillDensityValue.SetRange2(11, 0, 999, true, 1, 5, 1);
                a_printSpeedValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, 0, 999, true, 1, 5, 1);
                a_printTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, 0, 999, true, 1, 5, 1);
                a_printBedTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, 0, 999, true, 1, 5, 1);
                a_supportAngleValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, 0, 2.0, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
                a_supportZdistanceValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, 0, 999, true, 1, 5, 1);

                // Advanced material comes from a_sliceProfile, independent of the easy tab's
                // choice.
                a_materialValue.CurrentSelection = (short)userAddin.getMaterialIndexFromString(userAddin.a_sliceProfile.filament_material);
                // Millimetres to metres. A 0.2 mm layer height becomes 0.0002, and a 1.2 mm wall
                // thickness becomes 0.0012.
                a_layerHeightValue.Value = userAddin.a_sliceProfile.layer_height.value / 1000.0;
                a_wallThicknessValue.Value = userAddin.a_sliceProfile.wall_thickness.value / 1000.0;
                a_solidLayerThicknessValue.Value = userAddin.a_sliceProfile.solid_layer_thickness.value / 1000.0;
                // Fill density, speed and both temperatures pass through unscaled. Infill pattern,
                // support and platform adhesion are plain indexes into their combo item lists.
                a_InfillDensityValue.Value = userAddin.a_sliceProfile.fill_density.value;
                a_InfillPatternValue.CurrentSelection = (short)userAddin.a_sliceProfile.fill_pattern.value;
                a_printSpeedValue.Value = userAddin.a_sliceProfile.print_speed.value;
                a_printTemperatureValue.Value = userAddin.a_sliceProfile.print_temperature.value;
                a_printBedTemperatureValue.Value = userAddin.a_sliceProfile.print_bed_temperature.value;
                a_supportValue.CurrentSelection = (short)userAddin.a_sliceProfile.support.value;
                a_platformAdhesionValue.CurrentSelection = (short)userAddin.a_sliceProfile.platform_adhesion.value;
                // Degrees to radians. A 45° overhang angle becomes 45·π/180 ≈ 0.7854.
                a_supportAngleValue.Value = userAddin.a_sliceProfile.support_angle.value * Math.PI / 180.0;
                a_supportZdistanceValue.Value = userAddin.a_sliceProfile.support_z_distance.value / 1000.0;

                // Limits are converted the same way as the values. A layer height min of 0.1 mm
                // and max of 0.4 mm become a range of 0.0001 to 0.0004.
                a_layerHeightValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, userAddin.a_sliceProfile.layer_height.min / 1000.0, userAddin.a_sliceProfile.layer_height.max / 1000.0, true, 0.01, 0.01, 0.01);
                a_wallThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, userAddin.a_sliceProfile.wall_thickness.min / 1000.0, userAddin.a_sliceProfile.wall_thickness.max / 1000.0, true, 0.01, 0.01, 0.01);
                a_solidLayerThicknessValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, userAddin.a_sliceProfile.solid_layer_thickness.min / 1000.0, userAddin.a_sliceProfile.solid_layer_thickness.max / 1000.0, true, 0.01, 0.01, 0.01);
                a_InfillDensityValue.SetRange2(11, userAddin.a_sliceProfile.fill_density.min, userAddin.a_sliceProfile.fill_density.max, true, 1, 5, 1);
                // Integer boxes get truncated bounds. A profile max of 60.9 becomes 60, so the box
                // cannot be stepped past 60.
                a_printSpeedValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, (int)userAddin.a_sliceProfile.print_speed.min, (int)userAddin.a_sliceProfile.print_speed.max, true, 1, 5, 1);
                a_printTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, (int)userAddin.a_sliceProfile.print_temperature.min, (int)userAddin.a_sliceProfile.print_temperature.max, true, 1, 5, 1);
                a_printBedTemperatureValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, (int)userAddin.a_sliceProfile.print_bed_temperature.min, (int)userAddin.a_sliceProfile.print_bed_temperature.max, true, 1, 5, 1);
                // Each bound is cast to whole degrees before conversion, because the cast binds to
                // min and max alone. A min of 30.5 becomes 30, i.e. 30·π/180 ≈ 0.5236 rad.
                a_supportAngleValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, (int)userAddin.a_sliceProfile.support_angle.min * Math.PI / 180.0, (int)userAddin.a_sliceProfile.support_angle.max * Math.PI / 180.0, true, Math.PI * 10 / 180, Math.PI * 10 / 180, Math.PI * 10 / 180);
                a_supportZdistanceValue.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, userAddin.a_sliceProfile.support_z_distance.min / 1000.0, userAddin.a_sliceProfile.support_z_distance.max / 1000.0, true, 1, 5, 1);
            }
        }

        /// <summary>
        /// Reverse of UpdateSliceProfileToPMPcontroller for the active mode. It converts metres
        /// back to millimetres and radians back to degrees. Easy mode writes only material and
        /// support; the quality option buttons are not read here. Advanced mode writes every
        /// setting back into a_sliceProfile.
        /// </summary>
        public void UpdatePMPcontrollerToSliceProfile()
        {
            if (this.mode == (int)MODE.EASY)
            {
                // The selected list index is turned back into the material string the profile
                // stores.
                userAddin.sliceProfile.filament_material = userAddin.getMaterialStringFromIndex(this.materialValue.CurrentSelection);
                userAddin.sliceProfile.support.value = this.supportValue.CurrentSelection;
            }
            else if (this.mode == (int)MODE.ADVANCED)
            {
                userAddin.a_sliceProfile.filament_material = userAddin.getMaterialStringFromIndex(this.a_materialValue.CurrentSelection);
                // Metres back to millimetres. A box value of 0.0002 stores 0.2 in layer_height.
                userAddin.a_sliceProfile.layer_height.value = this.a_layerHeightValue.Value * 1000.0;
                userAddin.a_sliceProfile.wall_thickness.value = this.a_wallThicknessValue.Value * 1000.0;
                userAddin.a_sliceProfile.solid_layer_thickness.value = this.a_solidLayerThicknessValue.Value * 1000.0;
                userAddin.a_sliceProfile.fill_density.value = this.a_InfillDensityValue.Value;
                userAddin.a_sliceProfile.fill_pattern.value = this.a_InfillPatternValue.CurrentSelection;
                userAddin.a_sliceProfile.print_speed.value = this.a_printSpeedValue.Value;
                userAddin.a_sliceProfile.print_temperature.value = this.a_printTemperatureValue.Value;
                userAddin.a_sliceProfile.print_bed_temperature.value = this.a_printBedTemperatureValue.Value;
                userAddin.a_sliceProfile.support.value = this.a_supportValue.CurrentSelection;
                userAddin.a_sliceProfile.platform_adhesion.value = this.a_platformAdhesionValue.CurrentSelection;
                // Radians back to degrees. A box value of 1.0472 stores about 60 in support_angle.
                userAddin.a_sliceProfile.support_angle.value = this.a_supportAngleValue.Value * 180.0 / Math.PI;
                userAddin.a_sliceProfile.support_z_distance.value = this.a_supportZdistanceValue.Value * 1000.0;
            }
        }

        /// <summary>
        /// Applies the current machine profile. It refills both material lists and selects
        /// sliceProfile's material on both tabs. It then passes the default machine profile path,
        /// the bed size, the restricted-area flags, the camera distance and the machine height to
        /// the STL viewer.
        /// </summary>
        public void UpdateMachineProfileToPMPcontroller()
        {
            this.UpdateMaterialValueItems();
            this.materialValue.CurrentSelection = (short)userAddin.getMaterialIndexFromString(userAddin.sliceProfile.filament_material);
            // The advanced picker is also set from sliceProfile's material here, not from
            // a_sliceProfile's.
            this.a_materialValue.CurrentSelection = (short)userAddin.getMaterialIndexFromString(userAddin.sliceProfile.filament_material);


            // Apply real scale, coordinate to 3D viewer
            userAddin.stlViewer.GetViewer.SetMachineProfileFromPath(userAddin.defaultMachineProfileFilePath);

            // Bed width, depth and height are truncated to whole numbers before reaching the
            // viewer. A width of 220.5 becomes 220.
            userAddin.stlViewer.GetViewer.SetBedSize((int)userAddin.machineProfile.machine_width.value, (int)userAddin.machineProfile.machine_depth.value, (int)userAddin.machineProfile.machine_height.value);
            userAddin.stlViewer.GetViewer.SetRestrictedAreaProfile((int)userAddin.machineProfile.restrict_frontUpperRegion_enabled.value, (int)userAddin.machineProfile.restrict_rearQuadRegion_enabled.value);

            // The camera reset uses the default camera distance and the machine height, both
            // truncated to int the same way.
            userAddin.stlViewer.GetViewer.ResetCamera((int)userAddin.machineProfile.default_cam_distance.value, (int)userAddin.machineProfile.machine_height.value);
        }

        /// <summary>
        /// Rebuilds both material combos from the machine profile's available_material_list,
        /// converting each entry with ToString. With a null list it returns early and leaves both
        /// boxes as they are. An empty list clears both.
        /// </summary>
        public void UpdateMaterialValueItems()
        {
            if (userAddin.machineProfile.available_material_list == null)
            {
                return;
            }

            // Both combos are cleared first, so repeated calls do not append a second copy of the
            // list.
            this.materialValue.Clear();
            this.a_materialValue.Clear();

            string[] dataList = userAddin.machineProfile.available_material_list.Select(i => i.ToString()).ToArray<string>();

            this.materialValue.AddItems(dataList);
            this.a_materialValue.AddItems(dataList);
        }
        
        /// <summary>
        /// Records printer idx in the add-in and pushes its connection type and printer ID into
        /// both info windows. When the printer list's defaultIdx is -1, idx is ignored: mCurrentIdx
        /// becomes -1, connection type and printer ID become null, and mModel keeps its value. Both
        /// windows redraw either way.
        /// </summary>
        public void setPrinterInfo(int idx)
        {
            if (this.printerList.defaultIdx != -1)
            {
                userAddin.mCurrentIdx = idx;
                userAddin.mConnType = this.printerList.myPrinters[idx].Item1;
                if (userAddin.mModel != this.printerList.myPrinters[idx].Item3)
                {
                    userAddin.mModel = this.printerList.myPrinters[idx].Item3;
                }
                userAddin.mPrinterID = this.printerList.myPrinters[idx].Item4;

                this.prtInfo.setGlobal(userAddin.mConnType, userAddin.mPrinterID);
                this.a_prtInfo.setGlobal(userAddin.mConnType, userAddin.mPrinterID);
            }
            else
            {
                userAddin.mCurrentIdx = -1;
                userAddin.mConnType = null;
                userAddin.mPrinterID = null;

                this.prtInfo.setGlobal(null, null);
                this.a_prtInfo.setGlobal(null, null);
            }
            
            // Runs after both branches, so the windows redraw after a clear as well as after a new
            // printer.
            this.prtInfo.setPrinterInfo();
            this.a_prtInfo.setPrinterInfo();
        }

        /// <summary>
        /// Reloads the printer names into both printer combos and selects currentIdx, or
        /// printerList.defaultIdx when currentIdx is -1. Both tabs end with the same list and the
        /// same selection.
        /// </summary>
        public void printerListRefresh(int currentIdx)
        {
            printers = printerList.getPrinterList();

            // Narrowed to short for CurrentSelection. When both currentIdx and defaultIdx are -1,
            // the selection is set to -1.
            short printerCurrentSelection = 0;
            if (currentIdx != -1)
            {
                printerCurrentSelection = (short)currentIdx;
            }
            else
            {
                printerCurrentSelection = (short)this.printerList.defaultIdx;
            }

            // Easy mode
            this.printerValue.Clear();
            this.printerValue.AddItems(printers);
            this.printerValue.CurrentSelection = printerCurrentSelection;

            // Advanced mode
            this.a_printerValue.Clear();
            this.a_printerValue.AddItems(printers);
            this.a_printerValue.CurrentSelection = printerCurrentSelection;
        }

        /// <summary>
        /// Loads the slice profile file for the given material and the add-in's current model. The
        /// path is currentPath, then profile, then mModel, then profile_setting_value_ followed by
        /// the material string and .ini. The file goes into sliceProfile for easy mode or
        /// a_sliceProfile otherwise. For example, model M1 and material ABS read
        /// profile\M1\profile_setting_value_ABS.ini under currentPath.
        /// </summary>
        public void SetProfileValueByMaterial(int materialValue, int mode)
        {
            if (mode == (int)MODE.EASY)
            {
                // The material index is converted to its string, which forms the file name suffix.
                string filenameExt = userAddin.getMaterialStringFromIndex(materialValue);

                if (!userAddin.sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_value_" + filenameExt + ".ini"))
                {
                    MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Easy mode never refreshes the controls in this method, whether the load
                    // succeeded or not.
                    return;
                }
            }
            else
            {
                string filenameExt = userAddin.getMaterialStringFromIndex(materialValue);
                
                // After a warning, the advanced branch still refreshes the controls. They then
                // show whatever a_sliceProfile holds after the failed load attempt.
                if (!userAddin.a_sliceProfile.LoadSliceProfile(userAddin.currentPath + "\\profile\\" + userAddin.mModel + "\\profile_setting_value_" + filenameExt + ".ini"))
                {
                    MessageBox.Show("Cannot find profile file", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Refresh PMP
                UpdateSliceProfileToPMPcontroller();
            }
        }
    }
}
