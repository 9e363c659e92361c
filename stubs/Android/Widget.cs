// Stands in for Mono.Android's Android.Widget: the widgets src/ and its layouts name, keeping their state.
namespace Android.Widget;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

public class LinearLayout : ViewGroup { public LinearLayout(Context c) : base(c) { } }
public class FrameLayout : ViewGroup { public FrameLayout(Context c) : base(c) { } }
public class RelativeLayout : ViewGroup { public RelativeLayout(Context c) : base(c) { } }
public class ScrollView : FrameLayout { public ScrollView(Context c) : base(c) { } }
public class TabWidget : LinearLayout { public TabWidget(Context c) : base(c) { } }
public class ProgressBar : View { public ProgressBar(Context c) : base(c) { } }
/// <summary>
/// DatePicker is a plain object in this stub that holds only its two date bounds, unlike Android,
/// where it is a FrameLayout widget.
/// </summary>
public class DatePicker : Java.Lang.Object
{
    public long MinDate { get; set; }
    public long MaxDate { get; set; }
}
public class ImageView : View
{
    public ImageView(Context c) : base(c) { }
    /// <summary>
    /// Both image setters do nothing in this stub, unlike Android, where they change the drawable
    /// the view shows.
    /// </summary>
    public void SetImageLevel(int level) { }
    public void SetImageResource(int resId) { }
}

public class TextView : View
{
    string text = "";
    internal string Hint;
    public TextView(Context c) : base(c) { }
    public string Text { get => text; set => text = value ?? ""; }
    /// <summary>
    /// Color and typeface are ignored in this stub, unlike Android, which redraws the text with
    /// them.
    /// </summary>
    public void SetTextColor(Color color) { }
    public void SetTypeface(Typeface tf, TypefaceStyle style) { }
}
public class EditText : TextView
{
    public EditText(Context c) : base(c) { }
    public EditText(Context c, IAttributeSet a) : base(c) { }
    public EditText(Context c, IAttributeSet a, int defStyle) : base(c) { }
}
public class AutoCompleteTextView : EditText
{
    public AutoCompleteTextView(Context c) : base(c) { }
    public AutoCompleteTextView(Context c, IAttributeSet a) : base(c) { }
    public AutoCompleteTextView(Context c, IAttributeSet a, int defStyle) : base(c) { }
    public IListAdapter Adapter { get; set; }
}
public class Button : TextView { public Button(Context c) : base(c) { } }
public class CheckBox : Button
{
    public CheckBox(Context c) : base(c) { }
    public bool Checked { get; set; }
}

public interface IListAdapter
{
    int Count { get; }
    Java.Lang.Object GetItem(int position);
}
public class ArrayAdapter<T> : Java.Lang.Object, IListAdapter
{
    readonly T[] items;
    public ArrayAdapter(Context context, int textViewResourceId, T[] objects) { items = objects; }
    public int Count => items.Length;
    public Java.Lang.Object GetItem(int position) => new Java.Lang.String(items[position].ToString());
}

public abstract class BaseExpandableListAdapter : Java.Lang.Object
{
    public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
    public abstract long GetChildId(int groupPosition, int childPosition);
    public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    public abstract int GetChildrenCount(int groupPosition);
    public abstract Java.Lang.Object GetGroup(int groupPosition);
    public abstract int GroupCount { get; }
    public abstract long GetGroupId(int groupPosition);
    public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
    public abstract bool HasStableIds { get; }
    public abstract bool IsChildSelectable(int groupPosition, int childPosition);
}

