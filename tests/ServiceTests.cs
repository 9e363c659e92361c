using System;
using System.Linq;
using System.Web.Services.Protocols;
using LanvaNo.Zaldevo;
using Xunit;

namespace Tests
{
    // The rules of the service stand-in that the jobs rest on, called through the app's own proxy.
    public class ServiceTests : DeviceTest
    {
        readonly MobilServiceWcf service = new MobilServiceWcf();

        HistorickyZoznamTicketovRequest Request(string email) =>
            new HistorickyZoznamTicketovRequest { Email = email, Heslo = Password, Page = 1, PageSpecified = true, Count = 10, CountSpecified = true };

        [Fact]
        public void AReceiptEntersTheNextDrawAndTheOneAfterItOnce()
        {
            string email = NewPlayer();
            DateTime bought = DateTime.Today.AddDays(-5).AddHours(9);
            Assert.Contains("v budúcnosti", service.TPS_DL_RegistrujDoklad2(email, Password, "77777777777777777", DateTime.Now.AddDays(1), true, 5m, true).Message);
            Assert.False(service.TPS_DL_RegistrujDoklad2(email, Password, "77777777777777777", bought, true, 0m, false).isSuccess);
            Assert.True(service.TPS_DL_RegistrujDoklad2(email, Password, "77777777777777777", bought, true, 5m, true).isSuccess);
            Assert.Contains("už je zaregistrovaný", service.TPS_DL_RegistrujDoklad2(email, Password, "77777777777777777", bought, true, 5m, true).Message);
            Assert.Equal(BadLogin, service.TPS_DL_RegistrujDoklad2(email, "zle", "77777777777777777", bought, true, 6m, true).Message);

            DokladInfoAdvanced ticket = service.TPS_DL_HistorickyZoznamTicketov2(Request(email)).TicketList.Single();
            Assert.Equal(13, ticket.IDStavky.Length);
            Assert.Equal(DateTime.Today.AddDays(-3), ticket.DZrebovania);
            Assert.Equal(DateTime.Today.AddDays(4), ticket.DZrebovania2Sanca);
        }

        const string BadLogin = "Nesprávny e-mail alebo heslo.";

        [Fact]
        public void ListsSortTicketsByTheirDrawAndCancelOnlyBeforeIt()
        {
            string email = NewPlayer();
            string past = Receipt(email, "88888888888888888", 12);
            string current = Receipt(email, "88888888888888888", 1);
            Func<TypPrehladuNBLEnum, string[]> list = typ => service.TPS_DL_ZoznamTicketov(Request(email), typ, true).TicketList.Select(t => t.IDStavky).ToArray();

            Assert.Equal(new[] { current }, list(TypPrehladuNBLEnum.Aktualne));
            Assert.Equal(new[] { past }, list(TypPrehladuNBLEnum.Neaktualne));
            Assert.Contains("nevyhrala", service.TPS_DL_OverTiket("", "", past).Message);
            Assert.Contains("nie je možné stornovať", service.TPS_DL_Storno(email, Password, past, "A-2.0").Message);
            Assert.True(service.TPS_DL_Storno(email, Password, current, "A-2.0").isSuccess);
            Assert.Equal(new[] { current }, list(TypPrehladuNBLEnum.Archiv));
            Assert.Empty(list(TypPrehladuNBLEnum.Aktualne));
            Assert.Contains("je stornovaná", service.TPS_DL_OverTiket("", "", current).Message);
            Assert.Throws<SoapException>(() => service.TPS_DL_ZoznamTicketov(new HistorickyZoznamTicketovRequest { Email = email, Heslo = "zle" }, TypPrehladuNBLEnum.Aktualne, true));
        }

        [Fact]
        public void OnlyAMoneyWinIsPaidAndOnlyOnce()
        {
            string email = NewPlayer();
            string money = Receipt(email, "22222222222222222", 5);
            string goods = Receipt(email, "33333333333333333", 5);
            var wins = service.TPS_DL_ZoznamVyhernychTicketov2(new ZoznamVyhernychTicketovRequest { Email = email, Heslo = Password }).TicketList;
            Assert.Equal(new[] { true, false }, wins.OrderBy(w => w.IDStavky == goods).Select(w => w.Ucet));

            const string tid = "123456789012345678901234";
            Assert.Contains("24 znakov", service.TPS_DL_VyplatenieVyhry(email, Password, money, "1", "123", "", "A-2.0").Message);
            Assert.Contains("Vecnú výhru", service.TPS_DL_VyplatenieVyhry(email, Password, goods, "1", tid, "", "A-2.0").Message);
            Assert.True(service.TPS_DL_VyplatenieVyhry(email, Password, money, "1", tid, "", "A-2.0").isSuccess);
            Assert.False(service.TPS_DL_VyplatenieVyhry(email, Password, money, "1", tid, "", "A-2.0").isSuccess);
            Assert.Equal(new[] { goods }, service.TPS_DL_ZoznamVyhernychTicketov2(new ZoznamVyhernychTicketovRequest { Email = email, Heslo = Password }).TicketList.Select(w => w.IDStavky));
        }

        [Fact]
        public void SupportMailNeedsAnAddressAndABody()
        {
            bool sent, specified;
            service.TPS_DL_SendEmail("zly", "Ahoj", "zly", out sent, out specified);
            Assert.False(sent);
            service.TPS_DL_SendEmail("hrac@test.sk", " ", "hrac@test.sk", out sent, out specified);
            Assert.False(sent);
        }
    }
}
