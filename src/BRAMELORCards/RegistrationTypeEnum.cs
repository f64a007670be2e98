/*
 * Three values, Basic, Light and Full, numbered 0 through 2 in that order.
 */
namespace IdentityApiModel.BRAMELORCards
{
    public enum RegistrationTypeEnum
    {
        Basic,
        Light,
        Full
    }
}
