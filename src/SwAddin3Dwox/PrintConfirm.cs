/*
 * A fixed-size modal dialog that names the chosen printer and asks whether to print on it. The
 * caller fills the public m fields, calls setUI to write the message and show or hide the password
 * row, then shows the form. PRINT closes it with OK and Cancel closes it with Cancel. For a
 * security print, PRINT first checks the typed text against mSecurityPW and, on a match, copies it
 * to sendPwd for the caller to read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Asks the user to confirm the print on the chosen printer; a security printer also asks for
    /// its password, which is handed on as sendPwd.
    /// </summary>
    public class PrintConfirm : Form
    {
        public String mConnType;
        public String mPrinterID;
        public String mSecurityPW;
        public bool mIsSecurityPrint;
        /// <summary>
        /// Stays empty unless a security print passes the password check.
        /// </summary>
        public String sendPwd = "";

        private PrintHandler handler;
        private Label message = new Label();
        private Label passwordTxt = new Label();
        private TextBox password = new TextBox();
        private Button printButton = new Button();
        private Button cancelButton = new Button();

        public PrintConfirm(PrintHandler printHandler)
        {
            handler = printHandler;

            this.Text = "Print 3D";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(300, 130);

            message.SetBounds(12, 12, 276, 36);
            passwordTxt.SetBounds(12, 56, 70, 20);
            passwordTxt.Text = "Password";
            password.SetBounds(88, 54, 200, 20);
            password.UseSystemPasswordChar = true;
            printButton.SetBounds(132, 94, 75, 25);
            printButton.Text = "PRINT";
            printButton.Click += printButton_Click;
            cancelButton.SetBounds(213, 94, 75, 25);
            cancelButton.Text = "Cancel";
            // Cancel closes the modal form through its DialogResult alone. PRINT gets no
            // DialogResult, so its click handler can keep the form open after a wrong password.
            cancelButton.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { message, passwordTxt, password, printButton, cancelButton });
            // Enter triggers PRINT and Escape triggers Cancel.
            this.AcceptButton = printButton;
            this.CancelButton = cancelButton;
        }

        public void setUI()
        {
            // Falls back to the raw id when no printer in the list has it; if several printers
            // share the id, the name of the last one wins.
            string printerName = mPrinterID;
            foreach (Tuple<string, string, string, string> printer in handler.m_PMP.printerList.myPrinters)
            {
                if (printer.Item4 == mPrinterID)
                    printerName = printer.Item2;
            }
            message.Text = "Print on \"" + printerName + "\" (" + mConnType + ")?";
            passwordTxt.Visible = mIsSecurityPrint;
            password.Visible = mIsSecurityPrint;
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            if (mIsSecurityPrint)
            {
                if (password.Text != mSecurityPW)
                {
                    MessageBox.Show("The password is not correct.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Returns without setting DialogResult, so the dialog stays open for another
                    // try.
                    return;
                }
                sendPwd = password.Text;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
