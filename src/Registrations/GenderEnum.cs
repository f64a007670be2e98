/*
 * Male is 0 and Female is 1, so an unset value reads as Male.
 */
namespace IdentityApiModel.Registrations
{
    public enum GenderEnum
    {
        Male,
        Female
    }
}
