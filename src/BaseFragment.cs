/*
 * Base for the app's fragments: a subclass sets LayoutID, then calls OnCreateView, which inflates
 * that layout. The progress state is kept in a field as well as on screen. Because the instance is
 * retained across configuration changes, OnResume reapplies the saved state to the newly built
 * view.
 */
using Fragment = Android.Support.V4.App.Fragment;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Content;
using Android.App;

namespace LanvaNo {
    public class BaseFragment: Fragment {
        public static string ARG_OBJECT = "object";

        private bool progress = false;
        protected int LayoutID;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // Retaining the instance keeps the progress field, and the handler of any running
            // request, on the same object when the activity is recreated.
            this.RetainInstance = true;

            // LayoutID must already hold the subclass's layout, because it is read only here.
            return inflater.Inflate(this.LayoutID, container, false);
        }

        public override void OnResume() {
            base.OnResume();

            // Running the setter again lets overrides redraw their views to match a request that
            // is still running, for example after a rotation.
            this.ShowProgress = progress;
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
        }

        protected virtual bool ShowProgress {
            get {
                return progress;
            }

            // The value is stored before the Activity check, so a state set while detached is
            // still applied on the next OnResume.
            set {
                this.progress = value;

                if (this.Activity == null)
                    return;

                if (value && this.Activity.CurrentFocus != null) {
                    this.HideKeyboard();
                }
            }
        }

        protected void SetHeader(View v, string header) {
            if (v != null && v.FindViewById<TextView>(Resource.Id.header) != null) {
                v.FindViewById<TextView>(Resource.Id.header).Text = header;
            }
        }

        protected void HideKeyboard() {
            if (this.Activity.CurrentFocus != null) {
                InputMethodManager inputManager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(this.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
