/*
 * Deserializes a JSON download-PDF reply into DownloadPDFFile and raises OnParsed with it
 * synchronously.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{

    public class DranevexDownloadPDFFile
    {
        public delegate void DownloadPDFFileEventHandler(object sender, DownloadPDFFileEventArgs e);

        public event DownloadPDFFileEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            // Default serializer settings are used, so JSON nulls overwrite members and a body of
            // just null yields a null ParsedData; malformed JSON throws before any event is
            // raised.
            UpdateData(JsonConvert.DeserializeObject<DownloadPDFFile>(text));
        }

        private void UpdateData(DownloadPDFFile downloadPDFFile)
        {
            DownloadPDFFileEventArgs e = new DownloadPDFFileEventArgs(downloadPDFFile);
            // Throws NullReferenceException if no handler is attached.
            OnParsed(this, e);
        }

        public class DownloadPDFFileEventArgs : EventArgs
        {
            public DownloadPDFFileEventArgs(DownloadPDFFile downloadPDFFile)
            {
                ParsedData = downloadPDFFile;
            }

            public DownloadPDFFile ParsedData { get; private set; }
        }
    }
}
