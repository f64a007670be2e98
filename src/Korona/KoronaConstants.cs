/*
 * Defines claim type names with the korona_ prefix as compile-time constants.
 */
namespace IdentityApiModel.Korona
{
    /// <summary>
    /// Being const, these values are copied into referencing assemblies at compile time, so
    /// changing one requires rebuilding every assembly that uses it.
    /// </summary>
    public class KoronaConstants
    {
        public const string CLAIM_ALLOWED = "korona_allowed";
        public const string CLAIM_FIRSTNAME = "korona_firstname";
        public const string CLAIM_LASTNAME = "korona_lastname";
        public const string CLAIM_GENDER = "korona_gender";
        public const string CLAIM_BIRTHDATE = "korona_birthdate";
        public const string CLAIM_PHONE = "korona_phone";
        public const string CLAIM_EMAIL = "korona_email";
        public const string CLAIM_DOCTOR = "korona_doctor";
        public const string CLAIM_ADMIN = "korona_admin";
        public const string CLAIM_IDENTIFIER = "korona_identifier";
    }
}
