/*
 * Returns an AccountId as a string.
 */
namespace IdentityApiModel.Pivotal
{
    public class CreateAccountResponseModel
    {
        public string AccountId { get; set; }
    }
}
