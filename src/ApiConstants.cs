/*
 * Holds the fixed text values that name registration targets. The same targets travel as plain
 * string Target properties on the registration request, response and form models.
 */
namespace IdentityApiModel
{
    /// <summary>
    /// Each value is a const, so it is copied into every assembly compiled against it. A changed
    /// value reaches that code only after it is rebuilt.
    /// </summary>
    public class ApiConstants
    {
        /// <summary>
        /// Targets compare as exact strings under ordinal equality, so dashboard in lower case does
        /// not equal Dashboard.
        /// </summary>
        public const string REGISTRATION_TARGET_DEFAULT = "Dashboard";
        public const string REGISTRATION_TARGET_OFFLINE = "Offline";
        public const string REGISTRATION_TARGET_BRAMELOR_PLUS = "BRAMELORPlus";
        public const string REGISTRATION_TARGET_GP_ONLINE = "GPOnline";
        public const string REGISTRATION_TARGET_DOCTOR_ONLINE = "DoctorOnline";
        public const string REGISTRATION_TARGET_PSYCHOLOGY_ONLINE = "PsychologyOnline";
        public const string REGISTRATION_TARGET_DISCOUNT = "Discount";
        public const string REGISTRATION_TARGET_MEDICAL_RECORDS = "MedicalRecords";
        public const string REGISTRATION_TARGET_RESERVATION = "Reservation";
        public const string REGISTRATION_TARGET_PHARMACY = "Pharmacy";
        public const string REGISTRATION_TARGET_LEKAR_ONLINE_B2B = "DoctorOnlineB2B";
        public const string REGISTRATION_TARGET_ESHOP = "eShop";
        public const string REGISTRATION_TARGET_BRAMELOR_NATIVE = "MojeLecba";
    }
}
