/*
 * Email (0) and Mobile (1), the same members as OnboardingTypeJsonEnum.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public enum OnboardingTypeEnum
    {
        Email,
        Mobile
    }
}
