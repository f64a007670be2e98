/*
 * One Type and Value string pair, used as the element type of the ClaimList properties.
 */
namespace IdentityApiModel.Accounts
{
    public class ClaimModel
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
