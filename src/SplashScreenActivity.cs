/*
 * Launcher screen that waits 1500 ms and then opens LoginActivity; NoHistory keeps it out of the
 * back stack, so Back never returns here.
 */
using Android.App;
using Android.OS;
using System.Threading;
using Android.Content.PM;

namespace LanvaNo
{
	[Activity (Label = "@string/app_name", MainLauncher = true, Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]	
	public class SplashScreenActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{			
			base.OnCreate (bundle);
			Thread.Sleep(1500);
			StartActivity(typeof(LoginActivity));
		}
	}
}
