/*
 * Request to upgrade an account, with a required username and names, optional personal, contact
 * and agreement details, a Target and an EditorUsername.
 */
using IdentityApiModel.OpenAPI;
using IdentityApiModel.Registrations;
using System;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Patients
{
    public class UpgradeToLightRequestModel
    {
        [Required]
        public string Username { get; set; }

        [Required]
        public string Firstname { get; set; }

        [Required]
        public string Lastname { get; set; }
        /// <summary>
        /// Date of birth and gender are nullable, so both may be absent.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public GenderEnum? Gender { get; set; }
        public string PersonalNumber { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsGeneralAgreement { get; set; }
        public bool IsMarketingAgreement { get; set; }
        public PatientAddressModel ContactAddress { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// Marked with OpenApiParameterIgnore, the only use of that attribute among these models.
        /// </summary>
        [OpenApiParameterIgnore]
        public string EditorUsername { get; set; }
    }
}
