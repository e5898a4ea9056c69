/*
 * Runs a native slicing engine on a background thread while a small dialog shows its progress. The
 * caller sets the path fields and num_mesh, then calls startSlicing, which runs Slicing on a new
 * thread. Slicing registers setValue as the engine's callback and blocks in run until the engine
 * finishes. setValue moves each report onto the UI thread, updates the title, status text and bar,
 * and closes the dialog on stage 100. The caller reads success afterwards.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;



namespace SwAddin3Dwox
{
	public partial class SliceProgress : Form
	{
		/// <summary>
		/// Paths are passed as UTF-16 strings, and the returned flag becomes success.
		/// </summary>
		[DllImport("SliceEngine.dll")]
		public static extern bool run([MarshalAs(UnmanagedType.LPWStr)] string meshPath, int numMesh, [MarshalAs(UnmanagedType.LPWStr)] string sliceProfilePath, [MarshalAs(UnmanagedType.LPWStr)] string machineProfilePath, [MarshalAs(UnmanagedType.LPWStr)] string startendcodePath, [MarshalAs(UnmanagedType.LPWStr)] string gcodePath);

        [DllImport("SliceEngine.dll")]
        public static extern bool stopEngine();

        /// <summary>
        /// For stage, 0 to 3 are the four slicing stages, 10 means preparing and 100
        /// closes the dialog.
        /// </summary>
        public delegate void CScallback(int val, int max_val, int stage);
        /// <summary>
        /// Gives the engine a managed delegate that it calls during run.
        /// </summary>
        [DllImport("SliceEngine.dll")]
        private static extern void RegCallback(CScallback cb);

		/// <summary>
		/// These fields are read only when Slicing calls run, so they must be set before
		/// startSlicing.
		/// </summary>
		public string stlpath = "";
		public string inipath = "";
        public string machinePath = "";
        public string startEndPath = "";
		public string gcodepath = "";
		public int num_mesh = 0;
		public bool success = false;

		private Thread slicingThread = null;

        private delegate void setValueDelegate(int val, int max_val, int stage);
        //==========================================================================================
        // Function name	: setValue
        // Description     	: set value of progress bar
        //==========================================================================================
        private void setValue(int val, int max_val, int stage)
        {
            if (this.progressBar.InvokeRequired == true)
            {
                // Invoke blocks the slicing thread until the UI thread has applied the report, so
                // reports are shown in order.
                this.Invoke(new setValueDelegate(setValue), new object[] { val, max_val, stage });
            }
            else
            {
                // Preparing shows only the cancel button and leaves the bar hidden and unchanged.
                if (stage == 10)    // Preparing...
                {
                    if (this.cancel_button.Visible == false)
                        this.cancel_button.Visible = true;
                    return;
                }
                else if (stage == 100)    // Close Dialog
                {
                    this.Close();
                    return;
                }
                if (this.progressBar.Visible == false)
                    this.progressBar.Visible = true;
                if (this.cancel_button.Visible == false)
                    this.cancel_button.Visible = true;
                // The maximum is reset only when a report starts at 0, so each stage can use its
                // own scale. A value must stay between 0 and the current maximum, since
                // ProgressBar rejects others. Example: stage 1 with val 0 and max_val 500 gives
                // Maximum 500, Value 0 and the title "Slicing (2/4)".
                if (val == 0)
                {
                    this.progressBar.Maximum = max_val;
                }
                progressBar.Value = val;
                // Stages outside 0 to 3 still move the bar but keep the previous title and status.
                if (stage == 0)    // polygon state
                {
                    this.Text = "Slicing (1/4)";
                    status.Text = "Generating Polygons..";
                }
                else if (stage == 1)    // inset state
                {
                    this.Text = "Slicing (2/4)";
                    status.Text = "Generating Inset..";
                }
                else if (stage == 2)    // skin
                {
                    this.Text = "Slicing (3/4)";
                    status.Text = "Generating Skins..";
                }
                else if (stage == 3)    // export gcode
                {
                    this.Text = "Slicing (4/4)";
                    status.Text = "Generating G-code..";
                }
            }
        }


        public SliceProgress()
		{
			InitializeComponent();
		}



		public void Slicing()
		{
			try
			{                
                CScallback cs = new CScallback(setValue);
                // The handle keeps the delegate from being garbage-collected while the engine can
                // still call it, and it is released only after run returns.
                GCHandle pinnedDelegate = GCHandle.Alloc(cs);
                try
                {
                    RegCallback(cs);
                    this.success = run(this.stlpath, this.num_mesh, this.inipath, this.machinePath, this.startEndPath, this.gcodepath);
                }
                finally
                {
                    pinnedDelegate.Free();
                }
            }
			catch (Exception ex)
			{
				// This runs on the slicing thread, so the dialog does not own this box.
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return;
		}

		//==========================================================================================
		// Function name	: startSlicing
		// Description     	: run the slicing engine on a background thread
		//==========================================================================================
        public void startSlicing()
		{
			try
			{
                    slicingThread = new Thread(new ThreadStart(this.Slicing));
                    // Set before the thread starts, so Slicing's engine result always replaces it.
                    this.success = true;
                    slicingThread.Start();
			}
			catch (Exception ex)
			{
                // Failing to create or start the thread counts as an unsuccessful run.
                this.success = false;
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return;
		}

		private void cancel_button_Click(object sender, EventArgs e)
		{
			try
			{
                // This does not close the dialog. Closing waits for the engine to report stage 100.
                stopEngine();
                // The run is marked failed as soon as a stop is requested.
                this.success = false;
			}
			catch (Exception ex)
			{
                this.success = false;
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
