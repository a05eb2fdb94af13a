/*
 * Signs a student or employee in to the portal. Login first checks that both fields are filled,
 * shaking an empty entry through the commands that EntryShakeBehavior sets. It then calls the SOAP
 * Login with user type 2 or 1 and stores the returned session in Preferences. Finally it points
 * the shared PrimaryPageViewModel at the portal with the token, opens PrimaryPage and reports the
 * push id. IsStudent decides both the user type and which entries shake.
 */
using System;
using System.Windows.Input;
using IxneVo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IxneVo.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared instance; ForgotPasswordPageViewModel reads IsStudent from it for the reset's
        /// user type.
        /// </summary>
        public static LoginPageViewModel Instance { get; } = new LoginPageViewModel();

        public LoginPageViewModel()
        {
            LoginCommand = new Command(Login);
            LoginSwitcherCommand = new Command(() => IsStudent = !IsStudent);
            ForgotCommand = new Command(async () =>
            {
                // View 1 is shown first so that a reset left at view 2 or 3 starts over.
                ForgotPasswordPageViewModel.Instance.ShowView(1);
                await Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
            });
        }

        public string LogoPath => Preferences.Get("LogoPath", "");

        public string LoginLabel => IsStudent ? "Student Login" : "Employee Login";

        /// <summary>
        /// Starts on student login; the setter also notifies LoginLabel, which is computed from
        /// IsStudent.
        /// </summary>
        bool isStudent = true;
        public bool IsStudent
        {
            get => isStudent;
            set
            {
                if (SetProperty(ref isStudent, value))
                    OnPropertyChanged(nameof(LoginLabel));
            }
        }

        string userName;
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        string password;
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public ICommand LoginCommand { get; }
        public ICommand LoginSwitcherCommand { get; }
        public ICommand ForgotCommand { get; }

        // Set by each entry's EntryShakeBehavior.
        public ICommand StudentUserNameShakeCommand { get; set; }
        public ICommand StudentPasswordShakeCommand { get; set; }
        public ICommand UserNameShakeCommand { get; set; }
        public ICommand PasswordShakeCommand { get; set; }

        async void Login()
        {
            // For a student with an empty user name, StudentUserNameShakeCommand runs and nothing
            // is sent; a command no behavior has set is null and skipped.
            if (string.IsNullOrEmpty(UserName))
            {
                (IsStudent ? StudentUserNameShakeCommand : UserNameShakeCommand)?.Execute(null);
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                (IsStudent ? StudentPasswordShakeCommand : PasswordShakeCommand)?.Execute(null);
                return;
            }
            IsBusy = true;
            try
            {
                var user = await App.CustomSoapService.Login(IsStudent ? 2 : 1, UserName, Password);
                if (user.str1 != "1")
                {
                    App.ShowToast(user.str2);
                    return;
                }
                // Stored under the keys that LoadingPage reads back.
                Preferences.Set("IsLoggedIn", "1");
                Preferences.Set("Token", user.str2);
                // The reply's field order differs by type: students get Sid in str3 and the years
                // in str7 to str10, while employees get EmpId in str3, TName and Position, then
                // the years in str8 to str11.
                if (IsStudent)
                {
                    Preferences.Set("UserType", "Student");
                    Preferences.Set("Sid", user.str3);
                    Preferences.Set("RegNo", user.str4);
                    Preferences.Set("EName", user.str5);
                    Preferences.Set("RoleId", user.str6);
                    StoreYears(user.str7, user.str8, user.str9, user.str10);
                    // CurrentUrl is set before PrimaryPage is pushed, so the page, bound to this
                    // shared view model, finds it on creation.
                    PrimaryPageViewModel.Instance.CurrentUrl = "https://student.school.example/x9fuxcMOB?token=" + user.str2;
                }
                else
                {
                    Preferences.Set("UserType", "Employee");
                    Preferences.Set("EmpId", user.str3);
                    Preferences.Set("EName", user.str4);
                    Preferences.Set("RoleId", user.str5);
                    Preferences.Set("TName", user.str6);
                    Preferences.Set("Position", user.str7);
                    StoreYears(user.str8, user.str9, user.str10, user.str11);
                    PrimaryPageViewModel.Instance.CurrentUrl = "https://admin.school.example/x9fuxcMOB?token=" + user.str2;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new PrimaryPage());
                // Runs after navigation; UpdateUserFCM catches its own errors and sends nothing
                // without a stored push id.
                PrimaryPageViewModel.Instance.UpdateUserFCM();
            }
            catch (Exception e)
            {
                App.ShowToast(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores the calendar years and the AC pair exactly as the server sent them.
        /// </summary>
        static void StoreYears(string fromYear, string toYear, string fromYearAC, string toYearAC)
        {
            Preferences.Set("FromYear", fromYear);
            Preferences.Set("ToYear", toYear);
            Preferences.Set("FromYearAC", fromYearAC);
            Preferences.Set("ToYearAC", toYearAC);
        }
    }
}
