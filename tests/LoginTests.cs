/*
 * Checks the screens reachable without a login: the login form, its links and menu, About,
 * technical support, player registration and the ticket check. Each test starts from Uninstall, or
 * lets a helper such as LogIn call it, so no stored login or nbl.db3 carries over from an earlier
 * test. It then drives the app in its own AppDomain through text commands and asserts on the
 * screen text that comes back. Slow and Offline hold back or stop the shared service to test
 * answers that arrive late or fail.
 */
using System.IO;
using LanvaNo.Zaldevo;
using Xunit;

namespace Tests
{
    public class LoginTests : DeviceTest
    {
        [Fact]
        public void StartShowsTheLoginScreenAfterTheSplash()
        {
            Uninstall();
            string screen = Start();
            // With no stored login, the first screen Start returns after the splash is
            // LoginActivity.
            Assert.StartsWith("[LoginActivity]", screen);
            Assert.Contains("header TextView \"Prihlásenie\"", screen);
            Assert.Contains("tvLogin InputEditText", screen);
            Assert.Contains("btnLogin Button \"Prihlásiť\"", screen);
            // The splash has no history: Back leaves the app.
            Assert.StartsWith("[home]", Run("back"));
        }

        [Fact]
        public void LogInChecksTheFormStoresTheLoginAndLogsInAtTheNextStart()
        {
            string email = NewPlayer();
            Uninstall();
            Start();
            // Each step fills one more field, so the checks show their order: both fields empty,
            // then a malformed e-mail, then a missing password. Only the wrong password needs
            // "wait", because its answer comes from the service.
            Assert.Contains("toast: Zadajte e-mail a heslo.", Run("tap btnLogin"));
            Assert.Contains("toast: Neplatný e-mail.", Run("type tvLogin zly", "tap btnLogin"));
            Assert.Contains("toast: Zadajte heslo.", Run("type tvLogin " + email, "tap btnLogin"));
            Assert.Contains("toast: Nesprávny e-mail alebo heslo.", Run("type tvPassword zle", "tap btnLogin", "wait"));
            Assert.StartsWith("[MainActivity]", Run("type tvPassword " + Password, "tap btnLogin", "wait"));

            // Start unloads the old AppDomain and opens a new one without Uninstall, so the login
            // stored by the successful tap logs in with no form.
            Start();
            Assert.StartsWith("[MainActivity]", Run("wait"));
        }

        [Fact]
        public void LogInOnATabletOpensTheTabScreenAndShowsTheServiceMessage()
        {
            string email = NewPlayer();
            // This DKP appears on a win line in the fixture's draws.txt, and the receipt is 12
            // days old, so the player has the one unpaid win that the toast counts.
            Receipt(email, "11111111111111111", 12);
            string screen = LogIn(email, tablet: true);
            Assert.StartsWith("[MainTabActivity]", screen);
            Assert.Contains("toast: Nevyplatené výhry: 1.", screen);
        }

        [Fact]
        public void LogInWithAnOldVersionAsksForAnUpdateAndWithoutTheServiceSaysSo()
        {
            // A second data file whose minimum version, A-3.0, is above the 2.0 the About screen
            // shows.
            string dir = Directory.CreateDirectory(Path.Combine(Home, "newer")).FullName;
            File.WriteAllText(Path.Combine(dir, "draws.txt"), "minversion A-3.0\ndraw +1 100\n");
            // Stopping the shared server frees its port, so the first login tap finds no service.
            Server.Stop();
            try
            {
                Uninstall();
                Start();
                Run("type tvLogin a@test.sk", "type tvPassword " + Password);
                Assert.Contains("toast: Služba nie je dostupná.", Run("tap btnLogin", "wait"));
                // The newer server uses the same port, so the app, still pointed at that port, now
                // talks to a service that demands A-3.0.
                using (var newer = new MobilService.Server(Path.Combine(dir, "draws.txt"), Server.Port))
                {
                    newer.Start();
                    string screen = Run("tap btnLogin", "wait");
                    Assert.Contains("dialog: Aktualizácia | Nainštalujte si novú verziu aplikácie (najmenej A-3.0). [Zavrieť]", screen);
                    Assert.StartsWith("[LoginActivity]", Run("dialog positive"));
                    // The lock holds the newer service's answer until Back has closed the screen,
                    // so the wait after it must show no dialog.
                    lock (newer)
                        Run("tap btnLogin", "back");
                    Assert.DoesNotContain("dialog:", Run("wait"));
                }
            }
            finally
            {
                // This runs after the using block has ended, so the shared server gets its port
                // back for the tests that follow.
                Server.Start();
            }
        }

