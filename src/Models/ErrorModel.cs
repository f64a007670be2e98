/*
 * Error details sent back by the API: a numeric code, a message and optional per-field validation
 * entries.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Models
{
    public class ErrorModel
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public List<ValidationModel> Validation { get; set; }

        /// <summary>
        /// Lets JsonConvert create the object and then fill its properties from JSON.
        /// </summary>
        public ErrorModel()
        {

        }

        public ErrorModel(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }
}
