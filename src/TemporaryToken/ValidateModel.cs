/*
 * Checks a temporary token against an IP address. Both are required, so null or empty values fail
 * validation.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.TemporaryToken
{
    public class ValidateModel
    {
        [Required]
        public string Token { get; set; }
        [Required]
        public string IpAddress { get; set; }
    }
}
