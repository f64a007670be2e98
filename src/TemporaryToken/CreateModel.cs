/*
 * Request to create a temporary token for a username, IP address, language and target, with an
 * optional redirect URL and source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.TemporaryToken
{
    public class CreateModel
    {
        /// <summary>
        /// When the model is validated, [Required] rejects null and, by default, empty strings.
        /// </summary>
        [Required]
        public string Username { get; set; }
        [Required]
        public string IPAddress { get; set; }
        [Required]
        public string Language { get; set; }
        [Required]
        public string Target { get; set; }
        public string RedirectUrl { get; set; }
        public string Source { get; set; }
    }
}
