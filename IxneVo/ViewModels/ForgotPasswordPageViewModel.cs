/*
 * Runs the password reset as three views on one page. Continue on view 1 sends the user name,
 * birth date and app hash to VerifyUser. On success it keeps the returned user id and code, starts
 * the SMS receiver and a one-minute countdown, and shows view 2. Typing five characters equal to
 * the kept code shows view 3, where the new password is hashed and sent with the kept user id. The
 * shared Instance holds this state between visits, and the login page resets it to view 1.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Input;
using IxneVo.Interfaces;
using IxneVo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IxneVo.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseViewModel
    {
        public static ForgotPasswordPageViewModel Instance { get; } = new ForgotPasswordPageViewModel();

        /// <summary>
        /// Set only by a successful VerifyUser; code stays null before that, so no entry can match
        /// it.
        /// </summary>
        string userId;
        string code;
        /// <summary>
        /// Above zero while a countdown timer runs; StartCountdown reads it so that at most one
        /// timer runs.
        /// </summary>
        int secondsLeft;

        public ForgotPasswordPageViewModel()
        {
            BackCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new LoginPage()));
            View1ContinueCommand = new Command(VerifyUser);
            ConfirmPasswordCommand = new Command(UpdatePassword);
        }

        public string LogoPath => Preferences.Get("LogoPath", "");

        // The user type is the one the login page shows.
        static string UserType => LoginPageViewModel.Instance.IsStudent ? "2" : "1";

        bool view1Visibility = true;
        public bool View1Visibility
        {
            get => view1Visibility;
            set => SetProperty(ref view1Visibility, value);
        }

        bool view2Visibility;
        public bool View2Visibility
        {
            get => view2Visibility;
            set => SetProperty(ref view2Visibility, value);
        }

        bool view3Visibility;
        public bool View3Visibility
        {
            get => view3Visibility;
            set => SetProperty(ref view3Visibility, value);
        }

        /// <summary>Shows view 1, 2 or 3 and hides the others.</summary>
        public void ShowView(int view)
        {
            View1Visibility = view == 1;
            View2Visibility = view == 2;
            View3Visibility = view == 3;
        }

        string userName;
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        DateTime dateOfBirth = DateTime.Today;
        public DateTime DateOfBirth
        {
            get => dateOfBirth;
            set => SetProperty(ref dateOfBirth, value);
        }

        public DateTime CurrentDate => DateTime.Today;

        string otpText;
        /// <summary>Once all five digits are in, the code is checked.</summary>
        public string OtpText
        {
            get => otpText;
            set
            {
                // The check runs only when the text changes and reaches five characters: "1234"
                // does nothing, while "12345" is compared with the server's code, and a mismatch
                // keeps view 2 with an error.
                if (SetProperty(ref otpText, value) && value?.Length == 5)
                {
                    if (value == code)
                    {
                        ErrorLabel = "";
                        ShowView(3);
                    }
                    else
                    {
                        ErrorLabel = "Invalid verification code";
                    }
                }
            }
        }

        string errorLabel;
        public string ErrorLabel
        {
            get => errorLabel;
            set => SetProperty(ref errorLabel, value);
        }

        string timerLabel;
        public string TimerLabel
        {
            get => timerLabel;
            set => SetProperty(ref timerLabel, value);
        }

        bool timerVisibility;
        public bool TimerVisibility
        {
            get => timerVisibility;
            set => SetProperty(ref timerVisibility, value);
        }

        string password;
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        string confirmPassword;
        public string ConfirmPassword
        {
            get => confirmPassword;
            set => SetProperty(ref confirmPassword, value);
        }

        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public ICommand BackCommand { get; }
        public ICommand View1ContinueCommand { get; }
        public ICommand ConfirmPasswordCommand { get; }

        async void VerifyUser()
        {
            if (string.IsNullOrEmpty(UserName))
            {
                App.ShowToast("Please enter the user name");
                return;
            }
            IsBusy = true;
            try
            {
                var hashService = DependencyService.Get<IHashService>();
                // The date is sent as day/month/year with invariant digits, so 5 March 2001
                // becomes 05/03/2001; the app's SMS Retriever hash goes with it.
                var user = await App.CustomSoapService.VerifyUser(UserType, UserName,
                    DateOfBirth.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), hashService.GenerateHashkey());
                // Any str1 other than "1" is a refusal with its message in str2; view 1 stays.
                if (user.str1 != "1")
                {
                    App.ShowToast(user.str2);
                    return;
                }
                // On success str2 holds the user id and str3 the code, which OtpText checks on the
                // phone.
                userId = user.str2;
                code = user.str3;
                // Clearing the entry resets it for the new code without triggering the check.
                OtpText = "";
                ErrorLabel = "";
                hashService.StartSMSRetriverReceiver();
                ShowView(2);
                StartCountdown();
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

        /// <summary>Counts a minute down in TimerLabel; a resend starts the minute again.</summary>
        void StartCountdown()
        {
            // Example: a resend at 25 s left sets secondsLeft back to 60 and returns, so the
            // running timer goes on from 60; a new timer starts only when secondsLeft was 0.
            bool running = secondsLeft > 0;
            secondsLeft = 60;
            TimerVisibility = true;
            TimerLabel = "Resend code in 60 s";
            if (running)
                return;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Ticks on the UI thread; returning false at zero stops the timer and hides the
                // label.
                secondsLeft--;
                TimerLabel = "Resend code in " + secondsLeft + " s";
                TimerVisibility = secondsLeft > 0;
                return secondsLeft > 0;
            });
        }

        async void UpdatePassword()
        {
            // Nothing is sent when the password is empty or differs from the confirmation.
            if (string.IsNullOrEmpty(Password) || Password != ConfirmPassword)
            {
                App.ShowToast("The passwords do not match");
                return;
            }
            IsBusy = true;
            try
            {
                string passwordHash;
                using (var sha = SHA256.Create())
                {
                    // The server gets the 64-character lower-case hex SHA-256 of the UTF-8
                    // password, not the password itself.
                    passwordHash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Password)).Select(b => b.ToString("x2")));
                }
                var result = await App.CustomSoapService.UpdatePassword(UserType, userId, UserName, passwordHash);
                if (result.str1 != "1")
                {
                    App.ShowToast(result.str2);
                    return;
                }
                App.ShowToast("Your password has been changed");
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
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
    }
}
