/*
 * Response envelope whose aData record carries a single string field, pdf.
 */
namespace TalvoFen.Classes
{
    public class DownloadPDFFile
    {
        public bool success;
        public DownloadPDFFileRecord aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class DownloadPDFFileRecord
    {
        public string pdf;
    }
}
