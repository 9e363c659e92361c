// Stands in for the phone's system side: the UI thread's message loop (its SynchronizationContext), the
// activity manager, resources and layouts read from the app's Resources folder, and what the window shows.
namespace Android;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

public sealed class Resource
{
    public sealed class Id { public const int TabHost = 16908306, Tabs = 16908307, Tabcontent = 16908305; }
}

static class Host
{
    static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
    static BlockingCollection<Action> queue;
    static Thread ui;
    static int busy, ops, scans;
    static Dictionary<int, string> names;
    static Dictionary<string, int> ids;
    static Dictionary<string, string> values;
    static Assembly app;
    static string dir;
    internal static bool Tablet;
    internal static string Package, Version, ScanText;
    internal static readonly Resources Res = new();
    internal static Context AppContext;
    internal static readonly List<Activity> Stack = new();
    internal static Activity Top => Stack.LastOrDefault();
    internal static object Dialog;
    internal static Menu MenuShown;
    internal static Action<IMenuItem> MenuPick;
    internal static readonly List<string> Events = new();

    // Answers of a phone that was disposed meanwhile are dropped, not delivered to the next one.
    class Loop : SynchronizationContext
    {
        readonly object q = queue;
        public override void Post(SendOrPostCallback d, object state) { if (q == queue) Host.Post(() => d(state)); }
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override void OperationStarted() { if (q == queue) Interlocked.Increment(ref ops); }
        public override void OperationCompleted() { if (q == queue) Interlocked.Decrement(ref ops); }
        public override SynchronizationContext CreateCopy() => this;
    }

