/*
 * Returns an email, an onboarding type, an onboarding action and a PIN string.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public class OnboardingResponseModel
    {
        public string Email { get; set; }

        public OnboardingTypeEnum OnboardingType { get; set; }

        public OnboardingActionEnum OnboardingAction { get; set; }

        public string PIN { get; set; }
    }
}
