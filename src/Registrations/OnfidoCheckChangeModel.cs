/*
 * Names an identity check by its string id; OnfidoCheckFailedModel extends it.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoCheckChangeModel
    {
        public string CheckId { get; set; }
    }
}
