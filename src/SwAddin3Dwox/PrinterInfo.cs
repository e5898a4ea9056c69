/*
 * A user control that shows the loaded cartridge's material and a ten-segment gauge of remaining
 * filament, filled with the cartridge's own colour, by querying a PrinterManagement instance.
 * setGlobal, or checkPrinter with arguments, must run first so the manager and mConnType name the
 * target printer. setPrinterInfo then runs a chain of checks; any failure drops to setDefault, and
 * success draws the gauge. Both outcomes also set the STL viewer's default colour. checkPrinter
 * and checkMaterial are gate checks that warn the user in a message box and return false when
 * printing should not go ahead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace SwAddin3Dwox
{
    public partial class PrinterInfo : UserControl
    {
        /// <summary>
        /// A null mConnType is what makes setPrinterInfo and setDefault treat the control as having
        /// no printer selected. Only the exact value "Network" adds the network check.
        /// </summary>
        public String mConnType;
        public String mPrinterID;

        /// <summary>
        /// Filled only by setSecurity; nothing else in this class reads or writes it.
        /// </summary>
        public String mSecurityPrint;

        private PrinterManagementLib.PrinterManagement prtManagement;

        private SwAddin userAddin;

        /// <summary>
        /// The same grey (208,208,208) the designer gives the segments, used for unlit segments and
        /// as the fallback cartridge colour.
        /// </summary>
        private int defaultColorR = 208;
        private int defaultColorG = 208;
        private int defaultColorB = 208;

        /// <summary>
        /// Gauge segments in left-to-right order (fila0 at x=5 up to fila9 at x=77), so index order
        /// equals fill order.
        /// </summary>
        private System.Windows.Forms.Label[] filas = new System.Windows.Forms.Label[10];

        /// <summary>
        /// InitializeComponent must run before the filas array is filled, because the fila fields
        /// are null until the designer code creates them.
        /// </summary>
        public PrinterInfo(SwAddin addin)
        {
            userAddin = addin;

            prtManagement = new PrinterManagementLib.PrinterManagement();

            InitializeComponent();

            filas[0] = fila0;
            filas[1] = fila1;
            filas[2] = fila2;
            filas[3] = fila3;
            filas[4] = fila4;
            filas[5] = fila5;
            filas[6] = fila6;
            filas[7] = fila7;
            filas[8] = fila8;
            filas[9] = fila9;
        }

        private void PrinterInfo_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks run cheapest-first and stop at the first failure. A null connection type resets
        /// at once, and a network printer must pass checkNetwork before checkConnection is tried.
        /// </summary>
        public void setPrinterInfo()
        {
            if (mConnType == null)
            {
                setDefault();

                return;
            }

            if(mConnType == "Network")
            {
                if(!prtManagement.checkNetwork())
                {
                    setDefault();

                    return;
                }
            }

            if(!prtManagement.checkConnection())
            {
                setDefault();

                return;
            }

            if (!prtManagement.checkCylarelMachine())
            {
                setDefault();

                return;
            }

            setSelectedPrinterInfo();
        }

        /// <summary>
        /// Alpha 0 makes every segment's grey fully transparent and blanks the label. Visibility
        /// and the viewer colour are left unchanged.
        /// </summary>
        public void allHide()
        {
            foreach (Label l in filas)
            {
                l.BackColor = Color.FromArgb(0, defaultColorR, defaultColorG, defaultColorB);
            }

            material.Text = "";
        }

        /// <summary>
        /// Paints all ten segments opaque grey. The label stays blank when no printer is set and
        /// reads "No info." when a printer is set but did not answer.
        /// </summary>
        private void setDefault()
        {
            foreach (Label l in filas)
            {
                l.BackColor = Color.FromArgb(255, defaultColorR, defaultColorG, defaultColorB);
            }

            if (mConnType == null)
            {
                material.Text = "";
            }
            else
            {
                material.Text = "No info.";
            }

            // The viewer falls back to this fixed colour whenever the cartridge colour is unknown.
            userAddin.stlViewer.GetViewer.SetColorDefaultRGB(230, 240, 50);
        }

        public void setSecurity()
        {
            mSecurityPrint = prtManagement.getSecurityValue();
        }

        /// <summary>
        /// Reads colour, material, open-material flag, remaining length and total length from the
        /// manager, then draws either the gauge or the open-material icon.
        /// </summary>
        private void setSelectedPrinterInfo()
        {
            int filaColorR = 0;
            int filaColorG = 0;
            int filaColorB = 0;

            String filaColorRGB = prtManagement.getFilaColor();
            String filaMaterial = prtManagement.getFilaMaterial();
            bool isOpenMaterial = prtManagement.getOpenMaterial();
            int remains = prtManagement.getFilaRemains();
            int totalLength = prtManagement.getFilaLength();

            // Normal cartridge path: show the gauge, hide the icon, and colour the viewer to
            // match.
            if (!isOpenMaterial)
            {
                fila0.Visible = true;
                fila1.Visible = true;
                fila2.Visible = true;
                fila3.Visible = true;
                fila4.Visible = true;
                fila5.Visible = true;
                fila6.Visible = true;
                fila7.Visible = true;
                fila8.Visible = true;
                fila9.Visible = true;

                openMaterial.Visible = false;

                int materialRemainScale;

                // Guards the division below; a zero total would produce an infinite double, which
                // Convert.ToInt32 cannot convert.
                if (totalLength == 0)
                {
                    materialRemainScale = 0;
                }
                else
                {
                    // Rounds remains/total to tenths of the gauge. Convert.ToInt32 rounds to
                    // nearest (ties to even), so 320 of 1000 gives 3.2 and lights 3 segments, and
                    // 500 of 1000 lights 5. A value above 10 lights all ten.
                    materialRemainScale = Convert.ToInt32(remains * 10.0 / totalLength);
                }

                // An empty colour string becomes "208,208,208" so the split below always has three
                // parts. Otherwise the manager's string is expected as decimal "R,G,B".
                if (filaColorRGB == "")
                {
                    filaColorRGB = defaultColorR.ToString() + "," + defaultColorG.ToString() + "," + defaultColorB.ToString();
                }

                string[] rgb = filaColorRGB.Split(',');
                filaColorR = int.Parse(rgb[0]);
                filaColorG = int.Parse(rgb[1]);
                filaColorB = int.Parse(rgb[2]);

                // lineCount is 1-based, so a scale of 3 lights filas[0] to filas[2] and a scale of
                // 0 lights none.
                int lineCount = 0;

                foreach (Label l in filas)
                {
                    lineCount++;

                    if (lineCount <= materialRemainScale)
                    {
                        l.BackColor = Color.FromArgb(255, filaColorR, filaColorG, filaColorB);
                    }
                    else
                    {
                        l.BackColor = Color.FromArgb(255, defaultColorR, defaultColorG, defaultColorB);
                    }
                }

                // The viewer takes the cartridge colour even when the gauge is empty.
                userAddin.stlViewer.GetViewer.SetColorDefaultRGB(filaColorR, filaColorG, filaColorB);
            }
            else
            {
                // Open-material path: only the icon is shown, and the viewer colour keeps whatever
                // was last set.
                openMaterial.Visible = true;

                fila0.Visible = false;
                fila1.Visible = false;
                fila2.Visible = false;
                fila3.Visible = false;
                fila4.Visible = false;
                fila5.Visible = false;
                fila6.Visible = false;
                fila7.Visible = false;
                fila8.Visible = false;
                fila9.Visible = false;
            }

            // Runs on both paths, so the material label is always refreshed.
            if (filaMaterial == "")
            {
                material.Text = "No info.";
            }
            else
            {
                material.Text = filaMaterial;
            }
        }

        /// <summary>
        /// Stores the target locally and hands it, with the add-in's currentPath, to the manager,
        /// which later calls use implicitly.
        /// </summary>
        public void setGlobal(String pConnType, String pPrinterID)
        {
            mConnType = pConnType;
            mPrinterID = pPrinterID;

            prtManagement.setGlobal(pConnType, pPrinterID, userAddin.currentPath);
        }

        /// <summary>
        /// Retargets the control before checking, so later setPrinterInfo calls use this printer
        /// too.
        /// </summary>
        public bool checkPrinter(String pConnType, String pPrinterID)
        {
            this.setGlobal(pConnType, pPrinterID);

            return checkPrinter();
        }

        /// <summary>
        /// Only status "3" or "4" passes. "1" gives the cartridge message, and any other value,
        /// null included, is reported as the printer being in use.
        /// </summary>
        public bool checkPrinter()
        {
            if (mConnType == "Network")
            {
                if (!prtManagement.checkNetwork())
                {
                    MessageBox.Show("No network connection.\nPlease check your network connection and try again.",
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    return false;
                }
            }

            if (!prtManagement.checkConnection())
            {
                MessageBox.Show("Cannot connect to selected printer.",
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                return false;
            }

            String currentStatus = prtManagement.getStatus();

            if (currentStatus != "3" && currentStatus != "4")
            {
                if (currentStatus == "1")
                {
                    MessageBox.Show("The cartridge cannot be detected.\nAfter cartridge is removed, load cartridge again.",
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    return false;
                }
                else
                {
                    MessageBox.Show("Selected printer is already in use.",
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the selection control that matches the property page's mode, turns its index into
        /// a material name through the add-in, and compares it with the cartridge.
        /// </summary>
        public bool checkMaterial()
        {
            int currentPrintMaterialIndex;
            String currentPrintMaterialString = "";

            prtManagement.getOpenMaterial();

            if (userAddin.Pmp.mode == (int)MODE.EASY)
            {
                currentPrintMaterialIndex = userAddin.Pmp.materialValue.CurrentSelection;
            }
            else if (userAddin.Pmp.mode == (int)MODE.ADVANCED)
            {
                currentPrintMaterialIndex = userAddin.Pmp.a_materialValue.CurrentSelection;
            }
            else
            {
                MessageBox.Show("Cannot find selected mode.",
                                       "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                return false;
            }

            currentPrintMaterialString = userAddin.getMaterialStringFromIndex(currentPrintMaterialIndex);

            String cartridgeMaterial = prtManagement.getFilaMaterial();

            // Maps the cartridge's "FLEX" onto the "FLEXIBLE" spelling, so a FLEX cartridge
            // matches a FLEXIBLE selection.
            if (cartridgeMaterial == "FLEX")
            {
                cartridgeMaterial = "FLEXIBLE";
            }

            // Exact, case-sensitive string comparison; an empty cartridge material never matches a
            // non-empty selection.
            if (cartridgeMaterial != currentPrintMaterialString)
            {
                MessageBox.Show("Printer cannot print if selected filament material is different\nfrom the cartridge material.",
                                "Warning",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }
    }
}
