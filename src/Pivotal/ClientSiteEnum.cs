/*
 * Two values: MojeBRAMELOR is 0 and the default, and BRAMELORPlus is 1.
 */
namespace IdentityApiModel.Pivotal
{
    public enum ClientSiteEnum
    {
        MojeBRAMELOR,
        BRAMELORPlus
    }
}
