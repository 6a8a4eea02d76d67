/*
 * Connects a button to a PDF download. Each click disables the button and posts the stored file
 * type through WebApiData. The reply is moved onto the button's UI thread and parsed by
 * DranevexDownloadPDFFile. If the parse succeeds, the pdf link is opened only when it is an
 * absolute http or https address. Failures show text on the status label or are logged, and the
 * button is re-enabled once the attempt ends in a result or an error.
 */
using TalvoFen.Parser;
using MATS.Classes;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace MATS.Controllers
{
    public class ControllerDownloadPDFFile
    {
        #region Member's

        Button btnDownloadPDF = null;
        ToolStripStatusLabel labelError = null;
        DranevexDownloadPDFFile downloadPDFFile = null;
        WebApiData downloadPDFFileAPI = null;
        /// <summary>
        /// Fixed at construction, so every click on this instance requests the same file type.
        /// </summary>
        string fileType = string.Empty;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerDownloadPDFFile"/> class.
        /// </summary>
        /// <param name="callerBtn">The caller button.</param>
        /// <param name="label">Error message Label</param>
        /// <param name="fileMode">Type of PDF File</param>
        public ControllerDownloadPDFFile(Button callerBtn, ToolStripStatusLabel label, string fileMode)
        {
            btnDownloadPDF = callerBtn;
            labelError = label;
            fileType = fileMode;
            // The Click handler is attached per instance, so two controllers built on the same
            // button would send two requests per click.
            btnDownloadPDF.Click += BtnDownloadPDF_Click;

            downloadPDFFileAPI = new WebApiData();
            downloadPDFFileAPI.OnReceivedData += DownloadPDFFileAPI_OnReceivedData;

            downloadPDFFile = new DranevexDownloadPDFFile();
            downloadPDFFile.OnParsed += DownloadPDFFile_OnParsed;
        }

        /// <summary>
        /// The parameter shadows the field of the same name; the click handler passes the field in.
        /// </summary>
        void DownloadPDFFile(string fileType)
        {
            try
            {
                // Disabled before posting so repeated clicks cannot queue extra downloads while a
                // reply is pending.
                btnDownloadPDF.Enabled = false;
                // The body is a single field; for example, fileMode "A" sends "type=A".
                downloadPDFFileAPI.GetWebResponse(new string[] { AppControlBox.URLDownloadPDFFile, "POST", "0", "type=" + fileType }, 0, "");
            }
            catch (Exception ex)
            {
                btnDownloadPDF.Enabled = true;
                AppControlBox.LogError("M0-001", ex.ToString());
            }
        }

        #region Events

        private void BtnDownloadPDF_Click(object sender, EventArgs e)
        {
            try
            {
                DownloadPDFFile(fileType);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("E1-001", ex.ToString());
            }
        }

        private void DownloadPDFFileAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // Arrives on a thread-pool thread; the work is posted to the button's UI thread,
                // where its controls may be changed.
                btnDownloadPDF.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (e.Completed)
                        {
                            downloadPDFFile.ParseMessage(e.Data);
                        }
                        else
                        {
                            // Reached when the request did not complete, so nothing is parsed and
                            // the user sees a generic failure.
                            btnDownloadPDF.Enabled = true;
                            labelError.Text = "Failed to Download File.";
                        }
                    }
                    catch (Exception ex)
                    {
                        btnDownloadPDF.Enabled = true;
                        AppControlBox.LogError("E1-002T", ex.ToString());
                    }
                }));
            }
            catch (Exception ex)
            {
                btnDownloadPDF.Enabled = true;
                AppControlBox.LogError("E1-002", ex.ToString());
            }
        }

        private void DownloadPDFFile_OnParsed(object sender, DranevexDownloadPDFFile.DownloadPDFFileEventArgs e)
        {
            try
            {
                // Marshals to the UI thread again, whichever thread the parser raises OnParsed on,
                // because the label and button are changed inside.
                btnDownloadPDF.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (e.ParsedData.success)
                        {
                            Uri pdfUri;
                            // Only an absolute web address is handed to Process.Start; relative
                            // paths and other schemes fall through to the error text.
                            if (TryGetWebUri(e.ParsedData.aData.pdf, out pdfUri))
                            {
                                Process.Start(pdfUri.AbsoluteUri);
                            }
                            else
                            {
                                labelError.Text = "Failed to Download File.";
                            }
                        }
                        else
                        {
                            labelError.Text = e.ParsedData.msg;
                        }

                        // Reached after success, a server message or a rejected link alike, so
                        // each parsed reply ends the attempt.
                        btnDownloadPDF.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        btnDownloadPDF.Enabled = true;
                        AppControlBox.LogError("E1-003T", ex.ToString());
                    }
                }));
            }
            catch (Exception ex)
            {
                btnDownloadPDF.Enabled = true;
                AppControlBox.LogError("E1-003", ex.ToString());
            }
        }

        private static bool TryGetWebUri(string link, out Uri uri)
        {
            return Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion
    }
}
