// Test helpers: the service stand-in on the port of the tests' config, and the device, each run of the app in an
// AppDomain of its own as a phone runs it in a process of its own.
using System;
using System.IO;
using System.Linq;
using LanvaNo.Zaldevo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class DeviceTest : IDisposable
    {
        protected static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        protected static readonly MobilService.Server Server = StartServer();
        protected const string Password = "heslo123";
        AppDomain domain;
        protected Device.Phone Phone;

        static MobilService.Server StartServer()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Home, "service")).FullName;
            string data = Path.Combine(dir, "draws.txt");
            File.WriteAllText(data, "minversion A-2.0\ndraw -10 5000\nwin 11111111111111111 20\n" +
                "draw -3 7000.5\nwin 22222222222222222 50\nwin 33333333333333333 Bicykel\ndraw +4 9000\ndraw +11 11000\n");
            var server = new MobilService.Server(data, new Uri(new MobilServiceWcf().Url).Port);
            server.Start();
            return server;
        }

        protected static string Outbox => File.ReadAllText(Path.Combine(Home, "service", "outbox.txt"));

        // A fresh install: no stored login and no nbl.db3.
        protected static void Uninstall()
        {
            if (Directory.Exists(Path.Combine(Home, "shared_prefs")))
                Directory.Delete(Path.Combine(Home, "shared_prefs"), true);
            File.Delete(Path.Combine(Home, "nbl.db3"));
        }

        protected string Start(bool tablet = false)
        {
            Close();
            domain = AppDomain.CreateDomain("phone", null, AppDomain.CurrentDomain.SetupInformation);
            Phone = (Device.Phone)domain.CreateInstanceAndUnwrap("Device", "Device.Phone", false, 0, null, new object[] { tablet }, null, null);
            return Phone.Start();
        }

        protected string Run(params string[] commands) => commands.Aggregate("", (screen, command) => Phone.Run(command));

        // The service holds its answers back until the commands are done, as a slow network does.
        protected string Slow(params string[] commands)
        {
            lock (Server)
                return Run(commands);
        }

        protected string Offline(params string[] commands)
        {
            Server.Stop();
            try { return Run(commands); }
            finally { Server.Start(); }
        }

        protected void InPhone(CrossAppDomainDelegate action) => domain.DoCallBack(action);

        protected static string NewPlayer()
        {
            string email = Guid.NewGuid().ToString("N").Substring(0, 10) + "@test.sk";
            Assert.True(new MobilServiceWcf().TPS_DL_RegistrujHraca(email, Password, "").isSuccess);
            return email;
        }

        static int receipts;

        // A receipt bought daysAgo, at a minute of its own so that no two are the same receipt; its ticket id.
        protected static string Receipt(string email, string dkp, int daysAgo)
        {
            DateTime bought = DateTime.Today.AddDays(-daysAgo).AddHours(8).AddMinutes(++receipts);
            var answer = new MobilServiceWcf().TPS_DL_RegistrujDoklad2(email, Password, dkp, bought, true, 10m, true);
            Assert.True(answer.isSuccess, answer.Message);
            return new MobilServiceWcf().TPS_DL_HistorickyZoznamTicketov2(new HistorickyZoznamTicketovRequest { Email = email, Heslo = Password, Page = 1, PageSpecified = true, Count = 1000, CountSpecified = true })
                .TicketList.First(t => t.DPredaj == bought).IDStavky;
        }

        // A fresh install logged in as the player: the main screen.
        protected string LogIn(string email, bool tablet = false)
        {
            Uninstall();
            Start(tablet);
            return Run("type tvLogin " + email, "type tvPassword " + Password, "tap btnLogin", "wait");
        }

        void Close()
        {
            if (domain == null)
                return;
            Phone.Dispose();
            AppDomain.Unload(domain);
            domain = null;
        }

        public void Dispose() => Close();
    }
}
