/*
 * Holds a postal address as street, city, zip and country strings.
 */
namespace IdentityApiModel.Patients
{
    public class PatientAddressModel
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }
}
