/*
 * Wraps a single email address string.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public class EmailModel
    {
        public string Email { get; set; }
    }
}
