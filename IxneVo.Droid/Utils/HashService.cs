using System;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Auth.Api.Phone;
using IxneVo.Droid.Utils;
using IxneVo.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(HashService))]
namespace IxneVo.Droid.Utils
{
    /// <summary>
    /// Android implementation of IHashService: the app's SMS Retriever hash, and the receiver that
    /// hands each retrieved SMS to the shared code as MessagingCenter "ReceivedOTP".
    /// </summary>
    public class HashService : IHashService
    {
        /// <summary>
        /// SHA-256 over the package name, a space and the signing certificate; the first 11
        /// characters of its base64.
        /// </summary>
        public string GenerateHashkey()
        {
            var context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            string packageName = context.PackageName;
            var signature = context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Signatures).Signatures[0];
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(packageName + " " + signature.ToCharsString()));
                return Convert.ToBase64String(hash).Substring(0, 11);
            }
        }

        public void StartSMSRetriverReceiver()
        {
            var context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            SmsRetriever.GetClient(context).StartSmsRetriever();
            context.RegisterReceiver(new SmsReceiver(), new IntentFilter(SmsRetriever.SmsRetrievedAction));
        }

        class SmsReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                string message = intent.Extras?.GetString(SmsRetriever.ExtraSmsMessage);
                if (message != null)
                {
                    MessagingCenter.Send(message, "ReceivedOTP");
                }
            }
        }
    }
}
