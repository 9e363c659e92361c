// Stands in for the Android support library v4 (fragments, ViewPager) and ZXing.Net.Mobile's
// MobileBarcodeScanner, the camera: Scan() returns the text the device was given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Support.V4.App
{
    using Android.Content;
    using Android.Content.Res;
    using Android.OS;
    using Android.Views;

    public class Fragment : Java.Lang.Object
    {
        internal ViewGroup Container;
        internal string Tag;
        public FragmentActivity Activity { get; internal set; }
        public View View { get; internal set; }
        public Resources Resources => Host.Res;
        public bool RetainInstance { get; set; }
        public bool IsDetached { get; internal set; }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        /// <summary>
        /// The args bundle is ignored, while Android's Instantiate sets it as the new fragment's
        /// arguments.
        /// </summary>
        public static Fragment Instantiate(Context context, string fname, Bundle args) => (Fragment)Activator.CreateInstance(Host.FindType(fname));
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        public FragmentManager SupportFragmentManager { get; }
        internal override void Resume()
        {
            base.Resume();
            foreach (var f in SupportFragmentManager.Added.ToArray()) if (f.View != null) f.OnResume();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity act;
        internal readonly List<Fragment> Added = new();
        readonly List<FragmentTransaction> pending = new();
        internal FragmentManager(FragmentActivity act) { this.act = act; }
        public FragmentTransaction BeginTransaction() => new(this);
        public Fragment FindFragmentByTag(string tag) => Added.FirstOrDefault(f => f.Tag == tag);
        public bool ExecutePendingTransactions()
        {
            var p = pending.ToArray();
            pending.Clear();
            foreach (var op in p.SelectMany(t => t.Ops)) op();
            return p.Length > 0;
        }
        internal void Commit(FragmentTransaction t) { pending.Add(t); Host.Post(() => ExecutePendingTransactions()); }
        internal ViewGroup Find(int id) => (ViewGroup)act.FindViewById(id);

        // The fragment's view is created into its container, then resumed if the activity is.
        internal void Show(Fragment f, ViewGroup container)
        {
            if (!Added.Contains(f)) Added.Add(f);
            f.Activity = act;
            f.Container = container;
            f.IsDetached = false;
            // OnCreateView always gets a null saved state, and OnResume is the only other callback
            // run; Android also calls onAttach, onCreate, onStart and restores saved state.
            container.Add(f.View = f.OnCreateView(act.LayoutInflater, container, null));
            if (act.Resumed) f.OnResume();
        }
        // Detach destroys the view; remove (a page left) also leaves the activity.
        internal void Hide(Fragment f, bool remove)
        {
            // No pause, stop or destroy-view callback runs before the view is dropped, unlike
            // Android.
            f.Container?.Remove(f.View);
            f.View = null;
            if (remove) { Added.Remove(f); f.Activity = null; }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager fm;
        internal readonly List<Action> Ops = new();
        internal FragmentTransaction(FragmentManager fm) { this.fm = fm; }
        FragmentTransaction Op(Action a) { Ops.Add(a); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) =>
            Op(() => { fragment.Tag = tag; fm.Show(fragment, fm.Find(containerViewId)); });
        public FragmentTransaction Attach(Fragment fragment) => Op(() => fm.Show(fragment, fragment.Container));
        public FragmentTransaction Detach(Fragment fragment) => Op(() => { fm.Hide(fragment, false); fragment.IsDetached = true; });
        /// <summary>
        /// Returns 0 here, whereas Android returns a negative number for a transaction not added to
        /// the back stack.
        /// </summary>
        public int Commit() { fm.Commit(this); return 0; }
    }

    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        internal readonly FragmentManager Fm;
        protected FragmentStatePagerAdapter(FragmentManager fm) { Fm = fm; }
        public abstract Fragment GetItem(int position);
    }
}

namespace Android.Support.V4.View
{
    using Android.Support.V4.App;

    public abstract class PagerAdapter : Java.Lang.Object { public abstract int Count { get; } }

    // Only the current page's fragment has its view in the pager; paging destroys the old page's view.
    public class ViewPager : Views.ViewGroup
    {
        PagerAdapter adapter;
        Fragment shown;
        int current;
        public ViewPager(Android.Content.Context c) : base(c) { }
        public PagerAdapter Adapter
        {
            get => adapter;
            set { adapter = value; Host.Post(() => { if (shown == null) Page(current); }); }
        }
        public int CurrentItem
        {
            get => current;
            set
            {
                // A position outside 0 to Count-1 is ignored here, whereas Android's ViewPager
                // clamps it to the nearest valid page.
                if (value == current && shown != null || value < 0 || value >= adapter.Count) return;
                Page(current = value);
                PageSelected?.Invoke(this, new PageSelectedEventArgs { Position = value });
            }
        }
        public event EventHandler<PageSelectedEventArgs> PageSelected;
        void Page(int p)
        {
            var a = (FragmentStatePagerAdapter)adapter;
            if (shown != null) a.Fm.Hide(shown, true);
            a.Fm.Show(shown = a.GetItem(p), this);
        }
        public class PageSelectedEventArgs : EventArgs { public int Position { get; internal set; } }
    }
}

// Named only in using lines of src/: the smallest type of each namespace, so the using compiles.
namespace Android.Support.V4.Widget { public class DrawerLayout : Java.Lang.Object { } }
namespace Android.Support.V4.Content { public class ContextCompat : Java.Lang.Object { } }

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public MobileBarcodeScanner(Android.Content.Context context) { }
        public bool UseCustomOverlay { get; set; }
        public string TopText { get; set; }
        public string BottomText { get; set; }
        public System.Threading.Tasks.Task<Result> Scan() => Android.Host.Scan();
    }
}
