/*
 * Asks for check progress for a form and username, naming the source page.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoProgressModel
    {
        public string FormCode { get; set; }
        public string Username { get; set; }
        public string SourcePage { get; set; }
    }
}
