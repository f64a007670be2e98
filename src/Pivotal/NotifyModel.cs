/*
 * Carries a required Hash plus optional Email and Source strings.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class NotifyModel
    {
        [Required] public string Hash { get; set; }

        public string Email { get; set; }

        public string Source { get; set; }
    }
}
