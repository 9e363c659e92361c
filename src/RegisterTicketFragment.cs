/*
 * Lets the user register a bet ticket by typing or scanning its code, purchase date, time and
 * odds, checking them, then sending them to the web service. The code field suggests codes stored
 * on the device, and the date and time fields open picker dialogs instead of being typed into. The
 * pickers, the scanner and TextToDate/TextToTime all share one text layout: "d.M.yyyy" for the
 * date and "H:m" for the time. While a request runs, ShowProgress hides the inputs and the pickers
 * stay closed. After a successful reply the code is stored, the suggestions are rebuilt and the
 * form is cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Android.Content;
using Android.Views;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views.Animations;
using Android.Text;

using ZXing.Mobile;

using LanvaNo.Zaldevo;

namespace LanvaNo
{
	public class RegisterTicketFragment : BaseFragment
	{
		/// <summary>
		/// Builds a new adapter from DataAccess.GetData() on each call, so calling it again after a
		/// code is stored is what makes that code show up in the suggestions.
		/// </summary>
		public void SetAutoCompleteDataSource (View v)
		{
			AutoCompleteEditText text = v.FindViewById<AutoCompleteEditText> (Resource.Id.edtDKP);
			ArrayAdapter<String> adapter = new ArrayAdapter<String> (Activity, Resource.Layout.simple_dropdown_item_1line, DataAccess.GetData().ToArray());
			text.Adapter = adapter;
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			LayoutID = Resource.Layout.fragment_register_ticket;
			View v = base.OnCreateView (inflater, container, savedInstanceState);
			SetAutoCompleteDataSource (v);

			SetHeader (v, Resources.GetString(Resource.String.register_ticket_header));

			v.FindViewById<Button> (Resource.Id.btnTicketRegister).Click += OnRegisterTicket;
			v.FindViewById<Button> (Resource.Id.btnScan).Click += OnScanClick;
			
			TextView _date = v.FindViewById<TextView> (Resource.Id.edtDate);
			// Both focus and touch-up open the picker: focus covers the first tap, and touch-up
			// covers tapping a field that already has focus, where no focus change fires.
			_date.FocusChange += (object sender, View.FocusChangeEventArgs e) => {
				if(e.HasFocus)
					ShowDatePicker(_date.Text);
			};
			
			_date.Touch += (object sender, View.TouchEventArgs e) => {
				if(e.Event.Action == MotionEventActions.Up)
					ShowDatePicker(_date.Text);
			};
			
			// The time field has its own variable, since each lambda captures the variable, not
			// the view.
			TextView _time = v.FindViewById<TextView> (Resource.Id.edtTime);
			_time.FocusChange += (object sender, View.FocusChangeEventArgs e) => {
				if(e.HasFocus)
					ShowTimePicker(_time.Text);
			};
			
			_time.Touch += (object sender, View.TouchEventArgs e) => {
				if(e.Event.Action == MotionEventActions.Up)
					ShowTimePicker(_time.Text);
			};
			return v;
		}
		
		/// <summary>
		/// An empty or unparsable field opens the picker on today. DatePickerDialog counts months
		/// from 0, so March (3) is passed as 2.
		/// </summary>
		private void ShowDatePicker (string _date)
		{
			if(ShowProgress)
				return;
			DateTime date = TextToDate(_date);
			DatePickerDialog dialog = new DatePickerDialog (Activity, HandleDateSet, date.Year, date.Month - 1, date.Day);
			
			// With the CheckDate resource flag set, choices are limited to a fixed lower date up
			// to now. Both bounds are converted to milliseconds since the Unix epoch in UTC, which
			// is the form DatePicker takes.
			if(Resources.GetBoolean(Resource.Boolean.CheckDate))
			{
				dialog.DatePicker.MinDate = (long)new DateTime(2013,09,01).ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
				dialog.DatePicker.MaxDate = (long)DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
			}
			dialog.Show ();
		}
		
		private void ShowTimePicker (string time)
		{
			if(ShowProgress)
				return;
			// Defaults to the current time. TextToTime overwrites hour and minute only when the
			// field holds a valid time.
			int hour = DateTime.Now.Hour;
			int min = DateTime.Now.Minute;
			TextToTime(time, ref hour, ref min);
			// The final true asks for a 24-hour picker, matching the "HH:mm" text that
			// HandleTimeSet writes.
			TimePickerDialog dialog = new TimePickerDialog (Activity, HandleTimeSet, hour, min, true);
			dialog.Show ();
		}
		
		/// <summary>
		/// Sets the base state first and then returns if the view does not exist yet or is gone.
		/// Invisible rather than Gone keeps each field's space, so the layout does not shift.
		/// Hiding the register button stops a second request while one is running.
		/// </summary>
		protected override bool ShowProgress {
			set {
				base.ShowProgress = value;
				if(View == null)
					return;
				View.FindViewById (Resource.Id.layoutTicketProgress).Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
				View.FindViewById (Resource.Id.edtDKP).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				View.FindViewById (Resource.Id.edtDate).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				View.FindViewById (Resource.Id.edtTime).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				View.FindViewById (Resource.Id.edtOdds).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
				View.FindViewById (Resource.Id.btnTicketRegister).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
			}
		}
		
		/// <summary>
		/// The scan result arrives in a task continuation. Only a scan that ran to completion is
		/// handled, and the field updates are moved to the UI thread. A null result changes
		/// nothing.
		/// </summary>
		public void OnScanClick (Object sender, EventArgs e)
		{
			MobileBarcodeScanner scanner = new MobileBarcodeScanner(Activity);
			scanner.UseCustomOverlay = false;
			scanner.TopText = Resources.GetText(Resource.String.scanner_top_text);
			scanner.BottomText = Resources.GetText(Resource.String.scanner_bottom_text);
			scanner.Scan().ContinueWith((t) =>
			{
				if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
				{
					Activity.RunOnUiThread(() =>
					{
						if(t.Result != null)
						{
							// Two text layouts are accepted. The first is a 16-17 digit code, a
							// date as dd-mm-yyyy, a time as hh:mm and odds. The second has a time
							// with seconds and odds with a comma. The unescaped '.' matches any
							// character, and neither pattern is anchored.
							System.Text.RegularExpressions.Match mRozp = System.Text.RegularExpressions.Regex.Match(t.Result.Text, @"(\d{16,17}) (\d{2})-(\d{2})-(\d{4}) (\d{2}):(\d{2}) (\d{1,3}).(\d{2})",
						                                                                                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
							System.Text.RegularExpressions.Match mIPhone = System.Text.RegularExpressions.Regex.Match(t.Result.Text, @"(\d{16,17}) (\d{2}).(\d{2}).(\d{4}) (\d{2}):(\d{2}):(\d{2}) (\d{1,3}),(\d{2})",
						                                                                                           System.Text.RegularExpressions.RegexOptions.IgnoreCase);
							
							AutoCompleteEditText edtDKP = View.FindViewById<AutoCompleteEditText> (Resource.Id.edtDKP);
							InputEditText edtDate = View.FindViewById<InputEditText> (Resource.Id.edtDate);
							InputEditText edtTime = View.FindViewById<InputEditText> (Resource.Id.edtTime);
							InputEditText edtOdds = View.FindViewById<InputEditText> (Resource.Id.edtOdds);
							
							if(mRozp.Success == true)
							{
								// Tokens are read by position after splitting on spaces: code,
								// date, time, odds. A date of "dd-mm-yyyy" becomes "dd.mm.yyyy",
								// the form the date check expects, and odds of "2.50" are copied
								// as they are.
								string[] res = t.Result.Text.Split(' ');
								edtDKP.Text = res[0];
								edtOdds.Text = res[3];
								edtDate.Text = res[1].Replace("-",".");
								edtTime.Text = res[2];
							}
							else if(mIPhone.Success == true)
							{
								string[] res = t.Result.Text.Split(' ');
								edtDKP.Text = res[0];
								edtOdds.Text = res[3];
								edtDate.Text = res[1].Replace("-",".");
								// Removing the last three characters drops the seconds, so
								// "14:30:15" becomes "14:30". Odds such as "2,50" keep their
								// comma, which OnRegisterTicket turns into a dot.
								edtTime.Text = res[2].Remove(res[2].Length - 3);
							}
							else
							{
								Toast.MakeText(Application.Context, Resource.String.scanner_data_eror, ToastLength.Long).Show();
							}
						}
					});
				}
			});
		}
		
		/// <summary>
		/// Clears the error flags, then checks the code, date, time and odds in that order. The
		/// first failure shows a toast, moves focus to that field and stops. The service is called
		/// only when every check passes.
		/// </summary>
		public void OnRegisterTicket (Object sender, EventArgs e)
		{
			AutoCompleteEditText edtDKP = View.FindViewById<AutoCompleteEditText> (Resource.Id.edtDKP);
			InputEditText edtDate = View.FindViewById<InputEditText> (Resource.Id.edtDate);
			InputEditText edtTime = View.FindViewById<InputEditText> (Resource.Id.edtTime);
			InputEditText edtOdds = View.FindViewById<InputEditText> (Resource.Id.edtOdds);
			
			edtDKP.ErrorState = false;
			edtDate.ErrorState = false;
			edtTime.ErrorState = false;
			edtOdds.ErrorState = false;
			
			string dot = ".";
			
			decimal dOdds;
			int time_hour = 0;
			int time_min = 0;
			
			// With commas turned into dots, "2,50" and "2.50" both parse under the invariant
			// culture.
			string oddsText = edtOdds.Text.Replace(",", dot);
			
			if(string.IsNullOrEmpty (edtDKP.Text))
			{
				Toast.MakeText(Activity, Resource.String.empty_dkp_error, ToastLength.Long).Show();
				edtDKP.Focus(true);
				return;
			}
			
			// "d.M.yyyy" takes one- or two-digit day and month with a four-digit year, so both the
			// picker's unpadded text and the scanner's padded text pass. A day that does not exist
			// in that month fails.
			if(string.IsNullOrEmpty (edtDate.Text) || !DateTime.TryParseExact (edtDate.Text, "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
			{
				Toast.MakeText(Activity, Resource.String.empty_date_error, ToastLength.Long).Show();
				edtDate.Focus(true);
				return;
			}
			
			// The time must parse as "H:m" with an hour of 0-23 and a minute of 0-59.
			if(!TextToTime (edtTime.Text, ref time_hour, ref time_min))
			{
				Toast.MakeText(Activity, Resource.String.empty_time_error, ToastLength.Long).Show();
				edtTime.Focus(true);
				return;
			}
			
			// Odds must be non-empty and made only of digits with at most one decimal point, since
			// AllowDecimalPoint permits no sign or whitespace. At most two digits may follow the
			// dot: "2.5" and "2.50" pass, while "2.505" fails.
			if( string.IsNullOrEmpty(oddsText) ||
			   !decimal.TryParse (oddsText, NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out dOdds)
			   || (oddsText.Contains(dot) && oddsText.Substring(oddsText.IndexOf(dot) + 1).Length > 2 ))
			{
				Toast.MakeText(Activity, Resource.String.empty_odds_error, ToastLength.Long).Show();
				edtOdds.Focus(true);
				return;
			}
			// Progress is shown only after validation, so a rejected form leaves the inputs
			// visible.
			ShowProgress = true;
			
			
			// The date was checked above, so it is read as typed.
			DateTime purchaseTime = TextToDate(edtDate.Text);
			// Joins the validated date with the parsed hour and minute, with seconds set to zero.
			purchaseTime = new DateTime(purchaseTime.Year, purchaseTime.Month, purchaseTime.Day, time_hour, time_min, 0);
			
			
			// A new client is made for each request, and its completion handler is attached before
			// the asynchronous call starts.
			MobilServiceWcf service = new MobilServiceWcf ();
			service.TPS_DL_RegistrujDoklad2Completed += OnTicketRegistered;
			service.TPS_DL_RegistrujDoklad2Async(Storage.UserName, Storage.UserPassword, edtDKP.Text, purchaseTime, true, dOdds, true);
		}
		
		/// <summary>
		/// Hides the progress first, which the setter allows even without a view, then stops if the
		/// fragment is no longer attached.
		/// </summary>
		void OnTicketRegistered (object sender, TPS_DL_RegistrujDoklad2CompletedEventArgs e)
		{
			ShowProgress = false;
			if(Activity == null)
				return;
			// Reading e.Result throws when the call failed, and so does a null result. Either case
			// shows the generic web-service error instead of the dialog.
			try
			{
				e.Result.isSuccess.ToString();
			}
			catch
			{
				Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
				return;
			}
			
			// The server's message is shown in a dialog that cannot be cancelled. Only on OK, and
			// only when the reply reports success without error, is the code stored and the form
			// cleared. After a failure the entered values stay, so the user can correct them.
			AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
			dialog.SetTitle(Resource.String.ticket_register_completed);
			dialog.SetMessage(e.Result.Message);
			dialog.SetCancelable (false);
			dialog.SetPositiveButton (Resource.String.OK, delegate {
				if(e.Result.isError == true || e.Result.isSuccess == false)
					return;
				DataAccess.InsertDKP(View.FindViewById<AutoCompleteEditText> (Resource.Id.edtDKP).Text);
				SetAutoCompleteDataSource (View);
				View.FindViewById<AutoCompleteEditText> (Resource.Id.edtDKP).Text = string.Empty;
				View.FindViewById<TextView> (Resource.Id.edtDate).Text = string.Empty;
				View.FindViewById<TextView> (Resource.Id.edtTime).Text = string.Empty;
				View.FindViewById<TextView> (Resource.Id.edtOdds).Text = string.Empty;
			});
			dialog.Show ();
		}
		
		private void HandleDateSet (object sender, DatePickerDialog.DateSetEventArgs e)
		{
			// Writes day.month.year without padding, for example "5.3.yyyy", which both the
			// "d.M.yyyy" check and TextToDate read.
			View.FindViewById<TextView> (Resource.Id.edtDate).Text = string.Format("{0}.{1}.{2}", e.Date.Day, e.Date.Month, e.Date.Year);
		}
		
		private void HandleTimeSet (object sender, TimePickerDialog.TimeSetEventArgs e)
		{
			// Pads both parts to two digits, so 9 and 5 give "09:05".
			View.FindViewById<TextView> (Resource.Id.edtTime).Text = string.Format ("{0:00}:{1:00}", e.HourOfDay , e.Minute);
		}

		/// <summary>
		/// Reads the day before the first dot, the month between the first and last dots, and the
		/// year after the last dot. Empty text, a missing dot or an invalid calendar date all
		/// return DateTime.Now instead of throwing.
		/// </summary>
		DateTime TextToDate(string _date)
		{
			try
			{
				if(string.IsNullOrEmpty(_date))
					return DateTime.Now;
				return new DateTime(int.Parse(_date.Substring(_date.LastIndexOf('.') + 1)), int.Parse(_date.Substring(_date.IndexOf('.') + 1,_date.LastIndexOf('.') - (_date.IndexOf('.') + 1))), int.Parse(_date.Substring(0,_date.IndexOf('.'))));
			}
			catch
			{
				return DateTime.Now;
			}
		}

		/// <summary>
		/// Splits at the first ':' and requires an hour from 0 to 23 and a minute from 0 to 59. On
		/// failure the ref values are left unchanged, which is why ShowTimePicker's current-time
		/// defaults survive. A missing ':' makes Substring throw, which is caught and returns
		/// false. "14:30:15" fails because "30:15" is not an integer.
		/// </summary>
		bool TextToTime(string _time, ref int hour, ref int min)
		{
			try
			{
				if(string.IsNullOrEmpty(_time))
					return false;
				int parsedHour, parsedMin;
				if(int.TryParse(_time.Substring(0, _time.IndexOf(':')), out parsedHour) && int.TryParse(_time.Substring(_time.IndexOf(':') + 1), out parsedMin)
				   && parsedHour >= 0 && parsedHour < 24 && parsedMin >= 0 && parsedMin < 60)
				{
					hour = parsedHour;
					min = parsedMin;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
	}
}
