/*
 * Fills the about screen from the installed package's version name and lets the user leave it
 * through three handlers: two open web links in another app, and one starts
 * TechnicalSupportActivity. The layout's click attributes reach these handlers by name.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Widget;
using Android.Views;
using Java.Interop;


namespace LanvaNo {
    [Activity(Label = "@string/app_name")]
    public class AboutAppActivity : BaseActivity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.About);

            Header = this.Resources.GetString(Resource.String.titleAbout);

            // The package info is read once, and its VersionName feeds both the version line and
            // the {version} placeholder in the description text.
            PackageInfo packageInfo = this.PackageManager.GetPackageInfo(this.PackageName, PackageInfoFlags.MetaData);
            // Version
            TextView textView = FindViewById<TextView>(Resource.Id.textVersion);
            textView.Text = string.Format("{0} {1}", this.Resources.GetString(Resource.String.Version), packageInfo.VersionName);

            // Description
            textView = FindViewById<TextView>(Resource.Id.textDescription);
            textView.Text = this.Resources.GetString(Resource.String.DescriptionText).Replace("{version}", packageInfo.VersionName);
        }


        /// <summary>
        /// Export makes the method visible to Java under this name, so an onClick attribute in the
        /// layout can call it.
        /// </summary>
        [Export("OnFacebook")]
        public void OnFacebook(View v) {
            StartInfoActivity(Util.UrlFacebook);
        }

        [Export("OnMap")]
        public void OnMap(View v) {
            StartInfoActivity(Util.UrlGoogleMaps);
        }

        [Export("OnSupport")]
        public void OnSupport(View v) {
            this.StartActivity(new Intent(this, typeof(TechnicalSupportActivity)));
        }

        /// <summary>
        /// The main menu loads its links inside InfoActivity, but this method hands the URL to
        /// whatever app handles a view intent.
        /// </summary>
        private void StartInfoActivity(string url) {
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);
        }
    }
}
