/*
 * Builds the ViewPager-based main screen: five fragments as swipeable pages, each mirrored by an
 * icon tab in the action bar. AddFragment appends a tab and a page together, so a tab's index
 * always equals its page's position. OnFragmentSelected and OnTabSelected then copy the selection
 * between the two, each skipping the update when it already matches. PagerAdapter serves the
 * prebuilt fragments from its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class MainActivity : BaseMainActivity
    {
        ViewPager viewPager;
        PagerAdapter pagerAdapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			
			SetContentView(Resource.Layout.MainLayout);
			
			// The adapter must exist before AddFragment runs, since each call appends to its
			// Fragments list.
			pagerAdapter = new PagerAdapter(SupportFragmentManager);
			ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
					
			// Call order sets both the tab index and the page position; the selection handlers map
			// one directly onto the other.
			AddFragment(Resource.Drawable.tab_ticket_register, new RegisterTicketFragment());
			AddFragment(Resource.Drawable.tab_ticket_checking, new CheckTicketFragment());
			AddFragment(Resource.Drawable.tab_ticket_list, new TicketHistoryFragment());
			AddFragment(Resource.Drawable.tab_ticket_winning, new TicketWinningFragment());
			AddFragment(Resource.Drawable.tab_jackpot_info, new JackpotFragment());
					
			viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
			viewPager.Adapter = pagerAdapter;					
			// The pager is assigned only after the tabs are added, because adding the first tab
			// selects it and OnTabSelected then finds viewPager still null.
			viewPager.PageSelected += OnFragmentSelected;	
        }
		
		private void AddFragment(int resIcon, BaseFragment fragment)
		{
			var tab = ActionBar.NewTab();
			tab.SetIcon(resIcon);
			tab.TabSelected += OnTabSelected;
			ActionBar.AddTab(tab);
			
			pagerAdapter.Fragments.Add(fragment);
		}
		
		public void OnFragmentSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			// The equality check stops the loop of setting the tab, which fires TabSelected, which
			// sets the page again.
			if (ActionBar.SelectedNavigationIndex != e.Position)
			{
				ActionBar.SetSelectedNavigationItem(e.Position);
			}
		}

		public void OnTabSelected(object sender, ActionBar.TabEventArgs e)
		{
			if (viewPager != null && viewPager.CurrentItem != ((ActionBar.Tab)sender).Position)
			{
				viewPager.CurrentItem = ((ActionBar.Tab)sender).Position;
			}
		}
    }

    #region Pager adapter

    public class PagerAdapter : FragmentStatePagerAdapter
	{
		public List<BaseFragment> Fragments { get; set; }

		public PagerAdapter(Android.Support.V4.App.FragmentManager mg) : base(mg)
		{
			Fragments = new List<BaseFragment>();
		}

		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			// Out-of-range positions return null instead of throwing.
			if (Fragments.Count <= position)
				return null;
			return Fragments[position];
		}

		public override int Count
		{
			get
			{
				// The pager gets its adapter only after every fragment is added, so the count is
				// already final when it is first read.
				return Fragments.Count;
			}
		}
	}
    #endregion
}
