/*
 * Carries data from a passed identity check: names, birth date, personal number, gender and result
 * text. Gender is a string here, whereas RegistrationInfoModel holds a GenderEnum.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class OnfidoCheckSuccessModel
    {
        public string CheckId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string CheckResult { get; set; }
        public string PersonalNumber { get; set; }
        public string Gender { get; set; }
    }
}
