/*
 * Account creation input whose username and password must be non-empty strings, with an optional
 * Source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class CreateAccountRequestModel
    {
        [Required]
        public string Username { get; set; }

        [Required]
        public string Password { get; set; }

        public string Source { get; set; }
    }
}
