/*
 * Sends each portal call as a SOAP 1.1 POST and maps the reply onto CustomDataModel. Each public
 * method names its SOAP action and builds its parameters as elements in the Tempuri namespace. It
 * then hands them to Call, which chooses the student or admin endpoint, wraps them in an envelope
 * and posts it. Call copies each child element of the method's Result element into the model
 * property of the same name. All calls share one HttpClient.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using IxneVo.Interfaces;
using IxneVo.Models;
using IxneVo.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(CustomSoapService))]
namespace IxneVo.Services
{
    /// <summary>
    /// The portal's SOAP 1.1 calls. Staff calls (usertype 1) go to the admin site, student calls
    /// (usertype 2) to the student site; GetSetting and GetUser go to the admin site.
    /// </summary>
    public class CustomSoapService : ICustomSoapService
    {
        /// <summary>
        /// One client serves the whole process; each call builds its own request, so no per-call
        /// state is kept on it.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        public Task<CustomDataModel> GetUser(string suid, string token) =>
            Call(false, "GetUser", Parameter("suid", suid), Parameter("token", token));

        public Task<CustomDataModel> Login(int usertype, string login, string password) =>
            Call(usertype == 2, "Login", Parameter("usertype", usertype), Parameter("login", login), Parameter("password", password));

        /// <summary>
        /// obj goes as a nested element with one child per non-null property, named as the
        /// property, so unset fields are left out rather than sent empty; with only str1 set, obj
        /// holds str1 alone.
        /// </summary>
        public Task<CustomDataModel> VerifyLogin(int usertype, CustomDataModel obj) =>
            Call(usertype == 2, "VerifyLogin", Parameter("usertype", usertype),
                new XElement(Tempuri + "obj", typeof(CustomDataModel).GetProperties()
                    .Where(p => p.GetValue(obj) != null)
                    .Select(p => Parameter(p.Name, p.GetValue(obj)))));

        /// <summary>
        /// Here usertype is a string: only "2" goes to the student site, and any other value, null
        /// included, goes to the admin site; VerifyUser and UpdatePassword do the same.
        /// </summary>
        public Task<CustomDataModel> GetUserDataV2(string usertype, string suid, string token, string device) =>
            Call(usertype == "2", "GetUserDataV2", Parameter("usertype", usertype), Parameter("suid", suid),
                Parameter("token", token), Parameter("device", device));

        public Task<CustomDataModel> Logout(int usertype, string suid) =>
            Call(usertype == 2, "Logout", Parameter("usertype", usertype), Parameter("suid", suid));

        public Task<CustomDataModel> VerifyUser(string usertype, string username, string dob, string devicehash) =>
            Call(usertype == "2", "VerifyUser", Parameter("usertype", usertype), Parameter("username", username),
                Parameter("dob", dob), Parameter("devicehash", devicehash));

        public Task<CustomDataModel> UpdatePassword(string usertype, string userid, string username, string passwordhash) =>
            Call(usertype == "2", "UpdatePassword", Parameter("usertype", usertype), Parameter("userid", userid),
                Parameter("username", username), Parameter("passwordhash", passwordhash));

        public Task<CustomDataModel> GetSetting() => Call(false, "GetSetting");

        /// <summary>
        /// The value becomes the element's text content.
        /// </summary>
        static XElement Parameter(string name, object value) => new XElement(Tempuri + name, value);

        /// <summary>
        /// Each Uri is its Api base plus a path; where IXNEVO_API is set, it takes the place of the
        /// base.
        /// </summary>
        static string Endpoint(bool student)
        {
            // Relies on each Uri starting with its Api: with IXNEVO_API set, its trailing slashes
            // are trimmed and the part of the Uri after the Api's length is appended.
            string uri = student ? Constants.StudentUri : Constants.AdminUri;
            string api = Environment.GetEnvironmentVariable("IXNEVO_API");
            return string.IsNullOrEmpty(api)
                ? uri
                : api.TrimEnd('/') + uri.Substring((student ? Constants.StudentApi : Constants.AdminApi).Length);
        }

        static async Task<CustomDataModel> Call(bool student, string method, params XElement[] parameters)
        {
            // The soap prefix is declared on the envelope so that Envelope and Body serialise as
            // soap: elements, while the method element carries the Tempuri namespace.
            var envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Tempuri + method, parameters))));
            var request = new HttpRequestMessage(HttpMethod.Post, Endpoint(student))
            {
                Content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml")
            };
            // SOAP 1.1 routes by this header; its value is the namespace followed by the method
            // name, in double quotes.
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            using (var response = await client.SendAsync(request))
            {
                // A non-success status throws HttpRequestException, which the view models show as
                // a toast.
                response.EnsureSuccessStatusCode();
                var answer = XDocument.Parse(await response.Content.ReadAsStringAsync());
                var model = new CustomDataModel();
                // Only direct children of the method's Result element are read; a name with no
                // matching property is skipped, and a missing Result element leaves every field
                // null.
                foreach (var field in answer.Descendants(Tempuri + method + "Result").Elements())
                {
                    typeof(CustomDataModel).GetProperty(field.Name.LocalName)?.SetValue(model, field.Value);
                }
                return model;
            }
        }
    }
}
