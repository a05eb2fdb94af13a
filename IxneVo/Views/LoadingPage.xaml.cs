/*
 * Picks the app's first screen when the loading page appears. With internet access, it first
 * refreshes school settings from the SOAP service into Preferences, then reads the stored login
 * flag to open either the primary page, whose URL carries the saved token, or the login page.
 * Without internet it opens the no-internet page. After routing a logged-in user, it sends the
 * stored profile back to the service for verification without waiting on the result. Preferences
 * keys carry all state between these steps.
 */
using IxneVo.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxneVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Init();
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot back out of the
        /// loading page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Declared async void so OnAppearing can start it without awaiting; every time the page
        /// appears again, the routing runs again.
        /// </summary>
        public async void Init()
        {
            if (IsInternet())
            {
                string isLoggedIn = Preferences.Get("IsLoggedIn", "");
                // Awaited so the settings are stored before any next page opens.
                await GetSetting();

                // Only the exact string "1" counts as logged in; a missing key yields "" and
                // routes to the login page.
                if (isLoggedIn == "1")
                {
                    string type = Preferences.Get("UserType", "");
                    // Any type other than "student" (ignoring case), including an empty one, takes
                    // the admin branch.
                    if (type.ToLower().Equals("student"))
                    {
                        PrimaryPageViewModel.Instance.CurrentUrl = "https://student.school.example/x9fuxcMOB?token=" + Preferences.Get("Token", "");
                        await Application.Current.MainPage.Navigation.PushAsync(new PrimaryPage());
                    }
                    else
                    {                        
                        PrimaryPageViewModel.Instance.CurrentUrl = "https://admin.school.example/x9fuxcMOB?token=" + Preferences.Get("Token", "");
                        await Application.Current.MainPage.Navigation.PushAsync(new PrimaryPage());
                    }
                    // Not awaited, so verification starts only after the push completes and its
                    // outcome never changes the page already shown.
                    VerifyLogin(type);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                }
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NoInternetPage(""));
            }
        }
        bool IsInternet()
        {
            var current = Connectivity.NetworkAccess;

            // Only full internet access passes; constrained or local-only access counts as
            // offline.
            if (current == NetworkAccess.Internet)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Settings are saved only when str1 is "1"; otherwise, or if the call throws, the
        /// previously stored values remain.
        /// </summary>
        public async Task GetSetting()
        {
            try
            {
                var setting = await App.CustomSoapService.GetSetting();

                if (setting.str1 == "1")
                {
                    Preferences.Set("SchoolName", setting.str2);
                    Preferences.Set("AdminDomain", setting.str3);
                    Preferences.Set("StudentDomain", setting.str4);
                    Preferences.Set("LogoPath", setting.str5);
                }
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Packs the stored session fields into numbered CustomDataModel slots and calls
        /// VerifyLogin with 2 for students and 1 for everyone else.
        /// </summary>
        public async void VerifyLogin(string type)
        {
            try
            {
                if (type.ToLower() == "student")
                {                    
                    string token = Preferences.Get("Token", "");
                    string sid = Preferences.Get("Sid", "");
                    string regNo = Preferences.Get("RegNo", "");
                    string ename = Preferences.Get("EName", "");
                    string roleid = Preferences.Get("RoleId", "");
                    string fromYear = Preferences.Get("FromYear", "");
                    string toYear = Preferences.Get("ToYear", "");
                    string fromYearAC = Preferences.Get("FromYearAC", "");
                    string toYearAC = Preferences.Get("ToYearAC", "");
                    // Year ranges are joined with an underscore: FromYear "A" and ToYear "B" give
                    // "A_B", and absent keys give "_".
                    var objData = new Models.CustomDataModel { str1 = token, str2 = sid, str3 = regNo, str4 = ename, str5 = roleid, str6 = fromYear + "_" + toYear, str7 = fromYearAC + "_" + toYearAC };
                    await App.CustomSoapService.VerifyLogin(2, objData);
                }
                else
                {
                    string token = Preferences.Get("Token", "");
                    string empId = Preferences.Get("EmpId", "");
                    string ename = Preferences.Get("EName", "");
                    string roleid = Preferences.Get("RoleId", "");
                    string tname = Preferences.Get("TName", "");
                    string position = Preferences.Get("Position", "");
                    string fromYear = Preferences.Get("FromYear", "");
                    string toYear = Preferences.Get("ToYear", "");
                    string fromYearAC = Preferences.Get("FromYearAC", "");
                    string toYearAC = Preferences.Get("ToYearAC", "");
                    // The staff layout differs from the student one, with an extra field before
                    // the year ranges, which move to str7 and str8.
                    var objData = new Models.CustomDataModel { str1 = token, str2 = empId, str3 = ename, str4 = roleid, str5 = tname, str6 = position, str7 = fromYear + "_" + toYear, str8 = fromYearAC + "_" + toYearAC };
                    await App.CustomSoapService.VerifyLogin(1, objData);
                }
            }
            catch(Exception)
            {
                
            }            
        }
    }
}
