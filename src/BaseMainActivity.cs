/*
 * Base activity for the main screens that adds the options menu. Three entries load a web page
 * named in Util inside InfoActivity, and one opens the about screen. Logout clears the stored
 * password, starts the login screen and closes this one. Any other item goes to the base handler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ToastLength = Android.Widget.ToastLength;


namespace LanvaNo {
    [Activity(Label = "BaseMainActivity")]
    public class BaseMainActivity : Android.Support.V4.App.FragmentActivity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

        }

        public override bool OnCreateOptionsMenu(IMenu menu) {
            this.MenuInflater.Inflate(Resource.Menu.mainmenu, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.Eula:
                    StartInfoActivity(Util.UrlEula);
                    break;

                case Resource.Id.GamePlan:
                    StartInfoActivity(Util.UrlGamePlan);
                    break;

                case Resource.Id.GameRules:
                    StartInfoActivity(Util.UrlHowtoPlay);
                    break;

                case Resource.Id.About:
                    this.StartActivity(new Intent(this, typeof(AboutAppActivity)));
                    break;

                // Only the password is cleared, so the user name stays in Storage. Finishing takes
                // this activity off the back stack, so pressing back on the login screen does not
                // return here.
                case Resource.Id.Logout:
                    Storage.UserPassword = string.Empty;
                    this.StartActivity(typeof(LoginActivity));
                    this.Finish();
                    break;

                default:
                    // Unhandled ids return the base result; the handled cases break out and return
                    // true to mark the item as consumed.
                    return base.OnOptionsItemSelected(item);
            }

            return true;
        }

        /// <summary>
        /// Only the Url extra is sent, so InfoActivity finds no Header extra and sets its header to
        /// null.
        /// </summary>
        private void StartInfoActivity(string url) {
            Intent intent = new Intent(this, typeof(InfoActivity));
            intent.PutExtra("Url", url);

            this.StartActivity(intent);
        }

        public override void OnBackPressed() {
            base.OnBackPressed();

            this.Finish();
        }
    }
}
