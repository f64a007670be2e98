/*
 * Two values, Email (0) and Mobile (1), so an unset value reads as Email.
 */
namespace IdentityApiModel.BRAMELORCards
{
    public enum OnboardingTypeJsonEnum
    {
        Email,
        Mobile
    }
}
