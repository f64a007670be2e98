/*
 * Collects the fixed names and numbers shared across the identity API model. These are role names
 * and claim types found in tokens, client ids, string values for claims, numeric error codes
 * grouped into ranges, and two string validation codes. Every member is a public const, so its
 * value is inlined into each caller at compile time. A changed value therefore reaches a caller
 * only once that caller is rebuilt. The class holds data only and has no methods.
 */
namespace IdentityApiModel
{
    public class IdentityApiConstants
    {
        // roles in access token
        public const string ROLE_BRAMELOR_VKCM = "BRAMELOR_VKCM";
        public const string ROLE_BRAMELOR_VKLABS = "BRAMELOR_VKLABS";
        public const string ROLE_BRAMELOR_VKGNT = "BRAMELOR_VKGNT";
        public const string ROLE_BRAMELOR_VKMASS = "BRAMELOR_VKMASS";
        public const string ROLE_BRAMELOR_VKCMSP = "BRAMELOR_VKCMSP";
        public const string ROLE_BRAMELOR_VKMGEN = "BRAMELOR_VKMGEN";
        public const string ROLE_BRAMELOR_PLUS = "BRAMELOR_EPLUS";
        public const string ROLE_CLINIC_USTI = "BRAMELOR_USTI";
        public const string ROLE_CLINIC_PLZEN = "VKMPLZ";
        public const string ROLE_BRAMELOR_MYC = "BRAMELOR_MYC";
        public const string ROLE_BRAMELOR_OVOA = "BRAMELOR_OVOA";
        // psychology
        public const string ROLE_BRAMELOR_VKPSYCHO = "BRAMELOR_VKCMPSY";
        public const string ROLE_BRAMELOR_VKPSYCHO_SP = "BRAMELOR_VKCMPSYFFS";
        public const string ROLE_BRAMELOR_VKPSYPLUS = "BRAMELOR_VKPSYPLUS";
        public const string ROLE_BRAMELOR_VKPSYFFS = "BRAMELOR_VKPSYFFS";

        public const string ROLE_BRAMELOR_VKMB2B = "BRAMELOR_VKMB2B";
        /// <summary>
        /// Unlike the other roles, this value is lower case and has no BRAMELOR_ prefix, so ordinal
        /// comparison does not match FLOW_ACCESS.
        /// </summary>
        public const string ROLE_FLOW_ACCESS = "flow_access";

        // claims in access token
        public const string CLAIM_ROLE = "role";
        public const string CLAIM_SSO_ID = "sso_id";
        public const string CLAIM_SSO_CAN_LOGIN = "sso_can_login";
        public const string CLAIM_PRAKTIK = "praktik";
        /// <summary>
        /// The value is a format string. For example, string.Format(CLAIM_PRAKTIK_CONDITIONS,
        /// "VZP") yields praktik_conditions_VZP, while the raw constant still contains the literal
        /// {0}.
        /// </summary>
        public const string CLAIM_PRAKTIK_CONDITIONS = "praktik_conditions_{0}"; // {0} = roles (Vyzkoum, VZP, ...)
        /// <summary>
        /// string.Format(CLAIM_PRAKTIK_TECHNICAL_EQUIPMENT, "TE_VZP") gives praktik_te_TE_VZP, with
        /// the TE_ text appearing twice.
        /// </summary>
        public const string CLAIM_PRAKTIK_TECHNICAL_EQUIPMENT = "praktik_te_{0}"; // {0} = roles (TE_Vyzkoum, TE_VZP, ...)

