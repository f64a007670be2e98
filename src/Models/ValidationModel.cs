/*
 * One validation entry with a code, the key it refers to and a message.
 */
namespace IdentityApiModel.Models
{
    public class ValidationModel
    {
        public string Code { get; set; }
        public string Key { get; set; }
        public string Message { get; set; }
    }
}
