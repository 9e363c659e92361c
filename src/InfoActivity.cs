/*
 * Shows a web page inside the app. The URL and the header come from intent extras, and the page
 * loads in a WebView that stays hidden behind the progress view. A WebViewClient turns progress
 * off when the page finishes, which makes the WebView appear.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Net;


namespace LanvaNo {
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, Label = "@string/app_name", WindowSoftInputMode = SoftInput.StateHidden)]
    public class InfoActivity : BaseActivity {
        private class InfoWebViewClient : WebViewClient {
            /// <summary>
            /// The WebView was inflated by this activity, so its Context is the InfoActivity whose
            /// progress gets switched off.
            /// </summary>
            public override void OnPageFinished(WebView view, string url) {
                base.OnPageFinished(view, url);

                ((InfoActivity)view.Context).ShowProgress = false;
            }
        }

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Info);

            // If an intent has no Url extra, GetStringExtra returns null, so nothing loads and the
            // progress view is never shown.
            string content = string.Empty;

            if (this.Intent != null) {
                content = Intent.GetStringExtra("Url");
                Header = Intent.GetStringExtra("Header");
            }

            WebView webView = FindViewById<WebView>(Resource.Id.WebView);

            if (content != null && webView != null) {
                ShowProgress = true;

                webView.SetWebViewClient(new InfoWebViewClient());
                webView.LoadUrl(content);
            }
        }

        protected override bool ShowProgress {
            set {
                base.ShowProgress = value;

                FindViewById(Resource.Id.WebView).Visibility = value ? ViewStates.Gone: ViewStates.Visible;
            }
        }
    }
}
