/*
 * Pays out a win for a single ticket ID received in the intent. OnPay checks the two card fields:
 * the sequence must be non-empty and the TID exactly 24 characters. It then hides the inputs
 * through the ShowProgress override and sends an async request carrying the credentials saved at
 * login. WinPayCompleted shows the inputs again and then either reports the service as
 * unavailable, shows the server's message and closes the screen on success, or shows that message
 * in a non-cancelable dialog on failure.
 */
using System;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Content;
using LanvaNo.Zaldevo;

namespace LanvaNo
{
    [Activity(Label = "@string/app_name", ConfigurationChanges = ConfigChanges.Orientation, WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class PayWinActivity : BaseActivity
    {
        /// <summary>
        /// Callers must put the ticket ID under this extra key.
        /// </summary>
        public const String EXTRA_TICKET_ID = "TicketId";

        String ticketId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (Intent != null)
                ticketId = Intent.GetStringExtra(EXTRA_TICKET_ID);
            // A missing intent or extra becomes an empty string, so neither the TextView nor the
            // request receives null.
            if (ticketId == null)
                ticketId = String.Empty;

            SetContentView(Resource.Layout.PayWinLayout);
            Header = Resources.GetString(Resource.String.PayWinHeader); 

            FindViewById<TextView>(Resource.Id.tvPayWinTicketId).Text = ticketId;
        }

        protected override bool ShowProgress
        {
            set
            {
                base.ShowProgress = value;
                // Hides both inputs and the pay button while a request is pending; Invisible keeps
                // their layout space.
                FindViewById(Resource.Id.tvPayWinCardSequence).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.tvPayWinCardTid).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.btnPayWin).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        [Java.Interop.Export]
        public void OnPay(View v)
        {
            InputEditText etCardSequence = FindViewById<InputEditText>(Resource.Id.tvPayWinCardSequence);
            InputEditText etCardTid = FindViewById<InputEditText>(Resource.Id.tvPayWinCardTid);

            etCardSequence.ErrorState = false;
            etCardTid.ErrorState = false;

            if (String.IsNullOrEmpty(etCardSequence.Text))
            {
                Toast.MakeText(this, Resource.String.ErrorPayCardSequenceIsEmpty, ToastLength.Long).Show();
                etCardSequence.Focus(true);
                return;
            }  

            // Accepts exactly 24 characters, so 23 or 25 are rejected with the same message as an
            // empty field.
            if (String.IsNullOrEmpty(etCardTid.Text) || etCardTid.Text.Length != 24)
            {
                Toast.MakeText(this, Resource.String.ErrorPayCardTidMakeup, ToastLength.Long).Show();
                etCardTid.Focus(true);
                return;
            }

            ShowProgress = true;

            MobilServiceWcf service = new MobilServiceWcf();
            // A new service and subscription are made for every tap that passes validation.
            service.TPS_DL_VyplatenieVyhryCompleted += WinPayCompleted;
            service.TPS_DL_VyplatenieVyhryAsync(Storage.UserName, Storage.UserPassword, ticketId, etCardSequence.Text, etCardTid.Text, String.Empty, Util.Version);
        }

        private void WinPayCompleted(object sender, TPS_DL_VyplatenieVyhryCompletedEventArgs e)
        {            
            // Reset first, so every branch below leaves the inputs visible again.
            ShowProgress = false;

            try
            {
                // Probe whose result is discarded: a failed call or a null Result throws here, and
                // that becomes the service-unavailable toast.
                e.Result.isSuccess.ToString();
            }
            catch
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.ServiceNotAvailable), ToastLength.Long).Show();
                return;
            }

            if (e.Result.isSuccess)
            {
                Toast.MakeText(this, e.Result.Message, ToastLength.Long).Show();
                // On success the server's message is shown as a toast and the screen closes,
                // returning to whatever opened it.
                Finish();
            }
            else
            {
                // A screen closed while the request ran has no window left to show the answer on.
                if (IsFinishing)
                    return;
                // On failure the screen stays open with the fields filled in, so the user can
                // correct them and try again after closing the dialog.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle(Resource.String.PayWinTitle);
                builder.SetMessage(e.Result.Message);
                builder.SetCancelable(false);
                builder.SetPositiveButton(Resources.GetString(Resource.String.Close), delegate(object arg0, DialogClickEventArgs arg1) {});
                builder.Show();
            }
        }
    }
}
