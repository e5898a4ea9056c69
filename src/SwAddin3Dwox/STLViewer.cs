/*
 * Hosts a 3D viewer as an extra tab in the SolidWorks model view and passes edits made through it
 * on to the add-in's property page. The constructor sets up the tab only when it is given an
 * add-in. Load, selection and rotation calls go to the viewer object, then UpdateInform refreshes
 * the page for the selected volume. A rotation adds an angle to the page's current value for that
 * axis and wraps the sum into 0 to 2π before applying it.
 */
using System;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;

namespace SwAddin3Dwox
{
	public partial class STLViewer
	{		
        SolidWorks.Interop.sldworks.ISldWorks iSwApp;
        private SwAddin userAddin;
		private PrintPMP printPage;

        SolidWorks.Interop.sldworks.ModelViewManager m_ModelViewMgr = null;
        STLViewer64Lib.STLViewer64 viewer = null;
		/// <summary>
		/// DeleteModelView removes the tab by this same title.
		/// </summary>
		private string stlViewerName = "3D Viewer";

        //==========================================================================================
        // Function name	: STLViewer
        // Description     	: constructor of STLViewer class
        //==========================================================================================
		public STLViewer(SwAddin addin)
		{
            userAddin = addin;
			// Without an add-in the tab is not created and only an error box is shown.
			if(userAddin != null)
				CreateModelView();
			else
				MessageBox.Show("SwAddin not set.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

        //==========================================================================================
        // Function name	: GetViewer
        // Description     	: get viewer class
        //==========================================================================================
		public STLViewer64Lib.STLViewer64 GetViewer
        {
			get { return this.viewer; }
		}

        //==========================================================================================
        // Function name	: DeleteModelView
        // Description     	: delete modelview and activate 3D modeling mode
        //==========================================================================================
		public void DeleteModelView()
		{
            // delete model view
			this.m_ModelViewMgr.DeleteControlTab(stlViewerName);
            // activate model tab
            this.m_ModelViewMgr.ActivateModelTab();
        }

        //==========================================================================================
        // Function name	: LoadModelFile
        // Description     	: import model to viewer
        //==========================================================================================
        public void LoadModelFile(string filepath)
        {
            // A failed load is reported in the SolidWorks message window; nothing is thrown or
            // returned to the caller.
            if( !GetViewer.LoadModelFile(filepath) )
            {
                iSwApp.SendMsgToUser("fail to load model file!!");
            }
        }

        public void UpdateInform(int indx)
        {
            // The viewer's scale and rotation data for the selected volume are refreshed before
            // the property page redisplays entry indx.
            viewer.UpdateSelectedVolumeInform_Scale();
            viewer.UpdateSelectedVolumeInform_Rot();
            userAddin.Pmp.UpdateInformation(indx);
        }

        public void UpdateSelected()
        {
            // The index comes from the viewer, so the page follows whatever volume the viewer has
            // selected.
            int index = viewer.GetSelectedVolumeIndex();
            UpdateInform(index);
        }

		//==========================================================================================
		// Function name	: showErrorMessage
		// Description     	: show error message
		//==========================================================================================
		public void showErrorMessage(string s)
		{
			MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		//==========================================================================================
		// Function name	: setAllMenuEnabled
		// Description     	: enable or disable all addin menu
		//==========================================================================================
		public void setAllMenuEnabled(bool tf)
		{
            // The flag is inverted, so passing true calls blockSystem(false).
            userAddin.blockSystem(!tf);
		}

		public void ChangeRotateValue(double rad, double axis_x, double axis_y, double axis_z)
		{
			double Totalval = 0;

			// A zero angle or an all-zero axis changes nothing and skips the page refresh.
			if (rad == 0)
				return;
			if ((axis_x == 0) && (axis_y == 0) && (axis_z == 0))
				return;

			// Each component must equal exactly 1. An axis such as (0.5, 0, 0) passes the checks
			// above and rotates nothing, but the page is still refreshed. (1, 1, 0) applies the
			// same angle about both X and Y. Example: X at 6.0 plus 0.5 gives 6.5, which wraps to
			// about 0.217.
			if (axis_x == 1)
			{
				Totalval = changeValidValue(printPage.rotationXValue.Value + rad);
				GetViewer.SelectedVolumeRotate_X(Totalval);
			}
			if (axis_y == 1)
			{
				Totalval = changeValidValue(printPage.rotationYValue.Value + rad);
				GetViewer.SelectedVolumeRotate_Y(Totalval);
			}
			if (axis_z == 1)
			{
				Totalval = changeValidValue(printPage.rotationZValue.Value + rad);
				GetViewer.SelectedVolumeRotate_Z(Totalval);
			}
			UpdateInform(GetViewer.GetSelectedVolumeIndex());

		}

		//==========================================================================================
		// Function name	: changeValidValue
		// Description     	: wrap the angle into [0, 2π]
		//==========================================================================================
		public double changeValidValue(double rad)
		{
			// Whole turns are added or removed until the value lies in [0, 2π], with both ends
			// kept, so 2π stays 2π. Example: -1 becomes about 5.283 and 7 becomes about 0.717.
			while ((rad < 0.0) || (rad > Math.PI * 2))
			{
				if (rad < 0.0)
				{
					rad += Math.PI * 2;
				}
				else
				{
					rad -= Math.PI * 2;
				}

			}
			return rad;
		}

	}
}
