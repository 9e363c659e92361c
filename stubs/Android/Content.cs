// Stands in for Mono.Android's Android.Content: contexts, intents and shared preferences.
namespace Android.Content;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.Views.InputMethods;

public class Context : Java.Lang.Object
{
    public const string InputMethodService = "input_method", LayoutInflaterService = "layout_inflater";
    public Resources Resources => Host.Res;
    public PackageManager PackageManager => new();
    public string PackageName => Host.Package;
    /// <summary>
    /// Names other than these two give null here, unlike Android, which also returns its other
    /// system services.
    /// </summary>
    public Java.Lang.Object GetSystemService(string name) =>
        name == InputMethodService ? new InputMethodManager() : name == LayoutInflaterService ? new LayoutInflater(this) : null;
    public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Prefs.Get(name);
    public void StartActivity(Intent intent) => Host.Launch(intent);
    public void StartActivity(Type type) => StartActivity(new Intent(this, type));
}

public enum FileCreationMode { Private }
public class DialogClickEventArgs : EventArgs { }

public class Intent : Java.Lang.Object
{
    public const string ActionView = "android.intent.action.VIEW";
    internal readonly Type Type;
    internal readonly Android.Net.Uri Uri;
    readonly Dictionary<string, string> extras = new();
    public Intent(Context packageContext, Type type) { Type = type; }
    public Intent(string action, Android.Net.Uri uri) { Uri = uri; }
    public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
    public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;
}

public interface ISharedPreferences
{
    ISharedPreferencesEditor Edit();
    string GetString(string key, string defValue);
}
public interface ISharedPreferencesEditor
{
    ISharedPreferencesEditor PutString(string key, string value);
    bool Commit();
}

// One file shared_prefs/NAME.xml in the device's data folder (HOME), read at first use, written on Commit.
class Prefs : ISharedPreferences, ISharedPreferencesEditor
{
    static readonly Dictionary<string, Prefs> all = new();
    readonly string file;
    readonly Dictionary<string, string> map = new();
    Prefs(string file)
    {
        this.file = file;
        if (File.Exists(file))
            foreach (var e in XDocument.Load(file).Root.Elements()) map[(string)e.Attribute("name")] = e.Value;
    }
    internal static Prefs Get(string name)
    {
        var f = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs", name + ".xml");
        lock (all) return all.TryGetValue(f, out var p) ? p : all[f] = new Prefs(f);
    }
    /// <summary>
    /// Edit hands back the preferences object itself, so PutString shows in GetString at once,
    /// before Commit; on Android an editor's changes are seen only after commit or apply.
    /// </summary>
    public ISharedPreferencesEditor Edit() => this;
    public string GetString(string key, string defValue) => map.TryGetValue(key, out var v) ? v : defValue;
    public ISharedPreferencesEditor PutString(string key, string value) { map[key] = value; return this; }
    public bool Commit()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        new XElement("map", map.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value))).Save(file);
        return true;
    }
}