        [Fact]
        public void LoginLinksAndMenuOpenTheirScreens()
        {
            Uninstall();
            Start();
            // Each web page is closed with Back before the next menu item is chosen.
            Assert.Contains("menu: mnuLoginResetPassword \"Zabudnuté heslo\"", Run("menu"));
            Assert.Contains("opened: https://lottery-portal.example/sk/administracia/zabudnute-heslo#form", Run("item mnuLoginResetPassword"));
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/ako-hrat", Run("item mnuLoginHowToPlay"));
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/herny-plan", Run("back", "item mnuLoginGamePlan"));
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/vop", Run("back", "item mnuLoginEula"));
            Assert.StartsWith("[AboutAppActivity]", Run("back", "item mnuLoginAboutApp"));
            // The login screen's buttons open the same pages as the menu items.
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/herny-plan", Run("back", "tap btnGamePlan"));
            Assert.Contains("webview: https://lottery-portal.example/sk/mobilna-verzia/vop", Run("back", "tap btnVOP"));
            Assert.StartsWith("[RegisterUserActivity]", Run("back", "tap btnRegister"));
            Assert.StartsWith("[CheckTicketActivity]", Run("back", "tap btnCheckTicket"));
            Assert.StartsWith("[LoginActivity]", Run("back"));
        }

        [Fact]
        public void InfoPageLoadsItsUrlAndEndsTheProgress()
        {
            Uninstall();
            Start();
            string screen = Run("tap btnVOP");
            Assert.StartsWith("[InfoActivity]", screen);
            Assert.Contains("WebView WebView webview: https://lottery-portal.example/sk/mobilna-verzia/vop", screen);
            // The progress overlay is gone once the page has loaded.
            Assert.DoesNotContain("progressFrameLayout", screen);
        }

        [Fact]
        public void AboutShowsTheVersionAndOpensItsLinks()
        {
            Uninstall();
            Start();
            string screen = Run("item mnuLoginAboutApp");
            Assert.Contains("textVersion TextView \"Verzia 2.0\"", screen);
            Assert.Contains("textDescription TextView \"Aplikácia na registráciu dokladov do lotérie, verzia 2.0.\"", screen);
            Assert.Contains("opened: https://www.facebook.com/examplelotterypage", Run("tap btnFacebook"));
            Assert.Contains("opened: https://www.google.sk/maps/place/Example+Street+1,+000+00+Example+City", Run("tap btnMap"));
            Assert.StartsWith("[TechnicalSupportActivity]", Run("tap btnSupport"));
        }

        [Fact]
        public void TechnicalSupportChecksTheFormSendsTheMailAndCloses()
        {
            Uninstall();
            Start();
            Run("item mnuLoginAboutApp", "tap btnSupport");
            // The e-mail is checked before the message body.
            Assert.Contains("toast: Nesprávny e-mail.", Run("tap btnSend"));
            Assert.Contains("toast: Napíšte správu.", Run("type edit_email hrac@test.sk", "tap btnSend"));
            // Offline stops the service only while these commands run, so the send fails and the
            // later retry can succeed.
            Assert.Contains("toast: Správu sa nepodarilo odoslať.", Offline("type edit_body Nejde mi skener.", "tap btnSend", "wait"));
            string screen = Run("tap btnSupport", "type edit_email hrac@test.sk", "type edit_body Nejde mi skener.", "tap btnSend", "wait");
            Assert.Contains("toast: Správa odoslaná.", screen);
            Assert.StartsWith("[AboutAppActivity]", screen);
            // The service writes the sent mail to outbox.txt: the sender's address first, then the
            // body.
            Assert.Contains("Technická podpora: hrac@test.sk\n\nNejde mi skener.", Outbox);
        }

