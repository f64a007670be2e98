/*
 * Holds four settable strings, username, current and new password, and EditorUsername, each null
 * until assigned.
 */
namespace IdentityApiModel.Accounts
{
    public class ChangePasswordModel
    {
        public string Username { get; set; }

        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string EditorUsername { get; set; }
    }
}
