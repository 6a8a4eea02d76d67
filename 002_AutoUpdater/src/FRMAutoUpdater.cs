/*
 * Downloads an update archive from a URL in a small window with no working close button, unpacks
 * it over the application folder, starts the named executable and then kills its own process. The
 * constructor starts the asynchronous download. Progress events refresh the label and bar, and the
 * completion event either reports the error or calls ExtractZipFile. Extraction writes every entry
 * under the startup folder, deletes the archive, launches the executable and ends the process
 * after a short delay. Errors go through ShowErrorMessage, which shows a code and the exception
 * text and then ends the process the same way.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AutoUpdater
{
    public class FRMAutoUpdater : Form
    {
        /// <summary>
        /// Class-style flag OR'd into CreateParams so the window's close button is disabled and the
        /// user cannot dismiss the updater mid-download.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 512;

        #region Global Declaration

        private WebClient webClient;
        private Label lblDownloding;
        private ProgressBar pbrDownloading;
        /// <summary>
        /// Full path of the downloaded archive, written by the download and then read by extraction
        /// and deletion.
        /// </summary>
        private string downlodedZipFile = string.Empty;
        /// <summary>
        /// Executable name resolved against the startup folder when the updated program is
        /// launched.
        /// </summary>
        private string exeFileName = string.Empty;
        private IContainer components = null;

        #endregion

        public FRMAutoUpdater(string exeFileName, string webFileUrl)
        {
            try
            {

                InitializeComponent();

                this.exeFileName = exeFileName;
                // The archive is saved in the same startup folder that extraction writes into.
                downlodedZipFile = Application.StartupPath + "//Updated.zip";

                webClient = new WebClient();
                webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;


                try
                {
                    //Tls12 Handle secure channel failures 
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // Returns at once; the outcome arrives only through the two handlers, which is
                    // why they are subscribed before this call.
                    webClient.DownloadFileAsync(new Uri(webFileUrl), downlodedZipFile);
                }
                catch (Exception ex)
                {
                    // A malformed URL or a failure to start the download lands here, and the error
                    // message also ends the process.
                    ShowErrorMessage("EC-AU-M-002", ex.ToString());
                }             
            }
            catch (Exception ex)
            {
                ShowErrorMessage("EC-AU-M-001", ex.ToString());
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                // Keeps the base styles and only adds the no-close bit.
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        /// <summary>
        /// Picks the largest unit whose range holds the value, then builds a format string.
        /// Negative input matches no range and stays in B.
        /// </summary>
        private string FormatBytes(long bytes, int decimalPlaces, bool showByteType)
        {
            double newBytes = bytes;
            string formatString = "{0";
            string byteType = "B";

            //Check if need to go Kb
            if (newBytes >= 1024 && newBytes < 1048576)
            {
                newBytes /= 1024;
                byteType = "KB";
            }
            else if (newBytes >= 1048576 && newBytes < 1073741824)
            {
                //Check if need to go Mb
                newBytes /= 1048576;
                byteType = "MB";
            }
            else if (newBytes >= 1073741824)
            {
                //Not even go Mb then Gb
                newBytes /= 1073741824;
                byteType = "GB";
            }

            //Show decimals
            if (decimalPlaces > 0)
            {
                //Set format to show request decimal places
                formatString += ":0.";

                //Add in the request decimal places
                for (int i = 0; i < decimalPlaces; i++)
                    formatString += "0";
            }

            formatString += "}";

            //Show Byte Type
            if (showByteType) formatString += byteType;

            // Worked example: bytes 1536, decimalPlaces 2, showByteType true gives 1.5 and
            // "{0:0.00}KB", so the result is "1.50KB" with no space.
            return string.Format(formatString, newBytes);
        }

        private void ExtractZipFile()
        {
            ZipArchive zip = null;
            try
            {
                zip = ZipFile.OpenRead(downlodedZipFile);
                // The trailing separator matters for the prefix check below: a base of "C:\App\"
                // stops an entry resolving to "C:\AppOld\x" from passing StartsWith.
                string basePath = Path.GetFullPath(Application.StartupPath);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }

                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string destinationPath = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                    if (!destinationPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Throwing stops the loop, and files already extracted stay in place.
                        throw new IOException(string.Format("Archive entry '{0}' is outside of the application folder.", entry.FullName));
                    }

                    // A folder entry (no name) only makes its folder; a file's folder is made first.
                    Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
                    if (entry.Name.Length == 0)
                    {
                        continue;
                    }

                    // Overwrite is true so existing files in the folder are replaced by the
                    // archive's versions.
                    entry.ExtractToFile(destinationPath, true);
                }

                // Closing the archive first releases its file handle so DeleteFile can remove it.
                zip.Dispose();
                DeleteFile();
                RunUpdatedApplication();
                CloseExitGraceFully();
            }
            catch (Exception ex)
            {
                ShowErrorMessage("EC-AU-M-003", ex.ToString());
            }
            finally
            {
                if (zip != null)
                {
                    zip.Dispose();
                }
            }

        }

        /// <summary>
        /// A failed delete is ignored, so a leftover archive does not stop the relaunch.
        /// </summary>
        private void DeleteFile()
        {
            try
            {
                File.Delete(downlodedZipFile);
            }
            catch (Exception)
            {
            }
        }

        private void RunUpdatedApplication()
        {          
            try
            {
                // With UseShellExecute false, FileName is started directly as an executable.
                var info = new ProcessStartInfo
                {
                    FileName = Path.Combine(Application.StartupPath, exeFileName),
                    UseShellExecute = false
                };
                Process.Start(info);               
            }
            catch (Exception exe)
            {
                ShowErrorMessage("EC-AU-M-004", exe.ToString());
            }
        }

        /// <summary>
        /// Being async void, callers continue at once. After 100 ms it kills the current process,
        /// so no form-closing events run.
        /// </summary>
        private async void CloseExitGraceFully()
        {
            await Task.Delay(100);

            if (components != null)
            {
                components.Dispose();
            }

            Process.GetCurrentProcess().Kill();
            
        }

        /// <summary>
        /// Every error path ends here. After the box is dismissed, the process is scheduled to end,
        /// so an error never leaves the form running.
        /// </summary>
        private void ShowErrorMessage(string errorCode,string errorText)
        {
            try
            {
                MessageBox.Show(errorText, string.Format("Error Occurred [{0}]", errorCode), MessageBoxButtons.OK, MessageBoxIcon.Error);
                CloseExitGraceFully();
            }
            catch (Exception exe)
            {
                MessageBox.Show("Exception Occurred [EC-AU-M-000]" + exe.ToString());               
            }        
        }

        #region WebClient Events

        void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                // Both sizes go through FormatBytes with two decimals and a unit, for example
                // "Downloaded 1.50KB of 2.00MB".
                lblDownloding.Text = string.Format("Downloaded {0} of {1}", FormatBytes(e.BytesReceived, 2, true), FormatBytes(e.TotalBytesToReceive, 2, true));
                // ProgressPercentage is 0–100, matching the bar's default range.
                pbrDownloading.Value = e.ProgressPercentage;
            }
            catch (Exception exe)
            {
                ShowErrorMessage("EC-AU-E-001", exe.ToString());
            } 
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // A non-null Error means the download did not finish, so extraction is skipped.
                if(e.Error != null)
                {
                    ShowErrorMessage("EC-AU-E-002M", e.Error.ToString());
                }
                else
                {
                    ExtractZipFile();
                }
            }
            catch (Exception exe)
            {
                ShowErrorMessage("EC-AU-E-002", exe.ToString());
            }
        }

        #endregion

        #region To Promote that graceful shut Down and PID remogal 

        /// <summary>
        /// Releases designer components only when called from Dispose and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the fixed-size, centred window with the label and progress bar. It has no
        /// minimise or maximise buttons and no taskbar entry. The label's initial text is replaced
        /// by each progress event.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDownloding = new Label();
            this.pbrDownloading = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblDownloding
            // 
            this.lblDownloding.AutoSize = true;
            this.lblDownloding.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblDownloding.ForeColor = Color.MidnightBlue;
            this.lblDownloding.Location = new Point(89, 9);
            this.lblDownloding.Name = "lblDownloding";
            this.lblDownloding.Size = new Size(288, 19);
            this.lblDownloding.TabIndex = 0;
            this.lblDownloding.Text = "Downloaded 12.03 KB of 15.03 MB";
            // 
            // pbrDownloading
            // 
            this.pbrDownloading.Location = new Point(5, 31);
            this.pbrDownloading.Name = "pbrDownloading";
            this.pbrDownloading.Size = new Size(457, 23);
            this.pbrDownloading.TabIndex = 1;
            // 
            // FRMAutoUpdater
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(467, 60);
            this.Controls.Add(this.pbrDownloading);
            this.Controls.Add(this.lblDownloding);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_AUTO_UPDATER";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Auto Updater Utility";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
