/*
 * Pairs a registration form code with the URL to redirect to at the end.
 */
namespace IdentityApiModel.Registrations
{
    public class FinalRedirectModel
    {
        public string FormCode { get; set; }
        public string RedirectUrl { get; set; }
    }
}
