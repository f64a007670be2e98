/*
 * Carries a Hash, a CurrentUser string and a flag for form posts.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public class OnboardingRequestModel
    {
        public string Hash { get; set; }

        public string CurrentUser { get; set; }

        public bool IsFormPost { get; set; }
    }
}
