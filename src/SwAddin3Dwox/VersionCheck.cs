/*
 * Asks an update service for the newest add-in version, compares it with the version the add-in
 * reports, and offers to open a download page when the remote one is newer. startCheck drives the
 * flow: checkLatestVersion calls getLatestVersion, stores both version strings in fields, and
 * returns true only when the remote version is judged newer.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;

namespace SwAddin3Dwox
{
    class VersionCheck
    {
        SwAddin userAddin;
        private string latestVersion;
        private string currentVersion;
        /// <summary>
        /// Set to true once the update prompt is answered, whether the answer is Yes or No.
        /// </summary>
        public bool dontShow = false;

        public VersionCheck(SwAddin addin)
        {
            userAddin = addin;
        }

        public void startCheck()
        {
            if (checkLatestVersion())
            {
                string msg = "Version " + latestVersion + " is available.";
                msg += "\nUpdate Now?";

                DialogResult result = MessageBox.Show(msg, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    Process.Start("http://updates.example/Downloads");
                    this.dontShow = true;
                }
                else
                {
                    this.dontShow = true;
                }
            }
        }

        public string getLatestVersion()
        {
            try
            {
                WebClient client = new WebClient();
                return client.DownloadString("http://updates.example/checkDesktopVersion?type=SWADDIN");
            }
            catch
            {
                // Any failure of the download, such as no network, yields an empty string, which
                // checkLatestVersion treats as no update.
                return "";
            }
        }

        public bool checkLatestVersion()
        {
            latestVersion = getLatestVersion();
            currentVersion = userAddin.currentVersion;


            if (latestVersion == "")
                return false;

            // Known reply strings and replies longer than 50 characters are not treated as
            // versions, so no prompt is shown.
            if (latestVersion == "No Type" || latestVersion == "Invalid Type" || latestVersion == "No Result")
            {
                return false;
            }
            else if (latestVersion.Length > 50)
            {
                return false;
            }

            // An empty current version always counts as outdated.
            if (currentVersion == "")
                return true;


            if (currentVersion == latestVersion)
            {
                return false;
            }
            else
            {
                try
                {
                    string[] splittedLatestSW = latestVersion.Split('.');
                    string[] splittedCurrentSW = currentVersion.Split('.');

                    int length;
                    if (splittedLatestSW.Length > splittedCurrentSW.Length)
                        length = splittedCurrentSW.Length;
                    else
                        length = splittedLatestSW.Length;

                    // Compares dot-separated parts numerically, only up to the shorter length. For
                    // example, current "1.2.9" against latest "1.10.0": 1 equals 1, then 2 is less
                    // than 10, so true. Extra trailing parts are ignored, so "1.2" against "1.2.1"
                    // returns false.
                    for (int i = 0; i < length; i++)
                    {
                        if (int.Parse(splittedCurrentSW[i]) < int.Parse(splittedLatestSW[i]))
                            return true;
                        else if (int.Parse(splittedCurrentSW[i]) != int.Parse(splittedLatestSW[i]))
                            return false;
                    }
                    return false;


                }
                catch(Exception e)
                {
                    // A part that is not a number makes int.Parse throw; its message is shown and
                    // no update is reported.
                    MessageBox.Show(e.Message , "Error" , MessageBoxButtons.OK , MessageBoxIcon.Error);
                    return false;
                }
            }

        }

    }

}
