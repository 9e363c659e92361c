// Stands in for Mono.Android's Android.Views: views keep their state and raise Touch, FocusChange and Click
// when the device taps them; layouts are inflated by the Host; menus and the window's display.
namespace Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
public enum SoftInput { StateHidden = 2 }
public enum MotionEventActions { Down, Up }

public class MotionEvent : Java.Lang.Object { public MotionEventActions Action { get; internal set; } }

public class View : Java.Lang.Object
{
    internal string OnClick;
    internal Drawable Bg;
    public View(Context context) { Context = context; }
    public Context Context { get; }
    public Resources Resources => Host.Res;
    public int Id { get; set; }
    public ViewStates Visibility { get; set; }
    public Java.Lang.Object Tag { get; set; }
    public ViewGroup.LayoutParams LayoutParameters { get; set; } = new();
    public int PaddingLeft { get; private set; }
    public int PaddingTop { get; private set; }
    public int PaddingRight { get; private set; }
    public int PaddingBottom { get; private set; }
    public void SetPadding(int left, int top, int right, int bottom) => (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);
    public void SetBackgroundDrawable(Drawable d) => Bg = d;
    /// <summary>
    /// The color itself is not kept; this only clears a drawable background.
    /// </summary>
    public void SetBackgroundColor(Color color) => Bg = null;
    /// <summary>
    /// No layout is measured, so minimum sizes are dropped.
    /// </summary>
    public void SetMinimumWidth(int minWidth) { }
    public void SetMinimumHeight(int minHeight) { }
    /// <summary>
    /// Always null here, while Android gives a token once the view is attached to a window.
    /// </summary>
    public IBinder WindowToken => null;
    public virtual void RequestLayout() { }

    public event EventHandler Click;
    public event EventHandler<FocusChangeEventArgs> FocusChange;
    public event EventHandler<TouchEventArgs> Touch;

    public View FindViewById(int id) => Find(id);
    public T FindViewById<T>(int id) where T : View => (T)Find(id);
    internal virtual View Find(int id) => Id == id ? this : null;

    /// <summary>
    /// Any view whose Context is an Activity takes focus, even when hidden or not focusable,
    /// whereas Android's requestFocus then returns false.
    /// </summary>
    public bool RequestFocus()
    {
        var a = Context as Activity;
        var old = a?.Focus;
        if (a == null || old == this) return a != null;
        a.Focus = this;
        old?.FocusChange?.Invoke(old, new FocusChangeEventArgs { HasFocus = false });
        FocusChange?.Invoke(this, new FocusChangeEventArgs { HasFocus = true });
        return true;
    }

    // A finger on the view: the Touch listener first (Xamarin's TouchEventArgs.Handled is true unless the
    // handler clears it, and a handled touch goes no further), then focus for a text field, then the click
    // (a Click handler, else the layout's android:onClick [Export] method of the activity).
    internal void Tap()
    {
        if (Touch != null)
        {
            Touch(this, new TouchEventArgs(true, new MotionEvent { Action = MotionEventActions.Down }));
            var up = new TouchEventArgs(true, new MotionEvent { Action = MotionEventActions.Up });
            Touch(this, up);
            if (up.Handled) return;
        }
        if (this is EditText) RequestFocus();
        if (this is CheckBox c) c.Checked = !c.Checked;
        if (Click != null) { Click(this, EventArgs.Empty); return; }
        if (OnClick == null) return;
        var m = Context.GetType().GetMethods().FirstOrDefault(x => x.GetCustomAttribute<Java.Interop.ExportAttribute>() is { } e && (e.Name ?? x.Name) == OnClick)
            ?? throw new InvalidOperationException("Could not find method " + OnClick + " in " + Context.GetType().Name);
        m.Invoke(Context, new object[] { this });
    }

    public class FocusChangeEventArgs : EventArgs { public bool HasFocus { get; internal set; } }
    public class TouchEventArgs : EventArgs
    {
        public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
        public bool Handled { get; set; }
        public MotionEvent Event { get; }
    }
}

public class ViewGroup : View
{
    internal readonly List<View> Kids = new();
    public ViewGroup(Context context) : base(context) { }
    internal void Add(View v) => Kids.Add(v);
    internal void Remove(View v) => Kids.Remove(v);
    internal override View Find(int id) => Id == id ? this : Kids.Select(k => k.Find(id)).FirstOrDefault(v => v != null);
    public class LayoutParams : Java.Lang.Object { public int Width { get; set; } = -1; }
}

public class LayoutInflater : Java.Lang.Object
{
    readonly Context context;
    internal LayoutInflater(Context context) { this.context = context; }
    public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
    public View Inflate(int resource, ViewGroup root, bool attachToRoot)
    {
        var v = Host.Inflate(context, resource);
        if (!attachToRoot) return v;
        root.Add(v);
        return root;
    }
}

public interface IMenu { }
public interface IMenuItem { int ItemId { get; } }
class Menu : IMenu { internal readonly List<MenuItem> Items = new(); }
class MenuItem : IMenuItem { public int ItemId { get; set; } internal string Title; }

public class MenuInflater : Java.Lang.Object
{
    /// <summary>
    /// Only each item's id and title are read; groups, submenus, icons and other item attributes
    /// are ignored, unlike Android's MenuInflater.
    /// </summary>
    public void Inflate(int menuRes, IMenu menu) => ((Menu)menu).Items.AddRange(Host.Xml("menu", menuRes).Elements("item")
        .Select(e => new MenuItem { ItemId = Host.IdOf(Host.A(e, "id")), Title = Host.Text(Host.A(e, "title")) }));
}

public interface IWindowManager { Display DefaultDisplay { get; } }
class WindowManager : IWindowManager { public Display DefaultDisplay => new(); }
public class Display : Java.Lang.Object { public int Width => Host.Tablet ? 1280 : 720; }
