/*
 * Lets the user check a ticket code. The code must be exactly 13 characters, and it is then sent
 * asynchronously to the web service with the stored user name and password. While the request
 * runs, a progress view replaces the input. The completion handler hides the progress view and
 * shows a toast on failure; on success it clears the field and shows the service's message in a
 * dialog that only its close button dismisses.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using LanvaNo.Zaldevo;
using ToastLength = Android.Widget.ToastLength;
using Android.Runtime;
using Java.Interop;

namespace LanvaNo {
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, Label = "@string/app_name", WindowSoftInputMode = SoftInput.StateHidden)]
    public class CheckTicketActivity : BaseActivity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CheckTicket);

            Header = this.Resources.GetString(Resource.String.titleCheckTicket);
        }

        /// <summary>
        /// Hides the input and button while a check runs, so a second check cannot start until the
        /// first returns; Invisible keeps their space in the layout.
        /// </summary>
        protected override bool ShowProgress {
            set {
                base.ShowProgress = value;

                FindViewById(Resource.Id.editDoklad).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.btnCheckDoklad).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        [Export("OnCheckTicket")]
        public void OnCheckTicket(View v) {
            InputEditText editText = FindViewById<InputEditText>(Resource.Id.editDoklad);
            editText.ErrorState = false;

            // An empty field or any length other than 13 is rejected here without a service call;
            // for example, a 12-character code gives the toast and marks the field.
            if (string.IsNullOrEmpty(editText.Text) || editText.Text.Length != 13) {
                Toast.MakeText(this, Resource.String.IncorrectTicketCode, ToastLength.Long).Show();
                editText.ErrorState = true;
            }
            else {
                // A new client is made for each check, and the handler is attached before the call
                // starts so the completion cannot be missed.
                MobilServiceWcf service = new MobilServiceWcf();
                service.TPS_DL_OverTiketCompleted += new TPS_DL_OverTiketCompletedEventHandler(CheckTicketCompleted);
                ShowProgress = true;

                service.TPS_DL_OverTiketAsync(Storage.UserName, Storage.UserPassword, editText.Text);
            }
        }

        private void CheckTicketCompleted(object sender, TPS_DL_OverTiketCompletedEventArgs e) {
            // Progress is turned off first, so the input comes back on both failure and success.
            ShowProgress = false;

            try {
                // Reading e.Result throws when the call ended in an error, and a null Result
                // throws on the member access, so both cases land in the catch.
                e.Result.isSuccess.ToString(); // Test na existenciu výsledku
            }
            catch {
                Toast.MakeText(this, this.Resources.GetString(Resource.String.ChechTicketFailed), ToastLength.Long).Show();
                return;
            }

            FindViewById<TextView>(Resource.Id.editDoklad).Text = string.Empty;

            // A screen closed while the check ran has no window left to show the result on.
            if (IsFinishing)
                return;

            AlertDialog.Builder messageDialog = new AlertDialog.Builder(this);
            messageDialog.SetTitle(Resource.String.titleResult);
            messageDialog.SetMessage(e.Result.Message);
            messageDialog.SetCancelable(false);
            messageDialog.SetPositiveButton(Resource.String.AlertBtnClose, delegate { return; });
            messageDialog.Show();
        }
    }
}
