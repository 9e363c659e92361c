// Stands in for Mono.Android's small namespaces that src/ names: Android.Content.PM and .Res, Android.OS,
// Android.Net, Android.Util, Android.Graphics (+ .Drawables), Android.Runtime, Android.Views.InputMethods,
// Android.Webkit; and, for using lines only, one real type each of Android.Text, Android.Speech,
// Android.Views.Animations (the smallest names of those namespaces).
using System;
using System.Collections.Generic;

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
    public enum ConfigChanges { Orientation = 128 }
    public enum PackageInfoFlags { MetaData = 128 }
    public class PackageInfo : Java.Lang.Object { public string VersionName { get; set; } }
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new() { VersionName = Host.Version };
    }
}

namespace Android.Content.Res
{
    // Values from Resources/values (values-sw600dp first on a tablet), found by the id's name.
    public class Resources : Java.Lang.Object
    {
        public string GetString(int id) => Host.Value("string", id);
        public string GetText(int id) => GetString(id);
        public bool GetBoolean(int id) => Host.Value("bool", id).Trim() == "true";
        public Graphics.Color GetColor(int id) { Host.Value("color", id); return default; }
        public Graphics.Drawables.Drawable GetDrawable(int id) => new() { Name = Host.Name(id) };
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> m = new();
        public void PutString(string key, string value) => m[key] = value;
        public string GetString(string key) => m.TryGetValue(key, out var v) ? v : null;
    }
    public interface IBinder { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        string s;
        public static Uri Parse(string uriString) => new() { s = uriString };
        public override string ToString() => s;
    }
}

namespace Android.Util { public interface IAttributeSet { } }

namespace Android.Graphics
{
    public struct Color
    {
        public static Color White => default;
        public static Color Transparent => default;
    }
    public class Typeface : Java.Lang.Object { public static Typeface Default { get; } = new(); }
    public enum TypefaceStyle { Normal }
}

// Keeps the resource name, so the device can show an error background.
namespace Android.Graphics.Drawables { public class Drawable : Java.Lang.Object { internal string Name; } }

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None }
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}

// No renderer: the URL is kept and the client hears OnPageFinished from the loop.
namespace Android.Webkit
{
    public class WebView : Views.View
    {
        internal string Url;
        WebViewClient client;
        public WebView(Content.Context c) : base(c) { }
        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void LoadUrl(string url) { Url = url; Host.Post(() => client?.OnPageFinished(this, url)); }
    }
    public class WebViewClient : Java.Lang.Object { public virtual void OnPageFinished(WebView view, string url) { } }
}

namespace Android.Text { public class Html : Java.Lang.Object { } }
namespace Android.Speech { public class RecognizerIntent : Java.Lang.Object { } }
namespace Android.Views.Animations { public class Animation : Java.Lang.Object { } }