        // additional claims in id token
        public const string CLAIM_GIVEN_NAME = "given_name";
        public const string CLAIM_FAMILY_NAME = "family_name";
        public const string CLAIM_GENDER = "gender";
        public const string CLAIM_BIRTH_DATE = "birth_date";
        public const string CLAIM_PHONE = "phone_number";
        /// <summary>
        /// Each pvt_ claim is a separate type from its unprefixed counterpart, for example
        /// pvt_firstname versus given_name, so reading one never returns the other's value.
        /// </summary>
        public const string CLAIM_PVT_IDENTIFIER = "pvt_identifier";
        public const string CLAIM_PVT_FIRST_NAME = "pvt_firstname";
        public const string CLAIM_PVT_LAST_NAME = "pvt_lastname";
        public const string CLAIM_PVT_EMAIL = "pvt_email";
        public const string CLAIM_PVT_PHONE = "pvt_phone";
        public const string CLAIM_PVT_GENDER = "pvt_gender";
        public const string CLAIM_PVT_BIRTH_DATE = "pvt_birthdate";
        public const string CLAIM_PVT_IS_NOT_EMERGENCY = "pvt_isnotemergency";
        public const string CLAIM_PVT_PATIENT_ID = "pvt_patient_id";
        public const string CLAIM_PVT_2F_REGISTER = "pvt_2f_register";
        public const string CLAIM_PVT_MY_CAN = "pvt_my_can";
        public const string CLAIM_PVT_EMPLOYEE = "pvt_employee";
        public const string CLAIM_RENTADOR_PATIENT_ID = "rentador_patient_id";

        // brameLor claims
        public const string CLAIM_BRAMELOR_IS_REGISTRATION_VERIFIED = "bramelor_is_registration_verified";
        public const string CLAIM_BRAMELOR_REGISTRATION_TYPE = "bramelor_registration_type";
        public const string CLAIM_BRAMELOR_REGISTRATION_SOURCE = "bramelor_registration_source";
        public const string CLAIM_BRAMELOR_CONSENT_GENERAL = "bramelor_consent_general";
        public const string CLAIM_BRAMELOR_CONSENT_MARKETING = "bramelor_consent_marketing";
        public const string CLAIM_BRAMELOR_CONSENT_IDENTITY = "bramelor_consent_identity";
        public const string CLAIM_BRAMELOR_IDENTITY = "bramelor_identity";

        // client ids
        public const string CLIENT_PREMIUM = "premium";
        public const string CLIENT_PREMIUM_LIVE = "premium_live";
        public const string CLIENT_MOBILE = "mobile";
        public const string CLIENT_UMBRACO = "umbraco";
        public const string CLIENT_BRAMELOR_LIVE = "bramelor_live";
        public const string CLIENT_BRAMELOR_LIVE_CODE = "bramelor_live_code";
        public const string CLIENT_BRAMELOR_PLUS = "bramelor_plus";
        public const string CLIENT_BRAMELOR_LEKARNA = "bramelor_eshop";
        public const string CLIENT_MOJE_BRAMELOR = "moje_bramelor";
        public const string CLIENT_MOJE_BRAMELOR2 = "moje_bramelor2";
        public const string CLIENT_MOJE_BRAMELOR_NATIVE = "meuc.frontend";
        public const string CLIENT_MOJE_BRAMELOR_NATIVE_MOJELECBA = "meuc.frontendMojeLecba";

        // other
        public const string VALUE_GENDER_MALE = "male";
        public const string VALUE_GENDER_FEMALE = "female";

        /// <summary>
        /// Claim values are strings, so booleans appear here as lower-case text. bool.ToString()
        /// yields True and False with capitals, which do not equal these values under ordinal
        /// comparison.
        /// </summary>
        public const string VALUE_TRUE = "true";
        public const string VALUE_FALSE = "false";

        /// <summary>
        /// Account levels are plain text. Nothing in this class gives basic, light and full an
        /// order relative to each other.
        /// </summary>
        public const string VALUE_ACCOUNT_BASIC = "basic";
        public const string VALUE_ACCOUNT_LIGHT = "light";
        public const string VALUE_ACCOUNT_FULL = "full";

        // basic error codes

        public const int ERROR_MODEL_VALIDATION = 100;
        public const int ERROR_IDENTITY_VALIDATION = 101;
        public const int ERROR_GENERAL_EXCEPTION = 102;
        public const int ERROR_DB_ERROR = 103;
        public const int ERROR_PROXY_FAILURE = 104;
        public const int ERROR_PROXY_EXCEPTION = 105;