    // A fresh phone: one UI thread running a queue, nothing on the screen.
    internal static void Init(bool tablet)
    {
        Stop();
        Tablet = tablet;
        busy = ops = scans = 0;
        Stack.Clear();
        Events.Clear();
        Dialog = MenuShown = null;
        ScanText = null;
        var q = queue = new BlockingCollection<Action>();
        var loop = new Loop();
        ui = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(loop);
            foreach (var a in q.GetConsumingEnumerable())
                try { a(); }
                catch (Exception e) { Error(e); }
                finally { Interlocked.Decrement(ref busy); }
        }) { IsBackground = true, Name = "UI" };
        ui.Start();
    }

    internal static void Stop()
    {
        queue?.CompleteAdding();
        if (queue != null && Thread.CurrentThread != ui) ui.Join(5000);
        queue = null;
    }

    internal static void Post(Action a)
    {
        var q = queue;
        if (q == null || q.IsAddingCompleted) return;
        Interlocked.Increment(ref busy);
        try { q.Add(a); } catch (InvalidOperationException) { }
    }

    internal static void Invoke(Action a)
    {
        if (Thread.CurrentThread == ui) { a(); return; }
        using var done = new ManualResetEventSlim();
        Post(() => { try { a(); } finally { done.Set(); } });
        done.Wait();
    }

    // Until the queue is idle and no scan is pending (for `wait`, no service call either) for a short while.
    internal static void WaitIdle(bool service, int ms = 15000)
    {
        var sw = Stopwatch.StartNew();
        for (int quiet = 0; quiet < 4 && sw.ElapsedMilliseconds < ms; Thread.Sleep(5))
            quiet = busy == 0 && scans == 0 && (!service || ops <= 0) ? quiet + 1 : 0;
    }

    internal static void RunOnUi(Action a)
    {
        if (Thread.CurrentThread == ui) { a(); return; }
        Post(a);
        if (scans > 0) Interlocked.Decrement(ref scans);
    }

    // The camera sees ScanText (nothing if none); the scan is pending until its answer comes back through RunOnUiThread.
    internal static Task<ZXing.Result> Scan()
    {
        var t = ScanText;
        ScanText = null;
        Interlocked.Increment(ref scans);
        return Task.Run(() => t == null ? null : new ZXing.Result(t, null, null, ZXing.BarcodeFormat.CODE_128));
    }

    internal static void Event(string e) { lock (Events) Events.Add(e); }
    static void Error(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        Event("error: " + e.GetType().Name + ": " + e.Message);
        Console.Error.WriteLine(e);
    }

    internal static void ShowMenu(Menu m, Action<IMenuItem> pick) => (MenuShown, MenuPick) = (m, pick);

    // Reads the app's resource ids, values and manifest, then starts its MainLauncher activity.
    internal static void Start(Assembly application)
    {
        app = application;
        dir = Path.GetDirectoryName(app.Location);
        names = new() { [Resource.Id.TabHost] = "tabhost", [Resource.Id.Tabs] = "tabs", [Resource.Id.Tabcontent] = "tabcontent" };
        ids = names.ToDictionary(p => p.Value, p => p.Key);
        var rd = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
        foreach (var k in app.GetType(rd.FullName).GetNestedTypes())
            foreach (var f in k.GetFields().Where(f => f.IsLiteral))
            {
                names[(int)f.GetValue(null)] = k.Name == "Style" ? f.Name.Replace('_', '.') : f.Name;
                if (k.Name == "Id") ids[f.Name] = (int)f.GetValue(null);
            }
        values = new();
        foreach (var d in Tablet ? new[] { "values", "values-sw600dp" } : new[] { "values" })
            foreach (var file in Directory.GetFiles(Path.Combine(dir, "Resources", d), "*.xml"))
                foreach (var e in XDocument.Load(file).Root.Elements())
                    values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = Unescape(e.Value);
        var man = XDocument.Load(Path.Combine(dir, "Properties", "AndroidManifest.xml")).Root;
        Package = (string)man.Attribute("package");
        Version = (string)man.Attribute(android + "versionName");
        AppContext = new Application();
        Launch(new Intent(AppContext, app.GetTypes().First(t => typeof(Activity).IsAssignableFrom(t)
            && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
    }

    static string Unescape(string s)
    {
        s = s.Trim();
        if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
        return System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
    }

    // StartActivity: after the current callback, the new activity is created and resumed over the top one
    // (a NoHistory one leaves); ActionView with a Uri is opened in another app.
    internal static void Launch(Intent intent) => Post(() =>
    {
        // A Uri intent only adds an "opened:" entry to Events, whatever its action; Android would
        // hand it to another app, such as a browser.
        if (intent.Uri != null) { Event("opened: " + intent.Uri); return; }
        if (Top is { } top)
        {
            top.Resumed = false;
            if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) { Stack.Remove(top); top.Finished = true; }
        }
        var a = (Activity)Activator.CreateInstance(intent.Type);
        a.Intent = intent;
        Stack.Add(a);
        a.Create(null);
        if (Top == a) a.Resume();
    });

    internal static string Name(int id) => names.TryGetValue(id, out var n) ? n : throw new KeyNotFoundException("Resource ID #0x" + id.ToString("x"));
    internal static string IdName(int id) => names.TryGetValue(id, out var n) ? n : null;
    internal static int IdOf(string name) =>
        ids.TryGetValue(name = name.Substring(name.IndexOf('/') + 1), out var v) ? v : throw new KeyNotFoundException("no id " + name);
    internal static string Value(string kind, int id) =>
        values.TryGetValue(kind + "/" + Name(id), out var v) ? v : throw new KeyNotFoundException(kind + "/" + Name(id));
    internal static string Text(string s) => s != null && s.StartsWith("@string/") ? values["string/" + s.Substring(8)] : s;
    internal static string A(XElement e, string name) => (string)e.Attribute(android + name);

    internal static XElement Xml(string kind, int id)
    {
        var p = Path.Combine(dir, "Resources", kind, Name(id));
        return XDocument.Load(File.Exists(p + ".axml") ? p + ".axml" : p + ".xml").Root;
    }

    internal static View Inflate(Context c, int layout) => Build(Xml("layout", layout), c);

    // A view per tag (a dotted tag is a full class name), with its id, text, hint, visibility, onClick, checked.
    static View Build(XElement e, Context c)
    {
        var n = e.Name.LocalName;
        var t = n.Contains('.') ? FindType(n) : new[] { "Widget", "Views", "Webkit" }
            .Select(ns => typeof(View).Assembly.GetType("Android." + ns + "." + n)).FirstOrDefault(x => x != null)
            ?? throw new InvalidOperationException("Binary XML: no view class " + n);
        var ctor = t.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
        // The attribute set passed to the constructor is always null, so a view never sees its XML
        // attributes itself, unlike Android.
        var v = (View)(ctor != null ? ctor.Invoke(new object[] { c, null }) : Activator.CreateInstance(t, c));
        if (A(e, "id") is { } id) v.Id = IdOf(id);
        if (v is TextView tv)
        {
            if (A(e, "text") is { } text) tv.Text = Text(text);
            tv.Hint = Text(A(e, "hint"));
        }
        v.Visibility = A(e, "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
        v.OnClick = A(e, "onClick");
        if (v is CheckBox cb) cb.Checked = A(e, "checked") == "true";
        if (v is ViewGroup g) foreach (var k in e.Elements()) g.Add(Build(k, c));
        return v;
    }

    // A full class name, matched case-insensitively in the app and in the stand-in.
    internal static Type FindType(string name) =>
        app.GetTypes().Concat(typeof(View).Assembly.GetTypes()).FirstOrDefault(x => string.Equals(x.FullName, name, StringComparison.OrdinalIgnoreCase))
        ?? throw new TypeLoadException(name);
}
