/*
 * Maps the exact texts Male and Female to GenderEnum.
 */
namespace IdentityApiModel.Registrations
{
    public class GenderEnumParser
    {
        /// <summary>
        /// The match is case-sensitive, so "male" or null returns false with result left as
        /// GenderEnum.Male. Callers must therefore check the return value.
        /// </summary>
        public static bool TryParse(string value, out GenderEnum result)
        {
            result = GenderEnum.Male;
            switch (value)
            {
                case "Male":
                    result = GenderEnum.Male;
                    return true;
                case "Female":
                    result = GenderEnum.Female;
                    return true;
                default:
                    return false;
            }
        }
    }
}
