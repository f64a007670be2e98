/*
 * Holds personal details gathered during registration. Every field is optional, and ToString
 * renders all of them into one bracketed line.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class RegistrationInfoModel
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public GenderEnum? Gender { get; set; }
        public string PostCode { get; set; }
        public string PhoneCode { get; set; }
        public string PhoneNumber { get; set; }
        public string PersonalNumber { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string BenefitCardNumber { get; set; }
        public string PromoCode { get; set; }

        /// <summary>
        /// Null fields print as empty quotes. For example, Firstname A with all else unset gives
        /// [Firstname='A';Lastname='';DateOfBirth='';...;PromoCode='';]. A set DateOfBirth uses the
        /// current culture's default date format.
        /// </summary>
        public override string ToString()
        {
            return $"[Firstname='{Firstname}';Lastname='{Lastname}';DateOfBirth='{DateOfBirth}';Gender='{Gender}';PostCode='{PostCode}';" 
                + "PhoneCode='" + PhoneCode + "';PhoneNumber='" + PhoneNumber + "';PersonalNumber='" + PersonalNumber + "';Street='" + Street 
                + "';City='" + City + "';BenefitCardNumber='" + BenefitCardNumber + "';PromoCode='" + PromoCode +"';]";
        }
    }
}
