/*
 * Wraps a form's stored data with a flag telling whether the form has expired.
 */
namespace IdentityApiModel.Registrations
{
    public class FormResponseModel
    {
        public FormDataModel FormData { get; set; }
        public bool IsExpired { get; set; }
    }
}
