/*
 * Fills an expandable list with purchased tickets. Each ticket gets one group row with its draw
 * dates, registration time and stake. It also gets one child row with purchase details and print
 * and cancel buttons. Draw dates are coloured by whether the draw day is today or later, the last
 * group row raises EndOfList, and button clicks come back through ButtonClick with the ticket and
 * the pressed button's id.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Data;
using LanvaNo.Zaldevo;

namespace LanvaNo {
    /// <summary>
    /// resId is the Android id of the pressed button, which tells bt_Print apart from bt_Cancel.
    /// </summary>
    public delegate void TicketHistoryButtonClickEventHandler(DokladInfoAdvanced ticket, int resId);

    public class ListAdapterHistory: BaseListAdapter {
        /// <summary>
        /// The list is settable, and GroupCount and both view methods read it on every call, so
        /// replacing it changes what the next redraw shows.
        /// </summary>
        public List<DokladInfoAdvanced> Tickets { get; set; }

        public ListAdapterHistory(Context context): base(context) {
            Tickets = new List<DokladInfoAdvanced>();
        }

        public event TicketHistoryButtonClickEventHandler ButtonClick;
        protected virtual void OnButtonClick(DokladInfoAdvanced ticket, int resId) {
            if (ButtonClick != null) {
                ButtonClick(ticket, resId);
            }
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) {
            // With one child per group, the group position alone picks the ticket.
            DokladInfoAdvanced ticket = Tickets[groupPosition];

            if (convertView == null) {
                // A recycled view is reused as it is, and only the fields set below are
                // overwritten.
                convertView = ((LayoutInflater)this._context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.TicketHistoryItemInner, null);
            }

            try {
                // Registrácia
                convertView.FindViewById<TextView>(Resource.Id.textviewRegistration).Text = string.Format("{0}: {1}", 
                    _context.Resources.GetText(Resource.String.lblTicketHistoryRegistration), ticket.DKP);
                // ID stavky
                convertView.FindViewById<TextView>(Resource.Id.textviewIdentification).Text = string.Format("{0}: {1}", 
                    _context.Resources.GetText(Resource.String.lblTicketHistoryIdStavky), ticket.IDStavky);

                // Predaj
                convertView.FindViewById<TextView>(Resource.Id.textviewPurchase).Text = string.Format("{0}: {1}", 
                    _context.Resources.GetText(Resource.String.lblTicketHistoryBuy), ticket.DPredaj.ToString("dd.MM.yyyy H:mm"));

                // Tlcidlo - Vytlač
                View buttonPrint = convertView.FindViewById<Button>(Resource.Id.bt_Print);
                // The int tag is stored as a Java.Lang.Integer, which HandleClick unpacks to find
                // the ticket again.
                buttonPrint.Tag = groupPosition;
                // Removing the handler before adding it keeps one handler per button when a view
                // is recycled; without this, a click would fire once for every earlier binding.
                buttonPrint.Click -= HandleClick;
                buttonPrint.Click += HandleClick;

                // Tlačidlo - Storno
                View buttonCancel = convertView.FindViewById<Button>(Resource.Id.bt_Cancel);
                buttonCancel.Tag = groupPosition;
                buttonCancel.Click -= HandleClick;
                buttonCancel.Click += HandleClick;
                // The cancel button shows only for tickets with Storno set, and it is hidden again
                // when a recycled row gets a ticket without it.
                buttonCancel.Visibility = ticket.Storno?  ViewStates.Visible : ViewStates.Gone;
            }
            catch {
                
            }

            return convertView;
        }

        /// <summary>
        /// The tag holds the position at binding time; the Count check skips the event if the list
        /// has since shrunk below that index.
        /// </summary>
        private void HandleClick(object sender, EventArgs e) {
            if (sender.GetType() == typeof(Button) && ((Button)sender).Tag != null) {
                Button btn = (Button)sender;

                // Any tag that is not a Java.Lang.Integer is ignored.
                if (btn.Tag.GetType() == typeof(Java.Lang.Integer)) {
                    int index = ((Java.Lang.Integer)btn.Tag).IntValue();
                    if (Tickets.Count > index) {
                        OnButtonClick(Tickets[index], btn.Id);
                    }
                }
            }
        }

        public override int GetChildrenCount(int groupPosition) {
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition) {
            return new Java.Lang.String("Ticket");
        }

        public override int GroupCount {
            get {
                return Tickets.Count;
            }
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) {
            DokladInfoAdvanced ticket = Tickets[groupPosition];

            if (convertView == null) {
                convertView = ((LayoutInflater)this._context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.TicketHistoryItem, null);
            }

            convertView.FindViewById<TextView>(Resource.Id.editDeadlineTitle).Text = ticket.LabelText;

            // With no second-chance draw the title is blanked, and a recycled row gets it back; the
            // title colour is still set below.
            if (!ticket.DZrebovania2Sanca.HasValue) {
                convertView.FindViewById<TextView>(Resource.Id.editDeadline2Title).Text = string.Empty;
            }
            else {
                convertView.FindViewById<TextView>(Resource.Id.editDeadline2Title).Text = this._context.Resources.GetString(Resource.String.lblSecondChance);
            }

            convertView.FindViewById<TextView>(Resource.Id.textviewDateRegistration).Text = string.Format("{0} {1}", this._context.Resources.GetString(Resource.String.lblCouponRecipe), ticket.DRegistracie.ToString("dd.MM.yyyy o H:mm:ss"));

            // Only calendar days are compared, so a draw today still counts as alive: a draw date
            // equal to today gives 0 and true, yesterday gives -1 and false, and a missing date
            // gives false.
            bool alive = ticket.DZrebovania.HasValue ? DateTime.Compare(ticket.DZrebovania.Value.Date, DateTime.Now.Date) >= 0 : false;
            convertView.FindViewById<TextView>(Resource.Id.editDeadline).Text = ticket.DZrebovania.HasValue? ticket.DZrebovania.Value.ToString("dd.MM.yyyy") : string.Empty;
            // Dates still alive use gray60, and past or missing ones use the accent colour, on
            // both the title and the date.
            ChangeChanceTextColor(convertView, Resource.Id.editDeadlineTitle, alive);
            ChangeChanceTextColor(convertView, Resource.Id.editDeadline, alive);

            alive = ticket.DZrebovania2Sanca.HasValue ? DateTime.Compare(ticket.DZrebovania2Sanca.Value.Date, DateTime.Now.Date) >= 0 : false;
            convertView.FindViewById<TextView>(Resource.Id.editDeadline2).Text = ticket.DZrebovania2Sanca.HasValue ? ticket.DZrebovania2Sanca.Value.ToString("dd.MM.yyyy") : string.Empty;
            ChangeChanceTextColor(convertView, Resource.Id.editDeadline2Title, alive);
            ChangeChanceTextColor(convertView, Resource.Id.editDeadline2, alive);

            // The stake is written with the default number format of the current culture, followed
            // by the euro sign.
            convertView.FindViewById<TextView>(Resource.Id.editStack).Text = string.Format("{0} €", ticket.Suma);

            // Fires every time the last row is bound, so scrolling back to it raises the event
            // again.
            if (groupPosition == this.Tickets.Count - 1) {
                OnEndOfList(EventArgs.Empty);
            }

            return convertView;
        }

        /// <summary>
        /// The colour is looked up in the resources on each call.
        /// </summary>
        private void ChangeChanceTextColor(View convertView, int textResourceId, bool isAlive) {
            Color color = _context.Resources.GetColor(isAlive? Resource.Color.gray60: Resource.Color.accent);
            convertView.FindViewById<TextView>(textResourceId).SetTextColor(color);
        }
    }
}
