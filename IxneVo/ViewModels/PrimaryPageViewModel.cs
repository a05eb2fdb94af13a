using System;
using Xamarin.Essentials;

namespace IxneVo.ViewModels
{
    public class PrimaryPageViewModel : BaseViewModel
    {
        public static PrimaryPageViewModel Instance { get; } = new PrimaryPageViewModel();

        string currentUrl;
        public string CurrentUrl
        {
            get => currentUrl;
            set => SetProperty(ref currentUrl, value);
        }

        /// <summary>
        /// Reports the stored push id for the signed-in user; without a session or a push id there is
        /// nothing to report.
        /// </summary>
        public async void UpdateUserFCM()
        {
            try
            {
                if (Preferences.Get("IsLoggedIn", "") == "1" && Preferences.ContainsKey("FcmId"))
                {
                    // As in LoadingPage, any type other than "student" is staff.
                    bool isStudent = Preferences.Get("UserType", "").ToLower() == "student";
                    await App.CustomSoapService.GetUserDataV2(isStudent ? "2" : "1",
                        Preferences.Get(isStudent ? "Sid" : "EmpId", ""),
                        Preferences.Get("Token", ""), Preferences.Get("FcmId", ""));
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
