/*
 * Names the registration form whose verification email is to be sent again.
 */
namespace IdentityApiModel.Registrations
{
    public class ResendEmailModel
    {
        public string FormCode { get; set; }
    }
}
