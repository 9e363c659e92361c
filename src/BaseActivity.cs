/*
 * Holds the screen helpers that the activities share. A progress switch shows or hides a
 * progressFrameLayout view and hides the soft keyboard while busy. A Header property reads and
 * writes a TextView with the header id. Both look up their view on each call, so a layout without
 * it makes them do nothing, and subclasses override ShowProgress to toggle their own views after
 * calling the base.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

namespace LanvaNo {
    [Activity(Label = "@string/app_name")]
    public class BaseActivity : Activity {
        /// <summary>
        /// The property has only a setter and keeps no state here, so callers cannot read the
        /// current progress back.
        /// </summary>
        protected virtual bool ShowProgress {
            set {
                if (value && this.CurrentFocus != null) {
                    this.HideKeyboard();
                }

                if (FindViewById(Resource.Id.progressFrameLayout) != null) {
                    FindViewById(Resource.Id.progressFrameLayout).Visibility = value ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Returns null when the current layout has no header view, and setting it then has no
        /// effect.
        /// </summary>
        protected string Header {
            get {
                if (FindViewById<TextView>(Resource.Id.header) != null) {
                    return FindViewById<TextView>(Resource.Id.header).Text;
                }

                return null;
            }
            set {
                if (FindViewById<TextView>(Resource.Id.header) != null) {
                    FindViewById<TextView>(Resource.Id.header).Text = value;
                }
            }
        }

        protected void HideKeyboard() {
            if (this.CurrentFocus != null) {
                InputMethodManager inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
