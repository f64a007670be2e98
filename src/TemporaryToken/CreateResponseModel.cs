/*
 * Returns the created temporary token as a string.
 */
namespace IdentityApiModel.TemporaryToken
{
    public class CreateResponseModel
    {
        public string Token { get; set; }
    }
}