        [Fact]
        public void RegisterAPlayerChecksTheFormAndClosesOnSuccess()
        {
            Uninstall();
            Start();
            Run("tap btnRegister");
            string email = System.Guid.NewGuid().ToString("N").Substring(0, 10) + "@test.sk";
            // Each step fixes the last error, which shows the order of the checks. "kratke" has 6
            // characters, under the minimum of 8, and +42090012345 has eight digits after +421
            // where nine are needed.
            Assert.Contains("toast: Zadajte platný e-mail.", Run("type edtEmail zly", "tap btnRegister"));
            Assert.Contains("toast: Heslo má aspoň 8 znakov.", Run("type edtEmail " + email, "type edtPassword kratke", "tap btnRegister"));
            Assert.Contains("toast: Heslá sa nezhodujú.", Run("type edtPassword " + Password, "type edtPasswordAgain ine12345", "tap btnRegister"));
            Assert.Contains("toast: Mobil v tvare +421xxxxxxxxx.", Run("type edtPasswordAgain " + Password, "type edtMobil +42090012345", "tap btnRegister"));
            Assert.Contains("toast: Súhlaste s podmienkami.", Run("type edtMobil +421900123456", "tap btnRegister"));
            Assert.Contains("toast: Súhlaste so spracovaním údajov.", Run("check check1", "tap btnRegister"));
            Assert.Contains("dialog: Registrácia | Registrácia prebehla úspešne. [OK]", Run("check check2", "tap btnRegister", "wait"));
            Assert.StartsWith("[LoginActivity]", Run("dialog positive"));

            // Registering the same e-mail again is refused, and closing that dialog leaves the
            // registration screen open.
            Run("tap btnRegister", "type edtEmail " + email, "type edtPassword " + Password, "type edtPasswordAgain " + Password, "check check1", "check check2");
            Assert.Contains("dialog: Registrácia | E-mail " + email + " je už zaregistrovaný. [OK]", Run("tap btnRegister", "wait"));
            Assert.StartsWith("[RegisterUserActivity]", Run("dialog positive"));
            // Closed before the answer came: the answer shows nowhere.
            Slow("tap btnRegister", "back");
            Assert.DoesNotContain("dialog:", Run("wait"));
        }

        [Fact]
        public void CheckTicketFromTheLoginScreenAnswersTheTicketsState()
        {
            // This DKP appears in draws.txt with a win of 50, which the result dialog below
            // reports as 50,00 €.
            string id = Receipt(NewPlayer(), "22222222222222222", 5);
            Uninstall();
            Start();
            Run("tap btnCheckTicket");
            // The length is checked before any call to the service.
            Assert.Contains("toast: Kód tiketu má 13 znakov.", Run("type editDoklad 123", "tap btnCheckDoklad"));
            string screen = Run("type editDoklad " + id, "tap btnCheckDoklad", "wait");
            Assert.Contains("dialog: Výsledok | Stávka " + id + " vyhrala: 50,00 €. [Zavrieť]", screen);
            // After an answer the ticket field is empty.
            Assert.Contains("editDoklad InputEditText\n", screen);
            // Thirteen zeros pass the length check, but the service knows no such ticket.
            Assert.Contains("Stávka 0000000000000 neexistuje.", Run("dialog positive", "type editDoklad 0000000000000", "tap btnCheckDoklad", "wait"));
            // Back closes the screen while the slow answer is still pending, and the wait after it
            // must show the login screen with no dialog.
            Slow("dialog positive", "type editDoklad " + id, "tap btnCheckDoklad", "back");
            screen = Run("wait");
            Assert.StartsWith("[LoginActivity]", screen);
            Assert.DoesNotContain("dialog:", screen);
        }
    }
}
