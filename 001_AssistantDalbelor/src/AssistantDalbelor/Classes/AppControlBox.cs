/*
 * Process-wide static strings, null until set. WriteSorted sorts descending only when SortingMode
 * is exactly "1", and ascending for any other value.
 */
#region Namespace: AssistantDalbelor.Classes ****************************
namespace AssistantDalbelor.Classes
{
    #region Public Static Class: AppControlBox ****************************
    public static class AppControlBox
    {
        public static string SortBy;
        public static string SortingMode;
        public static string ApplicationMode;
    }
    #endregion
}
#endregion
