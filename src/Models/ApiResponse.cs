/*
 * Result of a call that returns no payload: status code, success flag and optional error.
 */
using System.Net;

namespace IdentityApiModel.Models
{
    public class ApiResponse
    {
        public ErrorModel Error { get; set; }

        public bool IsSuccess { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Leaves IsSuccess false, so this constructor describes a failure unless IsSuccess is set
        /// afterwards.
        /// </summary>
        public ApiResponse(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public ApiResponse(bool isSuccess, HttpStatusCode statusCode)
        {
            IsSuccess = isSuccess;
            StatusCode = statusCode;
        }

        public string ToErrorString()
        {
            return $"StatusCode = {StatusCode}, Error = ({Error?.Code} - {Error?.Message})";
        }
    }
}