        // login codes

        public const int ERROR_LOGIN_INVALID = 200;

        // account error codes 1000 - 1999

        public const int ERROR_ACCOUNT_USER_NOT_FOUND = 1000;
        public const int ERROR_ACCOUNT_ALREADY_ACTIVE = 1001;
        public const int ERROR_PASSWORD_FORMAT = 1002;
        public const int ERROR_ACCOUNT_CREATE_FAILED = 1003;
        public const int ERROR_ACCOUNT_OR_PASSWORD_INVALID = 1004;
        public const int ERROR_ACCOUNT_LOCKED_OUT = 1005;
        public const int ERROR_ACCOUNT_NOT_CONFIRMED = 1006;
        public const int ERROR_ACCOUNT_RESET_PASSWORD = 1007;
        public const int ERROR_ACCOUNT_CHANGE_PASSWORD = 1008;
        public const int ERROR_ACCOUNT_CONFIRM_EMAIL = 1009;
        public const int ERROR_ACCOUNT_INVALID_TOKEN = 1010;
        public const int ERROR_ACCOUNT_INVALID_PASSWORD = 1011;
        public const int ERROR_ACCOUNT_INVALID_CLINIC_ID = 1012;
        public const int ERROR_ACCOUNT_JIP_FAILED = 1013;

        // token error codes 2000 - 2999

        public const int ERROR_TOKEN_NOT_FOUND = 2000;
        public const int ERROR_TOKEN_TOO_OLD = 2001;
        public const int ERROR_TOKEN_INVALID_IP = 2002;
        public const int ERROR_TOKEN_USER_NOT_FOUND = 2003;

        // PIV error codes 3000 - 3999

        public const int ERROR_PIV_HASH_OR_PIN_INVALID = 3000;
        public const int ERROR_PIV_USER_NOT_FOUND = 3001;
        public const int ERROR_PIV_HASH_ALREADY_USED = 3002;
        public const int ERROR_PIV_FAILED = 3003;
        public const int ERROR_PIV_HASH_INVALID = 3004;
        public const int ERROR_PIV_MISSING_EMAIL = 3005;
        public const int ERROR_PIV_MISSING_PHONE = 3006;
        public const int ERROR_PIV_PIN_EXPIRED = 3007;
        public const int ERROR_PIV_SSO_NOT_ENABLED = 3008;
        public const int ERROR_PIV_ALREADY_2F = 3009;
        public const int ERROR_PIV_SSO_ALREADY_CREATED = 3010;
        public const int ERROR_PIV_USER_NOT_ACTIVE = 3011;
        public const int ERROR_PIV_ACTIVATION_CHANGE = 3012;

        // client error codes 4000 - 4999
        
        public const int ERROR_CLIENT_NOT_FOUND = 4000;

        // grant error codes 5000 - 5999

        public const int ERROR_GRANT_NOT_FOUND = 5000;

        // IDENT2 registration error codes 6000 - 6999

        public const int ERROR_REG_FORM_NOT_FOUND = 6000;
        public const int ERROR_REG_VERIFICATION_TOO_MANY_ATTEMTS = 6001;
        public const int ERROR_REG_VERIFICATION_INVALID_PIN = 6002;
        public const int ERROR_REG_VERIFICATION_TOO_OLD = 6003;
        public const int ERROR_REG_FORM_INVALID_STATE = 6004;
        public const int ERROR_REG_JIP_ERROR = 6005;
        public const int ERROR_REG_FORM_NO_DATA = 6006;
        public const int ERROR_REG_USER_NOT_FOUND = 6007;
        public const int ERROR_REG_FORM_ALREADY_2F = 6008;
        public const int ERROR_REG_ALREADY_CREATED = 6009;
        public const int ERROR_REG_FORM_ALREADY_ACTIVE = 6010;
        public const int ERROR_REG_FORM_NOT_IN_ACTIVATION = 6011;
        public const int ERROR_REG_FORM_EXPIRED = 6012;
        public const int ERROR_REG_ACCOUNT_NOT_FOUND = 6013;
        public const int ERROR_REG_ACCOUNT_ALREADY_ACTIVE = 6014;
        
