/*
 * Result of an elevate request: the form code, or flags saying the account is missing or already
 * registered.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class ElevateResponseModel
    {
        public Guid FormCode { get; set; }
        public bool AccountDoesNotExist { get; set; }
        public bool IsAlreadyRegistered { get; set; }
    }
}
