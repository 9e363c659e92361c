/*
 * Fills an expandable list with winning tickets. Each ticket gets a group row with its label and
 * prize text. It also gets one child row with registration, purchase and win details and two
 * action buttons. Only one of the buttons shows: cash-out when the ticket's Ucet flag is specified
 * and true, dispatch otherwise. A click raises ButtonClick with the ticket and the pressed
 * button's id.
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
    /// resId tells buttonWinCash apart from buttonWinDispatch.
    /// </summary>
    public delegate void TicketWinButtonClickEventHandler(DokladInfoVyhraAdvanced ticket, int resId);

    public class ListAdapterWin : BaseListAdapter {
        public List<DokladInfoVyhraAdvanced> Tickets { get; set; }

        public event TicketWinButtonClickEventHandler ButtonClick;
        protected virtual void OnButtonClick(DokladInfoVyhraAdvanced ticket, int resId) {
            if (ButtonClick != null) {
                ButtonClick(ticket, resId);
            }
        }

        public ListAdapterWin(Context context) : base(context) {
            Tickets = new List<DokladInfoVyhraAdvanced>();
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) {
            DokladInfoVyhraAdvanced ticket = Tickets[groupPosition];

            if (convertView == null) {
                convertView = ((LayoutInflater)this._context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.TicketWinItemInner, null);
            }

            // Registration date and time are written to separate fields from the same DRegistracie
            // value, as "dd.MM.yyyy" and "H:mm:ss".
            try {
                // Dátum registrácie.
                convertView.FindViewById<TextView>(Resource.Id.textviewWinDateRegistered).Text = string.Format("{0}: {1}", _context.Resources.GetString(Resource.String.lblWinRegistered), ticket.DRegistracie.ToString("dd.MM.yyyy"));

                // Čas registrácie
                convertView.FindViewById<TextView>(Resource.Id.textviewWinTimeRegistered).Text = string.Format("{0}: {1}", _context.Resources.GetString(Resource.String.lblWinTimeOfRegistration), ticket.DRegistracie.ToString("H:mm:ss"));

                // ID stavky.
                convertView.FindViewById<TextView>(Resource.Id.textviewWinIdentification).Text = string.Format("{0}: {1}", _context.Resources.GetText(Resource.String.lblTicketHistoryIdStavky), ticket.IDStavky);

                // Registracia LK.
                convertView.FindViewById<TextView>(Resource.Id.textviewWinIdLoyaltyCard).Text = string.Format("{0}: {1}", _context.Resources.GetText(Resource.String.lblTicketHistoryRegistration), ticket.DKP);

                // Predaj
                convertView.FindViewById<TextView>(Resource.Id.textviewWinPurchase).Text = string.Format("{0}: {1}", _context.Resources.GetText(Resource.String.lblTicketHistoryBuy), ticket.DPredaj.ToString("dd.MM.yyyy H:mm"));

                // Výhra
                convertView.FindViewById<TextView>(Resource.Id.textviewWinRefund).Text = string.Format("{0}: {1} €", _context.Resources.GetText(Resource.String.lblTicketWinYourWin), ticket.Suma);

                // Button na výplatu
                View btnCash = convertView.FindViewById<Button>(Resource.Id.buttonWinCash);
                // The two visibility tests are exact opposites. For example, UcetSpecified true
                // with Ucet true shows cash and hides dispatch, and UcetSpecified false shows
                // dispatch whatever Ucet holds.
                btnCash.Visibility = (ticket.UcetSpecified && ticket.Ucet)? ViewStates.Visible : ViewStates.Gone;
                btnCash.Tag = groupPosition;
                // Removing the handler before adding it, as the history list does, keeps one
                // handler per button on a recycled row.
                btnCash.Click -= HandleClick;
                btnCash.Click += HandleClick;

                // Button na zasláanie
                View btnSend = convertView.FindViewById<Button>(Resource.Id.buttonWinDispatch);
                btnSend.Visibility = (ticket.UcetSpecified && ticket.Ucet)? ViewStates.Gone : ViewStates.Visible;
                btnSend.Tag = groupPosition;
                btnSend.Click -= HandleClick;
                btnSend.Click += HandleClick;
            }
            catch {
                
            }

            return convertView;
        }

        /// <summary>
        /// The tag holds the group position from binding time; the Count check drops clicks whose
        /// index no longer exists.
        /// </summary>
        private void HandleClick(object sender, EventArgs e) {
            if (sender.GetType() == typeof(Button) && ((Button)sender).Tag != null) {
                Button btn = (Button)sender;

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

        /// <summary>
        /// Unlike the history adapter, this one never raises EndOfList, so reaching the last row
        /// fires nothing.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) {
            DokladInfoVyhraAdvanced ticket = Tickets[groupPosition];

            if (convertView == null) {
                convertView = ((LayoutInflater)this._context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.TicketWinItem, null);
            }

            try {
                convertView.FindViewById<TextView>(Resource.Id.textviewName).Text = ticket.LabelText;
                convertView.FindViewById<TextView>(Resource.Id.editMessage).Text = ticket.PrizeText;
            }
            catch {

            }
            return convertView;
        }
    }
}
