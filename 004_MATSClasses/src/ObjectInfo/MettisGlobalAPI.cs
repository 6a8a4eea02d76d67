namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Property names, including Satus, are kept as they stand.
    /// </summary>
    public class MettisGlobalAPI
    {
        public string Satus { get; set; }
        public string Message { get; set; }
        public string URL { get; set; }
        public string Token { get; set; }
    }
}
