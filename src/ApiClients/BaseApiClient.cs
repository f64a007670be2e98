/*
 * Wraps named HttpClient calls to a JSON API and turns every outcome into an ApiResponse instead
 * of an exception. CallGetApiAsync and the two CallPostApiAsync overloads create a client,
 * optionally fetch a bearer token through GetTokenAsync, send the request and hand the reply to a
 * ProcessResponseAsync overload. That overload deserializes either the payload or an ErrorModel. A
 * failed token fetch is passed back with its status and error, and any exception thrown along the
 * way is logged and reported as InternalServerError. Derived classes reach the API only through
 * these protected methods and supply tokens by overriding GetTokenAsync.
 */
using IdentityApiModel.Models;
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace IdentityApiModel.ApiClients
{
    public class BaseApiClient
    {
        /// <summary>
        /// Logger, factory and client name are set once in the constructor and read on every call;
        /// the name selects which named HttpClient configuration the factory builds.
        /// </summary>
        readonly ILogger _logger;
        readonly IHttpClientFactory _clientFactory;
        readonly string _clientName;

        public BaseApiClient(ILogger logger, IHttpClientFactory clientFactory, string clientName)
        {
            _logger = logger;
            _clientFactory = clientFactory;
            _clientName = clientName;
        }

        /// <summary>
        /// Reads the body as a string first so it can be logged and parsed on both paths. A success
        /// status yields IsSuccess true with the body deserialized as T. An exception from that
        /// deserialization is not caught here but in the calling CallXxx method, which then reports
        /// InternalServerError.
        /// </summary>
        private async Task<ApiResponse<T>> ProcessResponseAsync<T>(HttpResponseMessage response, string methodName)
        {
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                _logger.LogTrace("GET Call success - method {0}, Content = {1}", methodName, content);
                var payload = JsonConvert.DeserializeObject<T>(content);
                return new ApiResponse<T>(payload, response.StatusCode);
            }

            _logger.LogError("GET Call failed - method {0}, statusCode = {1}, Content = {2}", methodName, response.StatusCode, content);

            // Stays null when the error body is not valid ErrorModel JSON, so callers must not
            // assume Error is set on a failed response.
            ErrorModel errorModel = null;
            try
            {
                errorModel = JsonConvert.DeserializeObject<ErrorModel>(content);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "ErrorModel deserialization failed, content = {0}", content);
            }

            // Uses the status-only constructor, so IsSuccess stays false and Payload keeps its
            // default.
            return new ApiResponse<T>(response.StatusCode)
            {
                Error = errorModel
            };
        }

        /// <summary>
        /// Same flow as the generic overload but without a payload: success only sets IsSuccess
        /// true, and the body is logged only on failure.
        /// </summary>
        private async Task<ApiResponse> ProcessResponseAsync(HttpResponseMessage response, string methodName)
        {
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                _logger.LogTrace("GET Call success - method {0}", methodName);
                return new ApiResponse(true, response.StatusCode);
            }

            _logger.LogError("GET Call failed - method {0}, statusCode = {1}, Content = {2}", methodName, response.StatusCode, content);

            ErrorModel errorModel = null;
            try
            {
                errorModel = JsonConvert.DeserializeObject<ErrorModel>(content);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "ErrorModel deserialization failed, content = {0}", content);
            }

            return new ApiResponse(false, response.StatusCode)
            {
                Error = errorModel
            };
        }

        /// <summary>
        /// GET with optional bearer authentication. If requireToken is left true and GetTokenAsync
        /// is not overridden, the token step fails and the call returns InternalServerError without
        /// sending a request.
        /// </summary>
        protected async Task<ApiResponse<T>> CallGetApiAsync<T>(string methodPath, bool requireToken = true)
        {
            try
            {
                var httpClient = _clientFactory.CreateClient(_clientName);
                if (requireToken)
                {
                    var apiResponseToken = await GetTokenAsync();
                    // A failed token fetch ends the call early, copying the token response's
                    // status and error into a response of type T.
                    if (!apiResponseToken.IsSuccess)
                    {
                        return new ApiResponse<T>(apiResponseToken.StatusCode)
                        {
                            Error = apiResponseToken.Error
                        };
                    }

                    // The token response's Payload is the raw token string placed in the
                    // Authorization header of this call's client.
                    httpClient.SetBearerToken(apiResponseToken.Payload);
                }

                // methodPath is passed as given, so it is resolved against any base address
                // configured for the named client, and it doubles as the method name in logs.
                var response = await httpClient.GetAsync(methodPath);
                return await ProcessResponseAsync<T>(response, methodPath);
            }
            catch (Exception ex)
            {
                // Catches everything, including network errors, timeouts and payload
                // deserialization failures; the response then carries only status 500 with no
                // Error.
                _logger.LogError(ex, "CallGetApi({0}) failed", methodPath);
                return new ApiResponse<T>(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// POST whose result is success or failure only; the response body on success is not read
        /// into a payload.
        /// </summary>
        protected async Task<ApiResponse> CallPostApiAsync(string methodPath, string jsonContent, bool requireToken = true)
        {
            try
            {
                var httpClient = _clientFactory.CreateClient(_clientName);
                if (requireToken)
                {
                    var apiResponseToken = await GetTokenAsync();
                    if (!apiResponseToken.IsSuccess)
                    {
                        return new ApiResponse(apiResponseToken.StatusCode)
                        {
                            Error = apiResponseToken.Error
                        };
                    }

                    httpClient.SetBearerToken(apiResponseToken.Payload);
                }

                // jsonContent is sent verbatim as UTF-8 with content type application/json, so
                // callers serialize the body themselves.
                var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(methodPath, content);
                return await ProcessResponseAsync(response, methodPath);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "CallPostApi({0}) failed", methodPath);
                return new ApiResponse(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// POST that also deserializes the success body as T; token handling and error mapping
        /// match CallGetApiAsync.
        /// </summary>
        protected async Task<ApiResponse<T>> CallPostApiAsync<T>(string methodPath, string jsonContent, bool requireToken = true)
        {
            try
            {
                var httpClient = _clientFactory.CreateClient(_clientName);
                if (requireToken)
                {
                    var apiResponseToken = await GetTokenAsync();
                    if (!apiResponseToken.IsSuccess)
                    {
                        return new ApiResponse<T>(apiResponseToken.StatusCode)
                        {
                            Error = apiResponseToken.Error
                        };
                    }

                    httpClient.SetBearerToken(apiResponseToken.Payload);
                }

                var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(methodPath, content);
                return await ProcessResponseAsync<T>(response, methodPath);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "CallPostApi({0}) failed", methodPath);
                return new ApiResponse<T>(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Default token source returns a failed response with status InternalServerError and no
        /// Error. Any call with requireToken true depends on an override returning IsSuccess true
        /// with the token in Payload.
        /// </summary>
        protected virtual Task<ApiResponse<string>> GetTokenAsync()
        {
            return Task.FromResult(new ApiResponse<string>(HttpStatusCode.InternalServerError));
        }
    }
}
