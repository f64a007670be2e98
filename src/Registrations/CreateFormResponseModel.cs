/*
 * Returns the new form's Guid code, whether the account is already confirmed, and its account
 * name.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class CreateFormResponseModel
    {
        public Guid Code { get; set; }
        public bool IsAccountConfirmed { get; set; }
        public string AccountName { get; set; } 
    }
}
