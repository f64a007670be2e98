/*
 * Carries a required non-empty Token plus an optional Source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Rentador
{
    public class ProcessTokenModel
    {
        [Required]
        public string Token { get; set; }

        public string Source { get; set; }
    }
}
