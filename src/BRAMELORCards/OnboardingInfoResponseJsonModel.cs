/*
 * Holds onboarding data: card number, the person's name, email and postal address, onboarding and
 * registration types, an AuthenticationHash and an optional PatientId.
 */
namespace IdentityApiModel.BRAMELORCards
{
    public class OnboardingInfoResponseJsonModel
    {
        public string CardNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public OnboardingTypeJsonEnum OnboardingType { get; set; }
        /// <summary>
        /// Nullable, so the registration type and the patient id may both be absent.
        /// </summary>
        public RegistrationTypeEnum? PatientRegistrationType { get; set; }
        public string AuthenticationHash { get; set; }
        public long? PatientId { get; set; }
    }
}
