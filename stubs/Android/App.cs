// Stands in for Mono.Android's Android.App: activities on the device's stack, the action bar, dialogs and pickers.
namespace Android.App;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityAttribute : Attribute
{
    public string Label, Theme;
    public bool MainLauncher, NoHistory;
    public ScreenOrientation ScreenOrientation;
    public ConfigChanges ConfigurationChanges;
    public SoftInput WindowSoftInputMode;
}

public class Application : Context
{
    public static Context Context => Host.AppContext;
}

public class Activity : Context
{
    internal View Content, Focus;
    internal bool Resumed, Finished;
    ActionBar actionBar;
    public Intent Intent { get; set; }
    public View CurrentFocus => Focus;
    public bool IsFinishing => Finished;
    public ActionBar ActionBar => actionBar ??= new ActionBar();
    public MenuInflater MenuInflater => new MenuInflater();
    public LayoutInflater LayoutInflater => new LayoutInflater(this);
    public IWindowManager WindowManager => new WindowManager();

    protected virtual void OnCreate(Bundle savedInstanceState) { }
    protected virtual void OnResume() { }
    protected virtual void OnSaveInstanceState(Bundle outState) { }
    public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
    public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    public virtual void OnBackPressed() => Finish();
    internal void Create(Bundle b) => OnCreate(b);
    internal virtual void Resume() { Resumed = true; OnResume(); }

    public void SetContentView(int layoutResID) => Content = Host.Inflate(this, layoutResID);
    public View FindViewById(int id) => Content?.FindViewById(id);
    public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    public void RunOnUiThread(Action action) => Host.RunOnUi(action);

    // Leaves the stack; the activity below is resumed after the current callback.
    public void Finish()
    {
        if (Finished) return;
        Finished = true;
        Host.Stack.Remove(this);
        if (Host.Dialog is AlertDialog d && d.Owner == this) Host.Dialog = null;
        Host.Post(() => { var t = Host.Top; if (t != null && !t.Resumed) t.Resume(); });
    }

    // Saves the state; a new instance of the same activity takes this one's place with that state.
    public void Recreate() => Host.Post(() =>
    {
        var b = new Bundle();
        OnSaveInstanceState(b);
        int i = Host.Stack.IndexOf(this);
        if (i < 0) return;
        var n = (Activity)Activator.CreateInstance(GetType());
        n.Intent = Intent;
        Host.Stack[i] = n;
        Finished = true;
        n.Create(b);
        if (Host.Top == n) n.Resume();
    });
}

public enum ActionBarNavigationMode { Tabs = 2 }

public class ActionBar : Java.Lang.Object
{
    internal readonly List<Tab> Tabs = new();
    public ActionBarNavigationMode NavigationMode { get; set; }
    public int SelectedNavigationIndex { get; private set; } = -1;
    public Tab NewTab() => new();
    public void AddTab(Tab tab)
    {
        tab.Position = Tabs.Count;
        Tabs.Add(tab);
        if (Tabs.Count == 1) SetSelectedNavigationItem(0);
    }
    public void SetSelectedNavigationItem(int position)
    {
        // Choosing the tab that is already selected returns without any event, and the tab left
        // behind gets no notice. Android calls the listener's onTabReselected in the first case
        // and onTabUnselected on the old tab in the second.
        if (position == SelectedNavigationIndex || position < 0 || position >= Tabs.Count) return;
        SelectedNavigationIndex = position;
        Tabs[position].Select();
    }
    public class Tab : Java.Lang.Object
    {
        public int Position { get; internal set; }
        /// <summary>
        /// Returns the tab without storing resId, so no icon is kept or shown. On Android,
        /// ActionBar.Tab.SetIcon stores the icon and the tab displays it.
        /// </summary>
        public Tab SetIcon(int resId) => this;
        public event EventHandler<TabEventArgs> TabSelected;
        internal void Select() => TabSelected?.Invoke(this, new TabEventArgs());
    }
    public class TabEventArgs : EventArgs { }
}

public class AlertDialog : Java.Lang.Object
{
    internal Context Owner;
    internal string Title, Message, PosText, NegText;
    internal EventHandler<DialogClickEventArgs> Pos, Neg;
    internal bool Cancelable = true;
    internal void Press(bool positive)
    {
        Host.Dialog = null;
        (positive ? Pos : Neg)?.Invoke(this, new DialogClickEventArgs());
    }

    public class Builder : Java.Lang.Object
    {
        readonly AlertDialog d = new();
        static string S(int id) => Host.Res.GetString(id);
        public Builder(Context context) { d.Owner = context; }
        public Builder SetTitle(int titleId) => SetTitle(S(titleId));
        public Builder SetTitle(string title) { d.Title = title; return this; }
        public Builder SetMessage(int messageId) => SetMessage(S(messageId));
        public Builder SetMessage(string message) { d.Message = message; return this; }
        public Builder SetCancelable(bool cancelable) { d.Cancelable = cancelable; return this; }
        public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(S(textId), handler);
        public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { d.PosText = text; d.Pos = handler; return this; }
        public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { d.NegText = S(textId); d.Neg = handler; return this; }
        public AlertDialog Show() { Host.Dialog = d; return d; }
    }
}

// Months are zero-based as on Android; a date outside MinDate..MaxDate is clamped as the phone's picker does.
public class DatePickerDialog : Java.Lang.Object
{
    readonly EventHandler<DateSetEventArgs> callBack;
    readonly DateTime date;
    public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
    {
        this.callBack = callBack;
        date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        DatePicker = new DatePicker();
    }
    public DatePicker DatePicker { get; }
    public void Show() => Host.Dialog = this;
    internal DateTime Shown => Clamp(date);
    static DateTime D(long ms) => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime().Date;
    DateTime Clamp(DateTime v)
    {
        if (DatePicker.MinDate != 0 && v < D(DatePicker.MinDate)) v = D(DatePicker.MinDate);
        return DatePicker.MaxDate != 0 && v > D(DatePicker.MaxDate) ? D(DatePicker.MaxDate) : v;
    }
    internal void Set(int day, int month, int year)
    {
        Host.Dialog = null;
        callBack?.Invoke(this, new DateSetEventArgs { Date = Clamp(new DateTime(year, month, day)) });
    }
    public class DateSetEventArgs : EventArgs { public DateTime Date { get; internal set; } }
}

public class TimePickerDialog : Java.Lang.Object
{
    readonly EventHandler<TimeSetEventArgs> callBack;
    internal readonly int Hour, Minute;
    /// <summary>
    /// is24HourView is ignored here. On Android the dialog uses it to choose between a 24-hour
    /// clock and an AM/PM picker.
    /// </summary>
    public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
    {
        this.callBack = callBack;
        Hour = hourOfDay;
        Minute = minute;
    }
    public void Show() => Host.Dialog = this;
    internal void Set(int hour, int minute)
    {
        Host.Dialog = null;
        callBack?.Invoke(this, new TimeSetEventArgs { HourOfDay = hour, Minute = minute });
    }
    public class TimeSetEventArgs : EventArgs
    {
        public int HourOfDay { get; internal set; }
        public int Minute { get; internal set; }
    }
}
