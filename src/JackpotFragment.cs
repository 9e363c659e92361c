/*
 * Shows the current and previous jackpot amounts. OnCreateView builds the view through the base
 * fragment, sets the header, turns on the progress indicator and starts an asynchronous jackpot
 * request. JackpotInfoCompleted turns progress off, then either fills the two amount fields or
 * shows an error toast.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using LanvaNo.Zaldevo;

namespace LanvaNo {
    [Activity(Label = "JackpotFragment")]
    public class JackpotFragment : BaseFragment {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // Set before the base call so the jackpot layout ID is in place when base.OnCreateView
            // runs.
            LayoutID = Resource.Layout.jackpot;
            var result = base.OnCreateView(inflater, container, savedInstanceState);
            SetHeader(result, Resources.GetString(Resource.String.jackpot));
            MobilServiceWcf service = new MobilServiceWcf();
            // The handler is attached before the request starts, so the completion event has a
            // subscriber when it fires.
            service.TPS_DL_JackpotInfoCompleted += new LanvaNo.Zaldevo.TPS_DL_JackpotInfoCompletedEventHandler(JackpotInfoCompleted);
            ShowProgress = true;
            service.TPS_DL_JackpotInfoAsync(Util.Version);
            return result;
        }
        protected override bool ShowProgress {
            set {
                base.ShowProgress = value;
            }
        }
        public void JackpotInfoCompleted(object sender, LanvaNo.Zaldevo.TPS_DL_JackpotInfoCompletedEventArgs e) {
            ShowProgress = false;
            // Once the fragment's view is gone, View is null, and a late reply only turns progress
            // off.
            if (View != null) {
                if (e.Error != null) {
                    Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
                    return;
                }
                // Amounts are shown with two decimals and a euro sign; for example, 1234.5 becomes
                // "1234.50 €" in a culture whose decimal separator is a point.
                View.FindViewById<TextView>(Resource.Id.JackpotActual).Text = string.Format("{0} €", e.Result.ActualJackpot.DrawValue.ToString("0.00"));
                View.FindViewById<TextView>(Resource.Id.JackpotPrevious).Text = string.Format("{0} €", e.Result.PreviousJackpot.DrawValue.ToString("0.00"));
            }
        }
    }
}
