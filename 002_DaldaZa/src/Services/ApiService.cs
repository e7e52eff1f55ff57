using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DaldaZa.Classes;
using Newtonsoft.Json;

namespace DaldaZa.Services
{
    /// <summary>
    /// Calls the company's REST API. The URL is urlBase + servicePrefix + controller; controller
    /// already carries the query string the caller built, so it is sent as it stands. Every
    /// failure comes back as IsSuccess=false with the reason in Message.
    /// </summary>
    public class ApiService
    {
        #region Metodos
        /// <summary>
        /// GET of a list: Result holds a List&lt;T&gt;.
        /// </summary>
        public async Task<Response> Get<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            return await Send(urlBase, servicePrefix, controller, tokenType, accessToken, null,
                result => JsonConvert.DeserializeObject<List<T>>(result));
        }

        /// <summary>
        /// GET of a single object: Result holds a T, or null when the API answers null.
        /// </summary>
        public async Task<Response> GetSinList<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            return await Send(urlBase, servicePrefix, controller, tokenType, accessToken, null,
                result => JsonConvert.DeserializeObject<T>(result));
        }

        /// <summary>
        /// GET of a bare value (a text such as "A" or a number): Result holds that value.
        /// </summary>
        public async Task<Response> GetFirs(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            return await Send(urlBase, servicePrefix, controller, tokenType, accessToken, null,
                result => JsonConvert.DeserializeObject(result));
        }

        /// <summary>
        /// POST of model as JSON; the answer is not read.
        /// </summary>
        public async Task<Response> PostSinList<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, T model)
        {
            return await Send(urlBase, servicePrefix, controller, tokenType, accessToken, model, result => null);
        }

        /// <summary>
        /// POST of the credentials with the token: Result holds the signed-in User.
        /// </summary>
        public async Task<Response> GetUserByEmail<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, T model)
        {
            return await Send(urlBase, servicePrefix, controller, tokenType, accessToken, model,
                result => JsonConvert.DeserializeObject<Models.User>(result));
        }

        /// <summary>
        /// POST of the credentials without a token, to check them before asking for one.
        /// </summary>
        public async Task<Response> GetUserByEmail2<T>(string urlBase, string servicePrefix, string controller, T model)
        {
            return await Send(urlBase, servicePrefix, controller, null, null, model,
                result => JsonConvert.DeserializeObject<Models.User>(result));
        }

        /// <summary>
        /// Asks the token endpoint for a bearer token (password grant). Null when the call fails;
        /// a refused grant comes back with Error and ErrorDescription.
        /// </summary>
        public async Task<TokenResponse> GetToken(string urlBase, string username, string password)
        {
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);
                var response = await client.PostAsync("Token",
                    new StringContent(string.Format("grant_type=password&username={0}&password={1}",
                        Uri.EscapeDataString(username), Uri.EscapeDataString(password)),
                    Encoding.UTF8, "application/x-www-form-urlencoded"));
                var resultJSON = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<TokenResponse>(resultJSON);
            }
            catch
            {
                return null;
            }
        }

        private async Task<Response> Send(string urlBase, string servicePrefix, string controller, string tokenType,
            string accessToken, object model, Func<string, object> read)
        {
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri(urlBase);
                if (tokenType != null)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(tokenType, accessToken);
                }
                var url = servicePrefix + controller;
                var response = model == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    return new Response
                    {
                        IsSuccess = false,
                        Message = string.IsNullOrEmpty(result) ? response.ReasonPhrase : result,
                    };
                }
                return new Response
                {
                    IsSuccess = true,
                    Message = "Ok",
                    Result = read(result),
                };
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message,
                };
            }
        }
        #endregion
    }
}
