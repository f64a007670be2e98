/*
 * Carries an email activation token together with the registration form code, both as strings.
 */
namespace IdentityApiModel.Registrations
{
    public class ActivateAccountEmailModel
    {
        public string Token { get; set; }
        public string FormCode { get; set; }
    }
}