// Rows are built on a layout pass posted to the loop: each group's view, then the children of expanded groups.
public class ExpandableListView : ViewGroup
{
    BaseExpandableListAdapter adapter;
    readonly HashSet<int> open = new();
    bool posted;
    internal readonly List<string> Rows = new();
    public ExpandableListView(Context c) : base(c) { }
    public void SetAdapter(BaseExpandableListAdapter adapter) { this.adapter = adapter; open.Clear(); RequestLayout(); }
    /// <summary>
    /// This returns true even for a group that is already expanded, unlike Android, which returns
    /// false then.
    /// </summary>
    public bool ExpandGroup(int groupPos) { open.Add(groupPos); RequestLayout(); return true; }
    public override void RequestLayout()
    {
        if (posted) return;
        posted = true;
        Host.Post(() =>
        {
            posted = false;
            Kids.Clear();
            Rows.Clear();
            for (int g = 0; adapter != null && g < adapter.GroupCount; g++)
            {
                Row("group " + g, adapter.GetGroupView(g, open.Contains(g), null, this));
                int n = open.Contains(g) ? adapter.GetChildrenCount(g) : 0;
                for (int c = 0; c < n; c++) Row("child " + g, adapter.GetChildView(g, c, c == n - 1, null, this));
            }
        });
    }
    void Row(string name, View v) { if (v != null) { Add(v); Rows.Add(name); } }
}

// The first tab added becomes current; changing the current tab tells the listener.
public class TabHost : FrameLayout
{
    internal readonly List<TabSpec> Specs = new();
    internal int Current = -1;
    IOnTabChangeListener listener;
    public TabHost(Context c) : base(c) { }
    /// <summary>
    /// Setup does nothing in this stub, unlike Android, which looks up the tab widget and content
    /// frame by their ids and throws if either is missing.
    /// </summary>
    public void Setup() { }
    public TabSpec NewTabSpec(string tag) => new() { Tag = tag };
    public void AddTab(TabSpec tabSpec)
    {
        Specs.Add(tabSpec);
        (FindViewById(Android.Resource.Id.Tabs) as ViewGroup)?.Add(tabSpec.Indicator);
        if (Current < 0) SetCurrent(0);
    }
    public string CurrentTabTag => Current < 0 ? null : Specs[Current].Tag;
    public void SetCurrentTabByTag(string tag) => SetCurrent(Specs.FindIndex(s => s.Tag == tag));
    internal void SetCurrent(int i)
    {
        if (i < 0 || i >= Specs.Count || i == Current) return;
        Current = i;
        listener?.OnTabChanged(Specs[i].Tag);
    }
    public void SetOnTabChangedListener(IOnTabChangeListener l) => listener = l;

    public class TabSpec : Java.Lang.Object
    {
        internal View Indicator;
        public string Tag { get; internal set; }
        public TabSpec SetIndicator(View view) { Indicator = view; return this; }
        /// <summary>
        /// The factory is ignored in this stub, unlike Android, which calls it to build the tab's
        /// content.
        /// </summary>
        public TabSpec SetContent(ITabContentFactory contentFactory) => this;
    }
    public interface IOnTabChangeListener { void OnTabChanged(string tabId); }
    public interface ITabContentFactory { View CreateTabContent(string tag); }
}

public enum ToastLength { Short, Long }
public class Toast : Java.Lang.Object
{
    string text;
    public static Toast MakeText(Context context, string text, ToastLength duration) => new() { text = text };
    public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, Host.Res.GetString(resId), duration);
    /// <summary>
    /// Show only records the text as a host event in this stub, unlike Android, which puts it on
    /// screen for the given length.
    /// </summary>
    public void Show() => Host.Event("toast: " + text);
}

public class PopupMenu : Java.Lang.Object
{
    readonly Menu menu = new();
    public PopupMenu(Context context, View anchor) { }
    public void Inflate(int menuRes) => new MenuInflater().Inflate(menuRes, menu);
    public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
    public event EventHandler<DismissEventArgs> DismissEvent;
    public void Show() => Host.ShowMenu(menu, item =>
    {
        MenuItemClick?.Invoke(this, new MenuItemClickEventArgs { Item = item });
        DismissEvent?.Invoke(this, new DismissEventArgs());
    });
    public class MenuItemClickEventArgs : EventArgs { public IMenuItem Item { get; internal set; } }
    public class DismissEventArgs : EventArgs { }
}
