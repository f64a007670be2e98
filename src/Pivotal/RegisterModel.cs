/*
 * Registration input with a required username, password, Hash and PIN; optional claims, client
 * site, source and culture; and two consent flags.
 */
using IdentityApiModel.Accounts;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class RegisterModel
    {
        [Required]
        public string Username { get; set; }

        [Required]
        public string Password { get; set; }

        public List<ClaimModel> ClaimList { get; set; }

        /// <summary>
        /// Nullable, so a registration may name no client site; both consents default to false when
        /// omitted.
        /// </summary>
        public ClientSiteEnum? ClientSite { get; set; }

        [Required]
        public string Hash { get; set; }

        [Required]
        public string PIN { get; set; }

        public string Source { get; set; }

        public string Culture { get; set; }

        public bool ConsentGeneral { get; set; }

        public bool ConsentMarketing { get; set; }
    }
}
