/*
 * Shows the user's tickets page by page in an expandable list, for the category chosen in a popup
 * menu. Each reload builds a fresh adapter and asks for page one. Later pages are fetched when the
 * adapter signals the end of the list, as long as the server's count says more exist. isLoading
 * stops overlapping requests, and replies meant for a replaced adapter are dropped. The item
 * buttons either request a confirmation e-mail for a ticket or cancel it after the user confirms.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using LanvaNo.Zaldevo;

namespace LanvaNo
{			
	[Activity (Label = "TicketHistoryFragment")]			
	public class TicketHistoryFragment : BaseFragment
	{
		/// <summary>
		/// Page size sent with each request and used to work out whether more pages remain.
		/// </summary>
		static readonly int ITEM_PER_PAGE = 10;
		
		/// <summary>
		/// numOfData holds -1 until the first reply and then the count the server reports.
		/// currentPage is the next page to request.
		/// </summary>
		private int numOfData = -1;
		private int currentPage = 1;
		private ListAdapterHistory adapter;
		
		private TypPrehladuNBLEnum typ = TypPrehladuNBLEnum.Aktualne;
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			LayoutID = Resource.Layout.fragment_ticket_history;
			View v = base.OnCreateView (inflater, container, savedInstanceState);
			InitAdapter (v);
			SetHeader (v, Resources.GetString(Resource.String.ticket_history_header));
			
			TextView showPopupMenu = v.FindViewById<TextView> (Resource.Id.TypeSelected);
			ImageView imgPopupMenu = v.FindViewById<ImageView> (Resource.Id.imgPopup);
			imgPopupMenu.Visibility = ViewStates.Visible;
			// Tapping the header text opens the menu anchored to the arrow image. A choice sets
			// the category and header text, then reloads from page one.
			showPopupMenu.Click += (s, arg) => {
				PopupMenu menu = new PopupMenu(Activity, imgPopupMenu);
			    menu.Inflate(Resource.Menu.ticket_history_menu);

				menu.MenuItemClick += (s1, arg1) => {
					switch(arg1.Item.ItemId)
					{
						case Resource.Id.tickets_active:
							typ = TypPrehladuNBLEnum.Aktualne;
							showPopupMenu.Text = "Moje stávky - Aktuálne";
							break;
						case Resource.Id.tickets_noActive:
							typ = TypPrehladuNBLEnum.Neaktualne;
							showPopupMenu.Text = "Moje stávky - Neaktuálne";
							break;
						case Resource.Id.tickets_history:
							typ = TypPrehladuNBLEnum.Archiv;
							showPopupMenu.Text = "Moje stávky - Archív";
							break;
					}
					ReloadData(View);
				};

			    menu.DismissEvent += (s2, arg2) => {
			    };

			    menu.Show();
			};
			
			return v;
		}
		
		/// <summary>
		/// Resets the paging state and puts in a new adapter. Clearing isLoading lets a new load
		/// start even while an older request is pending; the adapter check in LoadData then drops
		/// the older reply.
		/// </summary>
		void InitAdapter (View v)
		{
			numOfData = -1;
			currentPage = 1;
			isLoading = false;
			adapter = new ListAdapterHistory (Activity);
			v.FindViewById<ExpandableListView> (Resource.Id.listHistory).SetAdapter (adapter);
			adapter.EndOfList -= OnEndOfList;
			adapter.EndOfList += OnEndOfList;
			adapter.ButtonClick -= OnButtonClick;
			adapter.ButtonClick += OnButtonClick;
		}
		
		/// <summary>
		/// The list is rebuilt from page one each time the fragment comes back into view.
		/// </summary>
		public override void OnResume ()
		{
			base.OnResume ();
			ReloadData (View);
		}
		
		bool isLoading = false;
		
		/// <summary>
		/// Does nothing while a request is pending. The first page uses the full-screen progress,
		/// and later pages use the small progress at the list's end.
		/// </summary>
		void LoadData(bool showItemProgress)
		{
			if(isLoading)
				return;
			if(showItemProgress)
				ShowItemProgress = true;
			else
				ShowProgress = true;
			isLoading = true;
			
			MobilServiceWcf service = new MobilServiceWcf ();
			// A reply meant for an adapter that a reload has replaced meanwhile is dropped.
			ListAdapterHistory requested = adapter;
			service.TPS_DL_ZoznamTicketovCompleted += (s, e) => { if(requested == adapter) DataLoaded(s, e); };
			// The Specified flags are set so that Page and Count are sent in the request at all.
			service.TPS_DL_ZoznamTicketovAsync(new HistorickyZoznamTicketovRequest(){ Email = Storage.UserName, Heslo = Storage.UserPassword, Page = currentPage, PageSpecified = true, Count = ITEM_PER_PAGE, CountSpecified = true, Version = Util.Version},
			                                                                         typ, true);
		}
		
		void ReloadData (View currentView)
		{
			InitAdapter(currentView);
			LoadData(false);
		}
		
		/// <summary>
		/// Loads more only while the reported count exceeds what has been requested. With 25
		/// tickets, after one page (currentPage 2) 25 &gt; 10 loads again, and after three pages
		/// (currentPage 4) 25 &lt;= 30 stops. Before the first reply, -1 never loads.
		/// </summary>
		void OnEndOfList (object sender, EventArgs e)
		{
			if(numOfData <= ITEM_PER_PAGE * (currentPage - 1))
				return;
			LoadData(true);
		}
		
		bool ShowItemProgress {
			set {
				if(View == null)
					return;
				View.FindViewById (Resource.Id.layoutItemProgress).Visibility = value ? ViewStates.Visible : ViewStates.Gone;
			}
		}
		
		/// <summary>
		/// Only switches the full-screen progress layout, and does nothing when there is no view.
		/// </summary>
		protected override bool ShowProgress {
			set {
				if(View == null)
					return;
				View.FindViewById (Resource.Id.layoutHistoryProgress).Visibility = value ? ViewStates.Visible : ViewStates.Gone;
			}
		}
		
		/// <summary>
		/// The loading flag and both progress indicators are cleared before anything else, so a
		/// failed or late reply never blocks later loads.
		/// </summary>
		void DataLoaded (object sender, TPS_DL_ZoznamTicketovCompletedEventArgs e)
		{			
			isLoading = false;
			ShowProgress = false;
			ShowItemProgress = false;
			if(View == null)
				return;
			try
			{
				e.Result.Count.ToString();
			}
			catch
			{
				Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
				return;
			}
			// A count below one shows the empty-list text and leaves currentPage unchanged.
			// Otherwise the page is appended and the next page number is prepared.
			numOfData = e.Result.Count;
			if(numOfData < 1)
			{
				View.FindViewById<TextView> (Resource.Id.noHistory).Visibility = ViewStates.Visible;
				return;
			}
			View.FindViewById<TextView> (Resource.Id.noHistory).Visibility = ViewStates.Gone;
			currentPage ++;
			
			// Tickets are added straight to the adapter's list, and a layout pass is then
			// requested so the new rows are drawn.
			adapter.Tickets.AddRange (e.Result.TicketList);
			
			View.FindViewById<ExpandableListView> (Resource.Id.listHistory).RequestLayout();
		}	
		
		/// <summary>
		/// resId tells which item button was pressed. Both actions send the ticket's IDStavky with
		/// the stored credentials.
		/// </summary>
		void OnButtonClick (DokladInfoAdvanced ticket, int resId)
		{
			if(resId == Resource.Id.bt_Print)
			{
				MobilServiceWcf service = new MobilServiceWcf ();
				service.TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompleted += delegate(object sender, TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventArgs e) {
					ShowProgress = false;
					if(Activity == null)
						return;
					try
					{
						e.Result.isSuccess.ToString();
					}
					catch
					{
						Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
						return;
					}
					Toast.MakeText(Activity, e.Result.Message, ToastLength.Long).Show();
				};
				ShowProgress = true;
				service.TPS_DL_PoslatPotvrdzovaciMailPreStavkuAsync(Storage.UserName, Storage.UserPassword, ticket.IDStavky, Util.Version);
			}
			else if(resId == Resource.Id.bt_Cancel)
			{
				AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
				dialog.SetTitle(Resource.String.storno_header);
				dialog.SetMessage(Resource.String.storno_text);
				// The user can cancel the dialog or press Cancel to leave the ticket unchanged.
				// Only Yes sends the cancellation.
				dialog.SetCancelable (true);
				dialog.SetNegativeButton(Resource.String.Cancel, delegate {});
				dialog.SetPositiveButton (Resource.String.Yes, delegate {
					ShowProgress = true;
					MobilServiceWcf service = new MobilServiceWcf ();
					service.TPS_DL_StornoCompleted += delegate(object sender, TPS_DL_StornoCompletedEventArgs e) {
						ShowProgress = false;
						if(Activity == null)
							return;
						try
						{
							e.Result.isSuccess.ToString();
						}
						catch
						{
							Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
							return;
						}
						// After a cancellation the list is rebuilt from page one so the ticket's
						// new state appears; a view that is gone is rebuilt when it comes back.
						if(View != null)
							ReloadData(View);
						Toast.MakeText(Activity, e.Result.Message, ToastLength.Long).Show();
					};
					service.TPS_DL_StornoAsync(Storage.UserName, Storage.UserPassword, ticket.IDStavky, Util.Version);
				});
				dialog.Show ();
			}
		}
	}
}
