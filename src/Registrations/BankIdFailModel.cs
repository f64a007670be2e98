/*
 * Reports a failed BankId step for a registration form, with a message.
 */
namespace IdentityApiModel.Registrations
{
    public class BankIdFailModel
    {
        public string FormCode { get; set; }
        public string Message { get; set; }
    }
}
