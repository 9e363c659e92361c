/*
 * Builds the TabHost-based main screen, with four icon tabs whose fragments take turns in a single
 * container. OnCreate prepares the host and creates TabManager, which registers itself as the
 * tab-change listener. It then adds the tabs, each with a custom indicator a quarter of the
 * display wide, and restores the last selected tab from its saved tag. TabManager maps each tag to
 * a TabInfo, creates a fragment the first time its tab is shown, and afterwards only detaches and
 * reattaches it. DummyTabFactory gives the host empty content views, because the real content
 * lives in the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.App;

namespace LanvaNo
{
    [Activity(Label = "@string/app_name", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class MainTabActivity : BaseMainActivity
    {
        private TabHost tabHost;
        TabManager tabManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MainTabLayout);

            tabHost = FindViewById<TabHost>(Android.Resource.Id.TabHost);
            // A TabHost obtained through FindViewById must have Setup called before any tab is
            // added.
            tabHost.Setup();

            // The manager has to exist before AddTab, since its constructor installs the listener
            // that swaps fragments.
            tabManager = new TabManager(this, tabHost, Resource.Id.realtabcontent);
            
            // Four matches the tabs added below; a 1080-pixel-wide display gives each indicator
            // 270 pixels.
            int tabWidth = GetTabWidth(4);

            tabManager.AddTab(tabHost.NewTabSpec("register")
                              .SetIndicator(GetTabView(Resource.Drawable.tab_ticket_register, tabWidth)),
                              Java.Lang.Class.FromType(typeof(RegisterTicketFragment)), null);

            tabManager.AddTab(tabHost.NewTabSpec("check")
                              .SetIndicator(GetTabView(Resource.Drawable.tab_ticket_checking, tabWidth)),
                              Java.Lang.Class.FromType(typeof(CheckTicketFragment)), null);

            tabManager.AddTab(tabHost.NewTabSpec("history")   
                              .SetIndicator(GetTabView(Resource.Drawable.tab_ticket_list, tabWidth)),
                              Java.Lang.Class.FromType(typeof(TicketHistoryFragment)), null);

            tabManager.AddTab(tabHost.NewTabSpec("win")
                              .SetIndicator(GetTabView(Resource.Drawable.tab_ticket_winning, tabWidth)),
                              Java.Lang.Class.FromType(typeof(TicketWinningFragment)), null);

            if (savedInstanceState != null)
            {
                // The tag saved by OnSaveInstanceState; these tab tags double as fragment tags
                // inside TabManager.
                tabHost.SetCurrentTabByTag(savedInstanceState.GetString("tab"));
            }
        }

        private int GetTabWidth(int tabCount)
        {
            int width = -1;
            try
            {
                // Any exception, including division by zero when tabCount is 0, leaves the -1
                // sentinel, and GetTabView then keeps the layout's own width.
                width = WindowManager.DefaultDisplay.Width / tabCount;
            }
            catch
            {
            }
            return width;
        }

        private View GetTabView(int imageRes, int tabWidth)
        {
            // Passing tabHost as root without attaching makes the inflater create
            // LayoutParameters, which the width assignment below relies on.
            View v = LayoutInflater.Inflate(Resource.Layout.CustomTabLayout, tabHost, false);
            ImageView im = v.FindViewById<ImageView>(Resource.Id.imageView1);
            im.SetImageResource(imageRes);

            if (tabWidth > 0)
                v.LayoutParameters.Width = tabWidth;
            return v;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("tab", tabHost.CurrentTabTag);
        }
		protected class TabManager : Java.Lang.Object, TabHost.IOnTabChangeListener
		{
			private readonly FragmentActivity _activity;
			private readonly TabHost _tabHost;
			private readonly int _containerId;
			private readonly Dictionary<string, TabInfo> _tabs = new Dictionary<string, TabInfo>();
			/// <summary>
			/// The tab whose fragment is currently attached; null until the first change is
			/// reported.
			/// </summary>
			private TabInfo _lastTab;

			public class TabInfo
			{
				public TabInfo(string _tag, Java.Lang.Class _class, Bundle _args)
				{
					tag = _tag;
					clss = _class;
					args = _args;
				}

				/// <summary>
				/// Null until the tab is first shown, unless AddTab found a fragment left from
				/// saved state.
				/// </summary>
				public Android.Support.V4.App.Fragment fragment { get; set; }
				public string tag;
				public Java.Lang.Class clss;
				public Bundle args;
			}

			public class DummyTabFactory : Java.Lang.Object, TabHost.ITabContentFactory
			{
				private readonly Context _context;

				public DummyTabFactory(Context context)
				{
					_context = context;
				}

				/// <summary>
				/// A zero-size placeholder, because the host never displays real tab content.
				/// </summary>
				public View CreateTabContent(string tag)
				{
					View v = new View(_context);
					v.SetMinimumWidth(0);
					v.SetMinimumHeight(0);
					return v;
				}
			}

			public TabManager(FragmentActivity activity, TabHost tabHost, int containerId)
			{
				_activity = activity;
				_tabHost = tabHost;
				_containerId = containerId;
				_tabHost.SetOnTabChangedListener(this);
			}

			public void AddTab(TabHost.TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
			{
				tabSpec.SetContent(new DummyTabFactory(_activity));
				var tag = tabSpec.Tag;

				TabInfo info = new TabInfo(tag, clss, args);

				// Check to see if we already have a fragment for this tab, probably
				// from a previously saved state.  If so, deactivate it, because our
				// initial state is that a tab isn't shown.
				info.fragment = _activity.SupportFragmentManager.FindFragmentByTag(tag);
				if (info.fragment != null && !info.fragment.IsDetached)
				{
					var ft = _activity.SupportFragmentManager.BeginTransaction();
					ft.Detach(info.fragment);
					ft.Commit();
				}
			
				// Dictionary.Add throws on a repeated tag. The entry is stored before the host
				// gets the tab, so OnTabChanged can find it if adding the first tab triggers a
				// change.
				_tabs.Add(tag, info);
				_tabHost.AddTab(tabSpec);
			}
		
			public void OnTabChanged(string tabId)
			{
				TabInfo newTab = _tabs[tabId];
				// Reselecting the current tab does nothing.
				if (_lastTab != newTab)
				{
					var ft = _activity.SupportFragmentManager.BeginTransaction();
					if (_lastTab != null)
					{
						if (_lastTab.fragment != null)
						{
							// Detaching keeps the fragment instance but tears down its view, so
							// returning to the tab reattaches rather than recreating it.
							ft.Detach(_lastTab.fragment);
						}
					}
					if (newTab != null)
					{
						if (newTab.fragment == null)
						{
							newTab.fragment = Android.Support.V4.App.Fragment.Instantiate(_activity,
								newTab.clss.Name, newTab.args);
							// Adding under the tab's tag lets AddTab find this fragment with
							// FindFragmentByTag after the activity is recreated.
							ft.Add(_containerId, newTab.fragment, newTab.tag);
						}
						else
						{
							ft.Attach(newTab.fragment);
						}
					}

					_lastTab = newTab;
					ft.Commit();
					// Runs the commit right away, so the new tab's fragment is in place when this
					// callback returns.
					_activity.SupportFragmentManager.ExecutePendingTransactions();
				}
			}
		}
    }
}
