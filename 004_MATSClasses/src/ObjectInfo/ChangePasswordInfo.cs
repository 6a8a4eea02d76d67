namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Old and new password carried together for one change request.
    /// </summary>
    public class ChangePasswordInfo
    {
        public string OldPassword;
        public string NewPassword;
    }
}
