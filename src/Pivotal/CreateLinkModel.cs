/*
 * Linking input with a required username, Hash and PIN, plus an optional list of ClaimModel
 * entries and a Source.
 */
using IdentityApiModel.Accounts;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class CreateLinkModel
    {
        [Required] public string Username { get; set; }

        [Required] public string Hash { get; set; }

        [Required] public string PIN { get; set; }

        public List<ClaimModel> ClaimList { get; set; }

        public string Source { get; set; }
    }
}
