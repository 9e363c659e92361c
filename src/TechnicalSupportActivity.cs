/*
 * Support screen that fills in the email field from the stored user name, checks the form on send
 * and mails the text through the web service. It closes once the reply arrives, whatever the
 * outcome. OnSend is reached from the layout through its Java export, and SendCompleted is where
 * the progress indicator is hidden and the activity finishes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using LanvaNo.Zaldevo;

namespace LanvaNo
{
    [Activity(Label = "@string/app_name", ConfigurationChanges = ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.StateHidden)]
    public class TechnicalSupportActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActivityTechnicalSupport);
            Header = Resources.GetString(Resource.String.technical_support_user_header);

            var email = FindViewById<InputEditText>(Resource.Id.edit_email);
            if (Storage.UserName != null)
                email.Text = Storage.UserName;
        }

        [Export]
        public void OnSend(View v)
        {
            var email = FindViewById<InputEditText>(Resource.Id.edit_email);
            var body = FindViewById<InputEditText>(Resource.Id.edit_body);
            // Both fields lose the error look first, so a field flagged on an earlier attempt does
            // not stay red after it is corrected. Validation then stops at the first bad field,
            // checking email before body.
            email.ErrorState = false;
            body.ErrorState = false;

            if (!Util.CheckMailAddr(email.Text))
            {
                Toast.MakeText(this, Resource.String.register_email_field_err, ToastLength.Long).Show();
                email.Focus(true);
                return;
            }
            if (string.IsNullOrEmpty(body.Text))
            {
                Toast.MakeText(this, Resource.String.register_body_field_err, ToastLength.Long).Show();
                body.Focus(true);
                return;
            }

            var svc = new MobilServiceWcf();
            svc.TPS_DL_SendEmailCompleted += SendCompleted;
            ShowProgress = true;
            svc.TPS_DL_SendEmailAsync(email.Text, body.Text, email.Text);
        }

        private void SendCompleted(object sender, TPS_DL_SendEmailCompletedEventArgs e)
        {
            ShowProgress = false;
            if (e.Error == null && e.TPS_DL_SendEmailResult)
                Toast.MakeText(this, Resources.GetString(Resource.String.message_send), ToastLength.Long).Show();
            else
                Toast.MakeText(this, Resources.GetString(Resource.String.internet_error), ToastLength.Long).Show();
            // This runs on success and on failure alike, so a failed send also leaves the screen.
            Finish();
        }
    }
}
