/*
 * Fragment that lists the user's winning tickets in an expandable list, fetched from the web
 * service with the stored credentials and client version each time the fragment resumes. Every
 * reload builds a fresh adapter and clears the loading flag, so a new request may start while an
 * older one is still pending. DataLoaded finishes each accepted reply: it hides progress, then
 * reports an error, shows the empty message or appends tickets. Row buttons call back into
 * OnButtonClick.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using LanvaNo.Zaldevo;

namespace LanvaNo
{
    [Activity(Label = "TicketWinList")]			
    public class TicketWinningFragment : BaseFragment
    {
        ListAdapterWin adapter;
        bool isLoading;

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            LayoutID = Resource.Layout.FragmentTicketWinning;
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            InitAdapter(view);
            SetHeader(view, Resources.GetString(Resource.String.win_list_header));
            return view;
        }

        private void InitAdapter(View v)
        {
            isLoading = false;
            adapter = new ListAdapterWin(Activity);
            var list = v.FindViewById<ExpandableListView>(Resource.Id.list_win);
            list.SetAdapter(adapter);
            // Removing the handler before adding it keeps it attached only once, even if the same
            // adapter is wired again.
            adapter.ButtonClick -= OnButtonClick;
            adapter.ButtonClick += OnButtonClick;
        }

        public override void OnResume()
        {
            base.OnResume();
            ReloadData(View);
        }

        private void LoadData(bool showItemProgress)
        {
            // Only one request per adapter runs at a time. The flag is cleared in DataLoaded or by
            // the next InitAdapter.
            if (isLoading)
                return;

            // The row-level indicator and the full-screen indicator are alternatives. ReloadData
            // passes false, so a reload shows the full-screen one.
            if (showItemProgress)
                ShowItemProgress = true;
            else 
                ShowProgress = true;
            isLoading = true;

            var svc = new MobilServiceWcf();
            // A reply meant for an adapter that a reload has replaced meanwhile is dropped.
            var requested = adapter;
            svc.TPS_DL_ZoznamVyhernychTicketov2Completed += (s, e) => { if (requested == adapter) DataLoaded(s, e); };
            svc.TPS_DL_ZoznamVyhernychTicketov2Async(new ZoznamVyhernychTicketovRequest
            {
                Email = Storage.UserName,
                Heslo = Storage.UserPassword,
                Version = Util.Version
            });
        }

        private void ReloadData(View currentView)
        {
            InitAdapter(currentView);
            
            LoadData(false);
        }

        private bool ShowItemProgress
        {
            set
            {
                // View is null when a reply arrives after the fragment's view was destroyed, and
                // the setter then does nothing.
                if (View != null)
                    View.FindViewById(Resource.Id.progress_winListItem).Visibility = (value ? ViewStates.Visible : ViewStates.Gone);
            }
        }

        protected override bool ShowProgress
        {
            set
            {
                if (View != null)
                {
                    View.FindViewById(Resource.Id.progress_winning).Visibility = (value ? ViewStates.Visible : ViewStates.Gone);
                }
            }
        }

        private void DataLoaded(object sender, TPS_DL_ZoznamVyhernychTicketov2CompletedEventArgs e)
        {
            // Flags and indicators are reset before the view check, so a reply that comes back
            // after the view is gone still lets the next load start.
            isLoading = false;
            ShowProgress = false;
            ShowItemProgress = false;

            if (View == null)
                return;
            if (e.Error != null)
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.web_services_error), ToastLength.Long).Show();
                return;
            }
            
            // A missing or empty list shows the empty message and leaves the adapter and list
            // untouched.
            if (e.Result.TicketList == null || e.Result.TicketList.Length < 1)
            {
                View.FindViewById<TextView>(Resource.Id.textView_win_empty).Visibility = ViewStates.Visible;
                return;
            }
            else
            {
                View.FindViewById<TextView>(Resource.Id.textView_win_empty).Visibility = ViewStates.Gone;
                adapter.Tickets.AddRange(e.Result.TicketList);
            }
            var list = View.FindViewById<ExpandableListView>(Resource.Id.list_win);
            // When the list holds exactly one ticket, its group is expanded so the details show
            // without a tap.
            if (adapter.Tickets.Count == 1)
                list.ExpandGroup(0);
            list.RequestLayout();
        }

        public void OnButtonClick(DokladInfoVyhraAdvanced ticket, int resourceId)
        {
            if (resourceId == Resource.Id.buttonWinCash)
            {
                // Activity is null once the fragment is detached, and the click is then ignored.
                if (Activity == null)
                    return;
                var intent = new Intent(Activity, typeof(PayWinActivity));
                intent.PutExtra(PayWinActivity.EXTRA_TICKET_ID, ticket.IDStavky);
                StartActivity(intent);
            }
            if (resourceId == Resource.Id.buttonWinDispatch)
            {
                if (Activity == null)
                    return;
                AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
                alert.SetTitle(Resource.String.win_message_whatsNextHead);
                alert.SetMessage(Resource.String.win_message_whatsNext);
                alert.SetCancelable(false);
                // The OK button has no action of its own. Because the dialog cannot be cancelled,
                // tapping it is the only way to dismiss it.
                alert.SetPositiveButton(Resource.String.messageBox_ok, (senderAlert, arg) => {});
                alert.Show ();
            }
        }
    }
}
