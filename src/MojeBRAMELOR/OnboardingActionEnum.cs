/*
 * Two values, Register (0) and Link (1), so an unset value reads as Register.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public enum OnboardingActionEnum
    {
        Register,
        Link
    }
}
