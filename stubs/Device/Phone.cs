// Stands in for the phone: starts the app on the Android stand-in, runs typed commands, prints the screen.
namespace Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android;
using Android.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Webkit;
using Android.Widget;

public class Phone : MarshalByRefObject, IDisposable
{
    public Phone(bool tablet) => Host.Init(tablet);
    public Activity Top => Host.Top;
    public void Dispose() => Host.Stop();

    public string Start()
    {
        Host.Invoke(() => Host.Start(Assembly.Load("LanvaNo")));
        return Screen();
    }

    public string Run(string command)
    {
        // Toasts stay on the screen through a `wait`, so what a command started shows with its answer.
        command = command.Trim();
        if (command != "wait") lock (Host.Events) Host.Events.Clear();
        Host.Invoke(() => Do(command));
        Host.WaitIdle(command == "wait");
        return Screen();
    }

    public string Screen()
    {
        Host.WaitIdle(false);
        var sb = new StringBuilder();
        Host.Invoke(() => Print(sb));
        return sb.ToString();
    }

    static void Do(string command)
    {
        var w = command.Split(' ');
        string Rest(int i) => string.Join(" ", w.Skip(i));
        int N(int i) => int.Parse(w[i]);
        if ("tap type check tab expand".Split(' ').Contains(w[0])) Host.MenuShown = null; // a touch elsewhere closes a menu
        switch (w[0])
        {
            case "type":
                var tv = (TextView)Find(w[1], 0);
                tv.RequestFocus();
                tv.Text = Rest(2);
                break;
            case "tap": Find(w[1], w.Length > 2 ? N(2) : 0).Tap(); break;
            case "check": var cb = (CheckBox)Find(w[1], 0); cb.Checked = !cb.Checked; break;
            case "menu": OpenMenu(); break;
            case "item":
                if (Host.MenuShown == null) OpenMenu();
                var item = Host.MenuShown?.Items.FirstOrDefault(i => i.ItemId == Host.IdOf(w[1]));
                Host.MenuShown = null;
                Host.MenuPick(item ?? throw new ArgumentException("no menu item " + w[1]));
                break;
            case "tab":
                if (Visible(Host.Top.Content).OfType<TabHost>().FirstOrDefault() is { } th) th.SetCurrent(N(1));
                else Host.Top.ActionBar.SetSelectedNavigationItem(N(1));
                break;
            case "expand": Visible(Host.Top.Content).OfType<ExpandableListView>().First().ExpandGroup(N(1)); break;
            case "dialog": ((AlertDialog)Host.Dialog).Press(w[1] == "positive"); break;
            case "date": ((DatePickerDialog)Host.Dialog).Set(N(1), N(2), N(3)); break;
            case "time": ((TimePickerDialog)Host.Dialog).Set(N(1), N(2)); break;
            case "scan": Host.ScanText = Rest(1); break;
            case "back":
                if (Host.MenuShown != null) Host.MenuShown = null;
                else if (Host.Dialog != null) { if (Host.Dialog is not AlertDialog { Cancelable: false }) Host.Dialog = null; }
                else Host.Top?.OnBackPressed();
                break;
            case "wait": break;
            default: throw new ArgumentException("unknown command " + command);
        }
    }

    static void OpenMenu()
    {
        var top = Host.Top;
        var m = new Menu();
        if (top.OnCreateOptionsMenu(m) && m.Items.Count > 0) Host.ShowMenu(m, i => top.OnOptionsItemSelected(i));
    }

    // The ROW-th visible view with that id, in screen order.
    static View Find(string id, int row) =>
        Visible(Host.Top.Content).Where(v => v.Id == Host.IdOf(id)).Skip(row).FirstOrDefault()
        ?? throw new ArgumentException("no view " + id + (row > 0 ? " row " + row : "") + " on screen");

