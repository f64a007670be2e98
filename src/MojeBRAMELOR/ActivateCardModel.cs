/*
 * Carries one Hash, which must be non-empty to pass validation.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.MojeBRAMELOR
{
    public class ActivateCardModel
    {
        [Required] public string Hash { get; set; }
    }
}