        // my BRAMELOR registration error codes 7000 - 7999

        public const int ERROR_MOJE_BRAMELOR_JIP_FAILED = 7000;
        public const int ERROR_MOJE_BRAMELOR_SEND_PIN = 7001;
        public const int ERROR_MOJE_BRAMELOR_VALIDATE_PIN = 7002;
        public const int ERROR_MOJE_BRAMELOR_MISSING_EMAIL = 7003;
        public const int ERROR_MOJE_BRAMELOR_MISSING_MOBILE = 7004;
        public const int ERROR_MOJE_BRAMELOR_ALREADY_REGISTERED = 7005;
        public const int ERROR_MOJE_BRAMELOR_INVALID_HASH = 7006;
        public const int ERROR_MOJE_BRAMELOR_PIN_TOO_MANY_TRIES = 7007;
        public const int ERROR_MOJE_BRAMELOR_PIN_TERMINATED = 7008;
        public const int ERROR_MOJE_BRAMELOR_PIN_INVALID = 7009;
        public const int ERROR_MOJE_BRAMELOR_TOO_MANY_PINS = 7010;
        public const int ERROR_MOJE_BRAMELOR_HASH_ALREADY_USED = 7011;
        public const int ERROR_MOJE_BRAMELOR_JIP_PATIENT_MRN_NOT_FOUND = 7012;
        public const int ERROR_MOJE_BRAMELOR_JIP_PATIENT_NOT_FOUND = 7013;
        public const int ERROR_MOJE_BRAMELOR_JIP_ALREADY_CREATED = 7014;
        public const int ERROR_MOJE_BRAMELOR_NO_PATIENT_CLAIM = 7015;
        
        // claims transformation error codes 8000 - 8999

        public const int ERROR_OC_JIP_PATIENT_NOT_FOUND = 8000;
        public const int ERROR_OC_JIP_FAILED = 8001;
        public const int ERROR_OC_JIP_PATIENT_NOT_EQUAL = 8002;
        public const int ERROR_OC_ALREADY_PAIRED = 8003;
        public const int ERROR_OC_ACCOUNT_NOT_FOUND = 8004;
        public const int ERROR_OC_ALREADY_ACTIVE = 8005;
        public const int ERROR_OC_ACTIVATE_INVALID_TOKEN = 8006;
        public const int ERROR_OC_ACTIVATE_CONFIRM_EMAIL = 8007;

        // Rentador claims transformation error codes 9000 - 9999

        public const int ERROR_RENTADOR_TOKEN = 9000;
        public const int ERROR_RENTADOR_JIP_FAILED = 9001;
        public const int ERROR_RENTADOR_ACCOUNT_NOT_PAIRED = 9002;
        public const int ERROR_RENTADOR_USERNAME = 9003;

        // Onfido error codes 10000 - 10999

        public const int ERROR_ONFIDO_FORWARDING_FAILED = 10000;

        // Smartsupp error codes 11000 - 11999

        public const int ERROR_SMARTSUPP_FORWARDING_FAILED = 11000;

        // medical record error codes

        public const int ERROR_PATIENT_ALREADY_LIGHT = 10000;
        public const int ERROR_PATIENT_INVALID_REGISTRATION = 10001;

        // JIP error codes

        public const int ERROR_JIP_GENERAL = 12000;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_INVALID_PARAMS = 12001;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_NOT_VALID_PHONE = 12002;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_PIN_TERMINATED = 12003;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_TOO_MANY_BAD_REQUESTS = 12004;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_TOO_MANY_PIN_ATTEMPTS = 12005;
        public const int ERROR_JIP_SAVE_AUTHENTICATION_UNSPECIFIED_FAIL = 12006;

        // validation result codes

        public const string VALIDATION_GENERAL = "SSO_001";
        public const string VALIDATION_ACCOUNT_ALREADY_EXISTS = "SSO_002";

    }
}
