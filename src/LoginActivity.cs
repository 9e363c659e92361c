/*
 * Runs the sign-in screen, both automatic and manual. OnCreate logs in at once when a stored email
 * and password both exist; otherwise it prefills a stored email and waits for OnLogin, which
 * checks the fields before calling _Login. _Login hides the form through the ShowProgress override
 * and sends an async request. Its completion handler then does one of four things: shows a
 * service-unavailable toast, shows a blocking update dialog, shows the server's error, or saves
 * the credentials and opens a main screen, finishing this one. Menu items and exported button
 * handlers open other screens, or InfoActivity with a URL extra.
 */
using System;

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
    /// <summary>
    /// Declaring orientation changes here keeps a rotation from recreating the activity, so a login
    /// callback still in flight reaches this same instance.
    /// </summary>
    [Activity(Label = "@string/app_name", ConfigurationChanges = ConfigChanges.Orientation, WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class LoginActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LoginLayout);

            string email = Storage.UserName;
            string psw = Storage.UserPassword;

            // A login only starts automatically when both values are non-empty; a stored password
            // without an email does nothing.
            if (!String.IsNullOrEmpty(email) && !String.IsNullOrEmpty(psw))
            {
                _Login(email, psw);
            }
            else if (!String.IsNullOrEmpty(email))
            {
                // Only the email is restored here; the password field stays empty and the user
                // must type it.
                EditText etEmail = FindViewById<EditText>(Resource.Id.tvLogin);
                etEmail.Text = email;
            }

            Header = Resources.GetString(Resource.String.LoginHeader);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuLogin, menu);
            return true;
        }

        /// <summary>
        /// Returns true for every item, including IDs not listed, so no selection falls through to
        /// the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.mnuLoginResetPassword:
                    // Password reset opens the URL in an external viewer through ACTION_VIEW,
                    // while the other entries open inside the app through StartInfoActivity.
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Util.UrlResetPassword)));
                    break;
                case Resource.Id.mnuLoginEula:
                    StartInfoActivity(Util.UrlEula);
                    break;
                case Resource.Id.mnuLoginGamePlan:
                    StartInfoActivity(Util.UrlGamePlan);
                    break;
                case Resource.Id.mnuLoginHowToPlay:
                    StartInfoActivity(Util.UrlHowtoPlay);
                    break;
                case Resource.Id.mnuLoginAboutApp:
                    StartActivity(new Intent(this, typeof (AboutAppActivity)));
                    break;
            }
            return true;
        }

        protected override bool ShowProgress
        {
            set
            {
                base.ShowProgress = value;
                // Invisible rather than Gone keeps each field's space in the layout, so the form
                // does not shift while progress is shown.
                FindViewById(Resource.Id.tvLogin).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.tvPassword).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.btnLogin).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.btnRegister).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                FindViewById(Resource.Id.btnCheckTicket).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Each call builds a new service and subscribes a fresh lambda; the lambda captures email
        /// and psw, and those exact values are what gets saved on success.
        /// </summary>
        private void _Login(string email, string psw)
        {
            ShowProgress = true;

            MobilServiceWcf service = new MobilServiceWcf();
            service.TPS_DL_Prihlasenie3Completed += (sender, e) => 
            {                
                try
                {
                    // Probe whose result is discarded: reading e.Result throws when the async call
                    // failed, and a null ErrorResult throws here too. Any exception turns into the
                    // service-unavailable toast with the form shown again.
                    e.Result.ErrorResult.isSuccess.ToString();
                }
                catch
                {
                    ShowProgress = false;
                    Toast.MakeText(this, Resources.GetString(Resource.String.ServiceNotAvailable), ToastLength.Long).Show();
                    return;
                }

                string title = String.Empty;
                string message = String.Empty;
                bool showMessage = false;

                if (e.Result.MessageResult != null)
                {
                    // Null Title or Message become empty strings, so the dialog and the toast
                    // below never receive null.
                    title = e.Result.MessageResult.Title == null ? String.Empty : e.Result.MessageResult.Title;
                    message = e.Result.MessageResult.Message == null ? String.Empty : e.Result.MessageResult.Message;

                    // UpdateNeeded wins even when isSuccess is true: no credentials are saved and
                    // no main screen opens. ShowProgress is reset so the form is usable again.
                    if (e.Result.MessageResult.Type == MsgType.UpdateNeeded)
                    {
                        // A screen closed while the login ran has no window left to show the dialog on.
                        if (IsFinishing)
                            return;
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        builder.SetTitle(title);
                        builder.SetMessage(message);
                        builder.SetCancelable(false);
                        builder.SetPositiveButton(Resources.GetString(Resource.String.Close), delegate(object arg0, DialogClickEventArgs arg1) {});
                        builder.Show();
                        ShowProgress = false;
                        return;
                    }
                    // A plain Message only sets a flag; it is shown just when the login also
                    // succeeds and the text is non-empty.
                    if (e.Result.MessageResult.Type == MsgType.Message)
                        showMessage = true;
                }

                if (e.Result.ErrorResult.isSuccess)
                {
                    // save login
                    Storage.UserName = email;
                    // Saving both values makes the next OnCreate log in automatically with them.
                    Storage.UserPassword = psw;

                    if (showMessage && !String.IsNullOrEmpty(message)) 
                    {                                              
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    }

                    // No ShowProgress = false here, because StartMainActivity finishes this
                    // activity.
                    StartMainActivity();
                    return;
                }

                ShowProgress = false;
                // On failure the stored credentials are left as they were. After a failed
                // automatic login the email field is empty, because OnCreate only prefills it when
                // no password is stored.
                Toast.MakeText(this, e.Result.ErrorResult.Message, ToastLength.Long).Show();
            };

            service.TPS_DL_Prihlasenie3Async(new PrihlasenieRequest
            {
                Email = email,
                Heslo = psw,
                Version = Util.Version
            }); 
        }

        private void StartMainActivity()
        { 
            // The is_smartphone boolean resource picks the ViewPager-based MainActivity or the
            // TabHost-based MainTabActivity.
            if (Resources.GetBoolean(Resource.Boolean.is_smartphone))
                StartActivity(typeof(MainActivity));
            else
                StartActivity(typeof(MainTabActivity));
            // Finishing removes the login screen from the back stack, so Back from the main screen
            // does not return here.
            Finish();  
        }

        #region Android SDK 1.5

        /// <summary>
        /// Export exposes the method to Java by name, so it can be bound from the layout, for
        /// example through an onClick attribute.
        /// </summary>
        [Java.Interop.Export]
        public void OnLogin(View v)
        {
            InputEditText etEmail = FindViewById<InputEditText>(Resource.Id.tvLogin);
            InputEditText etPsw = FindViewById<InputEditText>(Resource.Id.tvPassword);

            // Clears error markers left from an earlier attempt before checking again.
            etEmail.ErrorState = false;
            etPsw.ErrorState = false;

            // When both fields are empty, focus goes to the email field but only the password
            // field is marked with an error.
            if (String.IsNullOrEmpty(etEmail.Text) && String.IsNullOrEmpty(etPsw.Text))
            {
                Toast.MakeText(this, Resource.String.ErrorEmailPswIsEmpty, ToastLength.Long).Show();
                etEmail.Focus(true);
                etPsw.ErrorState = true;
                return;
            }

            // Also reached with an empty email and a typed password, since only the both-empty
            // case returns above.
            if (!Util.CheckMailAddr(etEmail.Text))
            {
                Toast.MakeText(this, Resource.String.ErrorEmailNotValid, ToastLength.Long).Show();
                etEmail.Focus(true);
                return;
            }

            // The password is only checked once the email has passed CheckMailAddr.
            if (String.IsNullOrEmpty(etPsw.Text))
            {
                Toast.MakeText(this, Resource.String.ErrorPasswordIsEmpty, ToastLength.Long).Show();
                etPsw.Focus(true);
                return;
            }

            _Login(etEmail.Text, etPsw.Text);
        }

        [Java.Interop.Export]
        public void OnRegister(View v)
        {
            StartActivity(new Intent(this, typeof(RegisterUserActivity)));
        }

        [Java.Interop.Export]
        public void OnCheckTicket(View v)
        {
            StartActivity(typeof(CheckTicketActivity));
        }

        [Java.Interop.Export]
        public void OnGamePlan(View v)
        {
            StartInfoActivity(Util.UrlGamePlan);
        }

        [Java.Interop.Export]
        public void OnVOP(View v)
        {
            StartInfoActivity(Util.UrlEula);
        }

        private void StartInfoActivity(String url)
        {
            var intent = new Intent(this, typeof(InfoActivity));
            // The target URL travels to InfoActivity in the "Url" extra.
            intent.PutExtra("Url", url);
            StartActivity(intent);    
        }

        #endregion
    }
}
