/*
 * A modal progress window that starts the file transfer once it is shown and closes itself when
 * the transfer ends. The caller sets the four public fields before showing it. The Shown handler
 * builds the PrinterManagement object, hooks its transferPer event to setValue and starts sending.
 * setValue puts the reported percentage on the bar; a negative value ends the dialog with Abort
 * and a value of 100 or more ends it with OK. Cancel asks the library to stop and closes with
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Sends the G-code file to the printer and shows the transfer's progress; Cancel stops it.
    /// </summary>
    public class PrintProcess : Form
    {
        public String mConnType;
        public String mPrinterID;
        public String mFilePath;
        public String mSendPw;

        private SwAddin userAddin;
        private PrinterManagementLib.PrinterManagement prtManagement;
        private Label status = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private Button cancelButton = new Button();

        public PrintProcess(SwAddin addin)
        {
            userAddin = addin;

            this.Text = "Sending";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            // There is no close box, so the dialog ends only through setValue or Cancel.
            this.ControlBox = false;
            this.ClientSize = new Size(284, 101);

            status.SetBounds(12, 12, 260, 20);
            status.Text = "Sending the G-code file..";
            progressBar.SetBounds(12, 36, 260, 24);
            cancelButton.SetBounds(196, 67, 75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.Click += cancelButton_Click;
            this.Controls.AddRange(new Control[] { status, progressBar, cancelButton });

            // Starting the transfer in Shown rather than in the constructor means the fields are
            // set and the window exists before any progress arrives.
            this.Shown += PrintProcess_Shown;
        }

        private void PrintProcess_Shown(object sender, EventArgs e)
        {
            prtManagement = new PrinterManagementLib.PrinterManagement();
            prtManagement.transferPer += setValue;
            prtManagement.setGlobal(mConnType, mPrinterID, userAddin.currentPath);
            prtManagement.startFileTransfer(mConnType, mFilePath, mPrinterID, mSendPw);
        }

        private void setValue(int per)
        {
            // transferPer may fire on another thread; BeginInvoke queues this same method on the
            // UI thread without waiting for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(setValue), per);
                return;
            }
            // Progress that was queued after the dialog closed or was disposed is ignored, so no
            // control is touched once the form has ended.
            if (this.IsDisposed || !this.Visible)
                return;

            if (per < 0)
            {
                MessageBox.Show("The printer refused the file.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.Abort;
            }
            else if (per >= 100)
            {
                progressBar.Value = 100;
                MessageBox.Show("The file has been sent to the printer.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Values from 0 to 99 go straight to the bar; for example, 42 sets the bar to 42.
                progressBar.Value = per;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // prtManagement is created in Shown, which runs before the button can be clicked.
            prtManagement.cancelPrint();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
