/*
 * Fragment version of the ticket check. It builds its layout through BaseFragment and wires the
 * button to OnCheckTicket. OnCheckTicket checks that the code has 13 characters and sends it to
 * the web service with the stored user name and password. The fragment is retained and the reply
 * arrives asynchronously, so the progress override and the completion handler both cope with a
 * missing view or activity. The saved progress state brings the busy view back when the fragment
 * resumes.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using LanvaNo.Zaldevo;
using ToastLength = Android.Widget.ToastLength;
using Android.App;
using Android.Runtime;

namespace LanvaNo {
    [Activity(Label = "CheckTicketFragment")]
    public class CheckTicketFragment : BaseFragment {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // Must be set before the base call, which inflates whatever LayoutID holds.
            this.LayoutID = Resource.Layout.CheckTicketFragment;

            View view = base.OnCreateView(inflater, container, savedInstanceState);
            SetHeader(view, base.Resources.GetString(Resource.String.titleCheckTicket));

            // The handler is added to the newly inflated button, so each new view gets exactly
            // one.
            view.FindViewById<Button>(Resource.Id.btnCheckDoklad).Click += new System.EventHandler(OnCheckTicket);

            return view;
        }

        protected override bool ShowProgress {
            set {
                base.ShowProgress = value;

                // The setter also runs from OnResume and from the completion handler; when no view
                // exists, only the stored state changes.
                if (View == null)
                    return;

                // TxtviewTicketInfo is shown while busy, the opposite of the input and the button.
                View.FindViewById(Resource.Id.TxtviewTicketInfo).Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
                View.FindViewById(Resource.Id.editDoklad).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                View.FindViewById(Resource.Id.btnCheckDoklad).Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        public void OnCheckTicket(object sender, System.EventArgs e) {
            InputEditText editText = View.FindViewById<InputEditText>(Resource.Id.editDoklad);
            editText.ErrorState = false;

            // Same rule as the activity: an empty code or one that is not 13 characters gives a
            // toast and the error state, with no service call.
            if (string.IsNullOrEmpty(editText.Text) || editText.Text.Length != 13) {
                Toast.MakeText(this.Activity, Resource.String.IncorrectTicketCode, ToastLength.Long).Show();
                editText.ErrorState = true;
            }
            else {
                MobilServiceWcf service = new MobilServiceWcf();
                service.TPS_DL_OverTiketCompleted += new TPS_DL_OverTiketCompletedEventHandler(CheckTicketCompleted);
                ShowProgress = true;

                service.TPS_DL_OverTiketAsync(Storage.UserName, Storage.UserPassword, editText.Text);
            }
        }

        /// <summary>
        /// Can run after the fragment is detached; without an attached Activity there is nothing to
        /// show the answer on, and the view is checked below.
        /// </summary>
        private void CheckTicketCompleted(object sender, TPS_DL_OverTiketCompletedEventArgs e) {
            // Runs before the Activity check so the stored state becomes false even when detached,
            // and a later OnResume does not bring back the busy view.
            ShowProgress = false;
            if (this.Activity == null)
                return;

            try {
                e.Result.isSuccess.ToString(); // Test na existenciu výsledku
            }
            catch {
                Toast.MakeText(this.Activity, base.Resources.GetString(Resource.String.ChechTicketFailed), ToastLength.Long).Show();
                return;
            }

            if (View != null) {
                View.FindViewById<TextView>(Resource.Id.editDoklad).Text = string.Empty;
            }

            // The dialog is built on the Activity the fragment is attached to now, so it appears
            // on the current screen.
            AlertDialog.Builder messageDialog = new AlertDialog.Builder(this.Activity);
            messageDialog.SetTitle(Resource.String.titleResult);
            messageDialog.SetMessage(e.Result.Message);
            messageDialog.SetCancelable(false);
            messageDialog.SetPositiveButton(Resource.String.AlertBtnClose, delegate { return; });
            messageDialog.Show();
        }
    }
}
