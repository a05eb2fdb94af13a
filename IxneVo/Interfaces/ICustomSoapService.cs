/*
 * Declares asynchronous account operations: login, verification, fetching user data, logout,
 * password update and settings retrieval. Each returns a CustomDataModel.
 */
using IxneVo.Models;
using System.Threading.Tasks;

namespace IxneVo.Interfaces
{
    public interface ICustomSoapService
    {
        Task<CustomDataModel> GetUser(string suid, string token);

        Task<CustomDataModel> Login(int usertype, string login, string password);

        Task<CustomDataModel> VerifyLogin(int usertype, CustomDataModel obj);

        /// <summary>
        /// This method takes the user type as a string, while Login, VerifyLogin and Logout take it
        /// as an int.
        /// </summary>
        Task<CustomDataModel> GetUserDataV2(string usertype, string suid, string token, string device);

        Task<CustomDataModel> Logout(int usertype, string suid);

        Task<CustomDataModel> VerifyUser(string usertype, string username, string dob, string devicehash);

        Task<CustomDataModel> UpdatePassword(string usertype, string userid, string username, string passwordhash);

        Task<CustomDataModel> GetSetting();
    }
}
