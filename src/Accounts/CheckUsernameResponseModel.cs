/*
 * Reports a username alongside an IsExisting flag, which is false unless set.
 */
namespace IdentityApiModel.Accounts
{
    public class CheckUsernameResponseModel
    {
        public string Username { get; set; }

        public bool IsExisting { get; set; }
    }
}
