/*
 * Checks the screens after login: the phone and tablet tab layouts, receipt registration and
 * scanning, the list of my tickets, my wins, payout, jackpot and the ticket check. Each test makes
 * a new player, registers its receipts straight through the service, then calls LogIn and drives
 * the tabs with text commands. The expected amounts, wins and draw dates follow from the draws.txt
 * that the fixture writes. Slow and Offline test answers that arrive after the tab is left, or
 * that fail.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class MainScreenTests : DeviceTest
    {
        /// <summary>
        /// Day and month carry no leading zeros here, as in the date picker's text.
        /// </summary>
        static string Date(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("d.M.yyyy");

        [Fact]
        public void PhoneTabsPageThroughFiveFragmentsAndTheMenuLogsOut()
        {
            string email = NewPlayer();
            string screen = LogIn(email);
            // A phone has five tabs, numbered from 0; the brackets mark the selected one.
            Assert.Contains("tabs: [0] 1 2 3 4", screen);
            Assert.Contains("header TextView \"Registrácia dokladu\"", screen);
            screen = Run("tab 4", "wait");
            Assert.Contains("tabs: 0 1 2 3 [4]", screen);
            Assert.Contains("header TextView \"Jackpot\"", screen);
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/ako-hrat", Run("menu", "item GameRules"));
            Assert.StartsWith("[AboutAppActivity]", Run("back", "item About"));
            // Logout keeps the e-mail in the form but clears the password and the stored login, so
            // the next Start shows the login screen.
            screen = Run("back", "item Logout");
            Assert.StartsWith("[LoginActivity]", screen);
            Assert.Contains("tvLogin InputEditText \"" + email + "\"", screen);
            Assert.Contains("tvPassword InputEditText\n", screen);
            Assert.StartsWith("[LoginActivity]", Start());
        }

        [Fact]
        public void TabletTabsKeepTheirTabAcrossARestart()
        {
            // A tablet has four tabs.
            string screen = LogIn(NewPlayer(), tablet: true);
            Assert.Contains("tabs: [0] 1 2 3", screen);
            Assert.Contains("header TextView \"Moje stávky\"", Run("tab 2", "wait"));
            // InPhone runs the lambda inside the phone's AppDomain, where Android.Host lives.
            // Recreating the top activity must keep tab 2 selected.
            InPhone(() => Android.Host.Invoke(() => Android.Host.Top.Recreate()));
            screen = Run("wait");
            Assert.Contains("tabs: 0 1 [2] 3", screen);
            Assert.Contains("header TextView \"Moje stávky\"", screen);
        }

        [Fact]
        public void RegisterAReceiptChecksTheFormAndStoresTheDkp()
        {
            string email = NewPlayer();
            Receipt(email, "99999999999999999", 3);
            LogIn(email);
            // The first run fills nbl.db3 with the player's DKPs from the service.
            Assert.Contains("suggestions: 99999999999999999", Run("tab 1", "tab 0", "type edtDKP 9999"));
            // A first run without the service is done again at the next one.
            File.Delete(Path.Combine(Home, "nbl.db3"));
            Assert.DoesNotContain("error:", Offline("tab 1", "tab 0", "wait"));
            Assert.Contains("suggestions: 99999999999999999", Run("tab 1", "tab 0", "wait", "tab 1", "tab 0", "type edtDKP 9999"));
            // Each step fixes the last error, which shows the order of the checks: DKP, date,
            // time, then amount.
            Assert.Contains("toast: Zadajte DKP.", Run("type edtDKP", "tap btnTicketRegister"));
            Assert.Contains("toast: Zadajte dátum nákupu.", Run("type edtDKP 44444444444444444", "tap btnTicketRegister"));
            // A typed date is taken up by the picker, which opens at that date.
            Assert.Contains("date picker: " + Date(2), Run("type edtDate " + Date(2), "back", "tap edtDate"));
            DateTime bought = DateTime.Today.AddDays(-2);
            // A date set in the picker fills the field, so time is the next missing value.
            Assert.Contains("toast: Zadajte čas nákupu.", Run($"date {bought.Day} {bought.Month} {bought.Year}", "tap btnTicketRegister"));
            // 24:00 is not taken as a time.
            Assert.Contains("toast: Zadajte čas nákupu.", Run("type edtTime 24:00", "back", "tap btnTicketRegister"));
            // The time picker shows the hour without a leading zero.
            Assert.Contains("time picker: 9:05", Run("tap edtTime", "time 9 5", "tap edtTime"));
            // 1.234 has three decimals and is refused; 12,5 with a comma is accepted.
            Assert.Contains("toast: Zadajte sumu (max. 2 desatinné miesta).", Run("back", "type edtOdds 1.234", "tap btnTicketRegister"));
            string screen = Run("type edtOdds 12,5", "tap btnTicketRegister", "wait");
            Assert.Contains("dialog: Výsledok registrácie | Doklad je zaregistrovaný", screen);
            screen = Run("dialog positive");
            // After a successful registration the DKP and amount fields are empty, and the new DKP
            // is now suggested.
            Assert.Contains("edtDKP AutoCompleteEditText\n", screen);
            Assert.Contains("edtOdds InputEditText\n", screen);
            Assert.Contains("suggestions: 44444444444444444", Run("type edtDKP 4444"));
        }

        [Fact]
        public void ScanFillsTheReceiptInBothFormats()
        {
            LogIn(NewPlayer());
            // The scan command queues a code, which btnScan then reads. A date with dashes is
            // written with dots, and the amount is kept as scanned.
            string screen = Run("scan 12345678901234567 05-12-2026 14:05 12.50", "tap btnScan", "wait");
            Assert.Contains("edtDKP AutoCompleteEditText \"12345678901234567\"", screen);
            Assert.Contains("edtDate InputEditText \"05.12.2026\"", screen);
            Assert.Contains("edtTime InputEditText \"14:05\"", screen);
            Assert.Contains("edtOdds InputEditText \"12.50\"", screen);
            // Seconds are dropped from the time, the comma in the amount is kept, and a 16-digit
            // DKP is accepted.
            screen = Run("scan 7654321098765432 06.12.2026 09:30:15 3,20", "tap btnScan", "wait");
            Assert.Contains("edtDate InputEditText \"06.12.2026\"", screen);
            Assert.Contains("edtTime InputEditText \"09:30\"", screen);
            Assert.Contains("edtOdds InputEditText \"3,20\"", screen);
            Assert.Contains("toast: Kód sa nedá prečítať.", Run("scan nonsense", "tap btnScan", "wait"));
        }

        [Fact]
        public void MyTicketsLoadPagesSendTheMailAndCancel()
        {
            string email = NewPlayer();
            // i % 10 reuses two DKPs, but Receipt gives each receipt its own minute, so these are
            // twelve distinct tickets.
            for (int i = 0; i < 12; i++)
                Receipt(email, "5555555555555555" + (i % 10), 1);
            LogIn(email);
            string screen = Run("tab 2", "wait");
            // Groups are numbered from 0, so group 11 without group 12 means twelve tickets.
            Assert.Contains("group 11", screen);
            Assert.DoesNotContain("group 12", screen);
            // Print mails a confirmation to the player, and the service writes it to outbox.txt.
            screen = Run("expand 0", "tap bt_Print", "wait");
            Assert.Contains("toast: Potvrdenie stávky bolo odoslané na " + email + ".", screen);
            Assert.Contains("To: " + email, Outbox);
            Assert.Contains("dialog: Storno | Naozaj stornovať stávku? [Áno] [Zrušiť]", Run("tap bt_Cancel"));
            // After the cancellation the list reloads with eleven tickets, groups 0 to 10.
            screen = Run("dialog positive", "wait");
            Assert.Contains("je stornovaná.", screen);
            Assert.Contains("group 10", screen);
            Assert.DoesNotContain("group 11", screen);
            // Cancelled, and the tab left before the answer: the list comes back without the ticket.
            Slow("expand 0", "tap bt_Cancel", "dialog positive", "tab 3");
            Assert.DoesNotContain("error:", Run("wait"));
            // The cancellation made while the tab was being left still takes effect, which leaves
            // ten tickets.
            Assert.DoesNotContain("group 10", Run("tab 2", "wait"));
            // A type chosen while another type's list is loading shows only its own tickets.
            Slow("tap TypeSelected", "item tickets_active", "tap TypeSelected", "item tickets_history");
            screen = Run("wait");
            // The archive list has exactly two entries, groups 0 and 1.
            Assert.Contains("TypeSelected TextView \"Moje stávky - Archív\"", screen);
            Assert.Contains("group 1", screen);
            Assert.DoesNotContain("group 2", screen);
            screen = Run("tap TypeSelected", "item tickets_noActive", "wait");
            Assert.Contains("noHistory TextView \"Žiadne stávky\"", screen);
        }

        [Fact]
        public void MyWinsOpenThePayoutOrWhatNext()
        {
            string email = NewPlayer();
            // Two winning receipts: the id of the 22222222222222222 receipt, whose win in
            // draws.txt is 50, is kept to find it on the payout screen.
            string money = Receipt(email, "22222222222222222", 5);
            Receipt(email, "33333333333333333", 5);
            LogIn(email);
            Assert.Contains("group 1", Run("tab 3", "wait"));
            Run("expand 0", "expand 1");
            // Dispatch answers with a dialog and does not leave the screen.
            Assert.Contains("dialog: Čo ďalej | Výhru vám pošleme poštou. [OK]", Run("tap buttonWinDispatch"));
            string screen = Run("dialog positive", "tap buttonWinCash");
            Assert.StartsWith("[PayWinActivity]", screen);
            // The payout screen shows the id of the win paid in money.
            Assert.Contains("tvPayWinTicketId TextView \"" + money + "\"", screen);
        }

        [Fact]
        public void ASingleWinOpensByItselfAndNoWinShowsTheNotice()
        {
            string email = NewPlayer();
            LogIn(email);
            // A player with no wins gets the empty notice.
            Assert.Contains("textView_win_empty TextView \"Žiadne výhry\"", Run("tab 3", "wait"));
            // Leaving the tab and coming back reloads it, which fails while the service is
            // stopped.
            Assert.Contains("toast: Chyba webovej služby.", Offline("tab 0", "tab 3", "wait"));
            Receipt(email, "11111111111111111", 12);
            string screen = Run("tab 0", "tab 3", "wait");
            // With a single win, its child row shows without an expand.
            Assert.Contains("child 0", screen);
            Assert.Contains("buttonWinCash Button", screen);
        }

        [Fact]
        public void PayOutChecksTheCardAndPaysTheWin()
        {
            string email = NewPlayer();
            string id = Receipt(email, "22222222222222222", 5);
            LogIn(email);
            Run("tab 3", "wait", "tap buttonWinCash");
            // The card checks come before the service: first the card's position, then a TID of 24
            // characters.
            Assert.Contains("toast: Zadajte poradie karty.", Run("tap btnPayWin"));
            Assert.Contains("toast: TID karty má 24 znakov.", Run("type tvPayWinCardSequence 1", "type tvPayWinCardTid 123", "tap btnPayWin"));
            string screen = Run("type tvPayWinCardTid 123456789012345678901234", "tap btnPayWin", "wait");
            // The amount is the 50 from draws.txt, written with a decimal comma.
            Assert.Contains("toast: Výhra 50,00 € bude vyplatená na kartu 1.", screen);
            // A further wait returns to the main screen, where the paid ticket no longer appears.
            screen = Run("wait");
            Assert.StartsWith("[MainActivity]", screen);
            Assert.DoesNotContain(id, screen);
        }

        [Fact]
        public void JackpotShowsTheNextAndThePreviousDraw()
        {
            LogIn(NewPlayer());
            string screen = Run("tab 4", "wait");
            // In draws.txt the draw at +4 has 9000 and the one at -3 has 7000.5. The jackpot tab
            // shows them with two decimals and a dot.
            Assert.Contains("JackpotActual TextView \"9000.00 €\"", screen);
            Assert.Contains("JackpotPrevious TextView \"7000.50 €\"", screen);
            Assert.Contains("toast: Chyba webovej služby.", Offline("tab 0", "tab 4", "wait"));
        }

        [Fact]
        public void CheckTicketTabAnswersTheTicketsState()
        {
            string email = NewPlayer();
            string id = Receipt(email, "66666666666666666", 1);
            LogIn(email);
            Assert.Contains("toast: Kód tiketu má 13 znakov.", Run("tab 1", "tap btnCheckDoklad"));
            // A receipt bought one day ago waits for the draw at +4 in draws.txt. The date here
            // has two-digit day and month, unlike the Date helper.
            Assert.Contains("čaká na žrebovanie " + DateTime.Today.AddDays(4).ToString("dd.MM.yyyy"), Run("type editDoklad " + id, "tap btnCheckDoklad", "wait"));
            // The tab left before the answer: the answer shows nowhere.
            Slow("dialog positive", "type editDoklad " + id, "tap btnCheckDoklad", "tab 2");
            Assert.DoesNotContain("dialog:", Run("wait"));
        }
    }
}
