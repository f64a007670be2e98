/*
 * Wraps one boolean, IsActive, which is false unless assigned.
 */
namespace IdentityApiModel.Accounts
{
    public class IsActiveResponseModel
    {
        public bool IsActive { get; set; }
    }
}
