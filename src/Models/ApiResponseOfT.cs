/*
 * Result of a call that returns a payload of type T, with status, success flag and optional error.
 */
using System.Net;

namespace IdentityApiModel.Models
{
    public class ApiResponse<T>
    {
        public T Payload { get; set; }

        public ErrorModel Error { get; set; }

        public bool IsSuccess { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Failure constructor: IsSuccess stays false. A non-null message creates Error with Code
        /// set to the numeric status; for example, NotFound with "missing" gives Code 404.
        /// </summary>
        public ApiResponse(HttpStatusCode statusCode, string message = null)
        {
            StatusCode = statusCode;
            if (message != null)
            {
                Error = new ErrorModel((int)statusCode, message);
            }
        }

        public ApiResponse(T payload, HttpStatusCode statusCode)
        {
            Payload = payload;
            IsSuccess = true;
            StatusCode = statusCode;
        }

        /// <summary>
        /// A null Error prints empty parts, for example "StatusCode = InternalServerError, Error =
        /// ( - )".
        /// </summary>
        public string ToErrorString()
        {
            return $"StatusCode = {StatusCode}, Error = ({Error?.Code} - {Error?.Message})";
        }
    }
}
