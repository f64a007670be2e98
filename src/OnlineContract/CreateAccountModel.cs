/*
 * Account creation input with a required username, password and form code, plus patient id, source
 * and language.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.OnlineContract
{
    public class CreateAccountModel
    {
        [Required] public string Username { get; set; }

        [Required] public string Password { get; set; }

        [Required] public string FormCode { get; set; }

        public long PatientId { get; set; }

        public string Source { get; set; }

        public string Language { get; set; }
    }
}
