/*
 * Holds an email and password pair as a plain data class.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace DaldaZa.Classes
{
    public class UserRequest2
    {
        public string Email { get; set; }

        public string Password { get; set; }
    }
}