    static IEnumerable<View> Visible(View v)
    {
        if (v == null || v.Visibility != ViewStates.Visible) return Enumerable.Empty<View>();
        var kids = v is ViewGroup g && v is not TabWidget ? g.Kids.ToArray() : new View[0];
        return new[] { v }.Concat(kids.SelectMany(Visible));
    }

    static string Q(string s) => "\"" + s.Replace("\n", "\\n") + "\"";
    static string Tabs(int n, int cur) => "tabs: " + string.Join(" ", Enumerable.Range(0, n).Select(i => i == cur ? "[" + i + "]" : "" + i));

    static void Print(StringBuilder sb)
    {
        var top = Host.Top;
        sb.AppendLine("[" + (top?.GetType().Name ?? "home") + "]");
        if (top != null) Print(sb, top.Content, 1, top.Focus);
        lock (Host.Events) foreach (var e in Host.Events) sb.AppendLine(e);
        sb.Append(Host.Dialog switch
        {
            AlertDialog d => "dialog: " + d.Title + " | " + d.Message + (d.PosText != null ? " [" + d.PosText + "]" : "") + (d.NegText != null ? " [" + d.NegText + "]" : "") + "\n",
            DatePickerDialog p => $"date picker: {p.Shown.Day}.{p.Shown.Month}.{p.Shown.Year}\n",
            TimePickerDialog t => $"time picker: {t.Hour}:{t.Minute:00}\n",
            _ => ""
        });
        if (Host.MenuShown != null)
            sb.AppendLine("menu: " + string.Join(", ", Host.MenuShown.Items.Select(i => Host.IdName(i.ItemId) + " " + Q(i.Title ?? ""))));
    }

    // `id Type "text"` for a visible view with an id or text, indented by depth; an empty field shows its
    // [hint], an error background (error); list rows are headed `group N` / `child N`.
    static void Print(StringBuilder sb, View v, int depth, View focus)
    {
        if (v == null || v.Visibility != ViewStates.Visible) return;
        var id = Host.IdName(v.Id);
        var line = v is CheckBox c ? (c.Checked ? " [x]" : " [ ]") : "";
        if (v is TextView tv) line += tv.Text != "" ? " " + Q(tv.Text) : v is EditText && tv.Hint != null ? " [" + tv.Hint + "]" : "";
        if (v is EditText && v.Bg?.Name is { } bg && bg.Contains("err")) line += " (error)";
        if (v is WebView wv && wv.Url != null) line += " webview: " + wv.Url;
        if (id != null || line != "") sb.AppendLine(new string(' ', 2 * depth++) + (id != null ? id + " " : "") + v.GetType().Name + line);
        var pad = new string(' ', 2 * depth);
        if (v is AutoCompleteTextView ac && v == focus && ac.Adapter != null && ac.Text.Length >= 2)
        {
            var s = Enumerable.Range(0, ac.Adapter.Count).Select(i => ac.Adapter.GetItem(i).ToString())
                .Where(x => x.StartsWith(ac.Text, StringComparison.OrdinalIgnoreCase) && x != ac.Text).ToList();
            if (s.Count > 0) sb.AppendLine(pad + "suggestions: " + string.Join(", ", s));
        }
        if (v is ViewPager vp && vp.Adapter != null) sb.AppendLine(pad + Tabs(vp.Adapter.Count, vp.CurrentItem));
        if (v is TabHost th) sb.AppendLine(pad + Tabs(th.Specs.Count, th.Current));
        if (v is not ViewGroup g || v is TabWidget) return;
        var kids = g.Kids.ToArray();
        var rows = (v as ExpandableListView)?.Rows;
        for (int i = 0; i < kids.Length; i++)
        {
            if (rows != null && i < rows.Count) sb.AppendLine(pad + rows[i]);
            Print(sb, kids[i], rows != null ? depth + 1 : depth, focus);
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        using var phone = new Phone(args.Contains("--tablet"));
        Console.Write(phone.Start());
        for (string line; (line = Console.ReadLine()) != null;)
            if (line.Trim() != "") Console.Write("> " + line + "\n" + phone.Run(line));
    }
}
