/*
 * Registers a new player account. OnRegister, which the layout calls by name, checks the e-mail,
 * password, repeated password, optional phone number and two required check boxes. It then sends
 * the e-mail, password and phone to the registration service. While the request runs the inputs
 * are hidden. The reply's message is shown in a dialog, and the screen closes only when
 * registration succeeded.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Content.PM;
using Android.Text;

using Java.Interop;

using LanvaNo.Zaldevo;

namespace LanvaNo
{
	/// <summary>
	/// Because orientation changes are handled by the activity, rotating the screen does not
	/// recreate it, so typed values and the pending request's handler stay in place. The keyboard
	/// starts hidden.
	/// </summary>
	[Activity(Label = "@string/app_name", ConfigurationChanges = ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.StateHidden)]	
	public class RegisterUserActivity : BaseActivity
	{	
		/// <summary>
		/// Hides every input and both check boxes while a request runs, so the form cannot be
		/// changed or submitted twice.
		/// </summary>
		protected override bool ShowProgress {
			set {
				base.ShowProgress = value;
				FindViewById (Resource.Id.edtEmail).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.edtPassword).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.edtPasswordAgain).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.edtMobil).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.check1).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.check2).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				FindViewById (Resource.Id.layoutRegisterProgress).Visibility = value ? ViewStates.Gone : ViewStates.Visible;
			}
		}
		
		protected override void OnCreate (Bundle bundle)
		{			
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_register_user);
			Header = this.Resources.GetString(Resource.String.register_user_header);
		}
		
		/// <summary>
		/// [Export] makes the method visible to Java, so a layout's onClick attribute can name it;
		/// for that it must be public and take a View.
		/// </summary>
		[Export]
		public void OnRegister (View v)
		{
			InputEditText edtEmail = FindViewById<InputEditText> (Resource.Id.edtEmail);
			edtEmail.ErrorState = false;
			InputEditText edtPassword = FindViewById<InputEditText> (Resource.Id.edtPassword);
			InputEditText edtPasswordA = FindViewById<InputEditText> (Resource.Id.edtPasswordAgain);
			
			InputEditText edtPhone = FindViewById<InputEditText> (Resource.Id.edtMobil);
			edtEmail.ErrorState = false;
			edtPassword.ErrorState = false;
			edtPasswordA.ErrorState = false;
			edtPhone.ErrorState = false;
			
			CheckBox check1 = FindViewById<CheckBox> (Resource.Id.check1);
			CheckBox check2 = FindViewById<CheckBox> (Resource.Id.check2);
			
			// The checks run in order and stop at the first failure with a toast. The check boxes
			// get no focus, because focus only helps text fields.
			if(!Util.CheckMailAddr(edtEmail.Text))
			{
				Toast.MakeText(this, Resource.String.empty_mail_error, ToastLength.Long).Show();
				edtEmail.Focus(true);
				return;
			}
			// Passwords shorter than eight characters are rejected.
			if(string.IsNullOrEmpty(edtPassword.Text) 
				|| edtPassword.Text.Length < 8)
			{
				Toast.MakeText(this, Resource.String.empty_password_error, ToastLength.Long).Show();
				edtPassword.Focus(true);
				return;
			}
			if(edtPassword.Text != edtPasswordA.Text)
			{
				Toast.MakeText(this, Resource.String.empty_password_again_error, ToastLength.Long).Show();
				edtPasswordA.Focus(true);
				return;
			}
			if(!CheckPhoneNumber (edtPhone.Text))
			{
				Toast.MakeText(this, Resource.String.empty_phone_error, ToastLength.Long).Show();
				edtPhone.Focus(true);
				return;
			}
			if(!check1.Checked)
			{
				Toast.MakeText(this, Resource.String.unchecked_check_error, ToastLength.Long).Show();
				return;
			}
			if(!check2.Checked)
			{
				Toast.MakeText(this, Resource.String.unchecked_check2_error, ToastLength.Long).Show();
				return;
			}
			
			// The handler is attached and progress shown before the call starts, so the reply
			// always finds both in place.
			MobilServiceWcf service = new MobilServiceWcf ();
			service.TPS_DL_RegistrujHracaCompleted += RegisterCompleted;
			ShowProgress = true;
			service.TPS_DL_RegistrujHracaAsync(edtEmail.Text, edtPassword.Text, edtPhone.Text);
		}
			
		void RegisterCompleted (object sender, TPS_DL_RegistrujHracaCompletedEventArgs e)
		{	
			ShowProgress = false;
			// Reading e.Result throws when the call failed, and so does a null result; either case
			// shows the generic web-service error.
			try
			{
				e.Result.isSuccess.ToString();
			}
			catch
			{
				Toast.MakeText(this, this.Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
				return;
			}
			// A screen closed while the request ran has no window left to show the answer on.
			if(IsFinishing)
				return;
			// The dialog cannot be dismissed without pressing OK. On failure the screen stays open
			// so the user can correct the form.
			AlertDialog.Builder dialog = new AlertDialog.Builder(this);
			dialog.SetTitle(Resource.String.registration_header);
			dialog.SetMessage(e.Result.Message);
			dialog.SetCancelable (false);
			dialog.SetPositiveButton (Resource.String.OK, delegate {
				if( e.Result.isSuccess)
					Finish();
			});
			dialog.Show ();
		}
		
		/// <summary>
		/// An empty number is accepted because the phone is optional. Otherwise the number must be
		/// exactly 13 characters starting with "+421", and the text after '+' must parse as a long,
		/// so "+421" plus nine digits passes.
		/// </summary>
		bool CheckPhoneNumber(string phone)
		{
			if(string.IsNullOrEmpty(phone))
				return true;
			if( phone.Length != 13)
				return false;
			if(!phone.StartsWith("+421"))
				return false;
			long num;
			if(!long.TryParse(phone.Substring(1), out num))
				return false;
			return true;
		}
	}
}
