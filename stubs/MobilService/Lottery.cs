// Stands in for the lottery's web service: its players, tickets and draws, and the operations on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using LanvaNo.Zaldevo;

namespace MobilService
{
    public class Player
    {
        public string Email, Heslo, Telefon;
        public List<Ticket> Tickets = new List<Ticket>();
    }

    public class Ticket
    {
        public string Id, Dkp;
        public DateTime Predaj, Registracia, Zreb;
        public DateTime? Zreb2;
        public decimal Suma;
        public bool Storno, Vyplatene;
    }

    class Draw
    {
        public DateTime Date;
        public decimal Jackpot;
        public Dictionary<string, string> Wins = new Dictionary<string, string>();
    }

    public partial class Server
    {
        const string BadLogin = "Nesprávny e-mail alebo heslo.";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly XmlSerializer stateXml = new XmlSerializer(typeof(List<Player>), new XmlRootAttribute("Players"));
        readonly Random rnd = new Random();
        readonly List<Draw> draws = new List<Draw>();
        List<Player> players = new List<Player>();
        string minVersion = "0", statePath, outboxPath;

        static DateTime Today => DateTime.Today;
        IEnumerable<Ticket> All => players.SelectMany(p => p.Tickets);

        void Load(string dataFile)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(dataFile));
            statePath = Path.Combine(dir, "state.xml");
            outboxPath = Path.Combine(dir, "outbox.txt");
            foreach (string line in File.ReadAllLines(dataFile).Select(l => l.Trim()).Where(l => l != "" && l[0] != '#'))
            {
                string[] f = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (f[0] == "minversion")
                    minVersion = f[1];
                else if (f[0] == "draw")
                    draws.Add(new Draw { Jackpot = decimal.Parse(f[2], Inv), Date = "+-".Contains(f[1][0])
                        ? Today.AddDays(int.Parse(f[1], Inv)) : DateTime.ParseExact(f[1], "yyyy-MM-dd", Inv) });
                else if (f[0] == "win" && f.Length > 2)
                    draws.Last().Wins[f[1]] = f[2].Trim();
                else
                    throw new FormatException(dataFile + ": " + line);
            }
            draws.Sort((a, b) => a.Date.CompareTo(b.Date));
            if (File.Exists(statePath))
                using (var s = File.OpenRead(statePath))
                    players = (List<Player>)stateXml.Deserialize(s);
        }

        void Save()
        {
            using (var s = File.Create(statePath))
                stateXml.Serialize(s, players);
        }

        void Mail(string to, string subject, string body) => File.AppendAllText(outboxPath,
            string.Format("Date: {0:yyyy-MM-dd HH:mm:ss}\nTo: {1}\nSubject: {2}\n\n{3}\n\n", DateTime.Now, to, subject, body));

        static ServiceResult Res(bool ok, string message) => new ServiceResult { isSuccess = ok, isError = !ok, Message = message };

        static bool ValidEmail(string email)
        {
            try { return new MailAddress(email) != null; }
            catch { return false; }
        }

        static Version Ver(string v)
        {
            string m = Regex.Match(v ?? "", @"\d+(\.\d+)*").Value;
            return Version.TryParse(m.Contains('.') ? m : m + ".0", out Version r) ? r : new Version();
        }

        Player Find(string email, string heslo) =>
            players.FirstOrDefault(p => string.Equals(p.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase) && p.Heslo == heslo);

        /// <summary>For answers that carry no message a wrong login is a fault.</summary>
        Player Need(string email, string heslo) => Find(email, heslo) ?? throw new Fault(BadLogin);

        ServiceResult Auth(string email, string heslo, Func<Player, ServiceResult> f) =>
            Find(email, heslo) is Player p ? f(p) : Res(false, BadLogin);

        static bool Money(string prize, out decimal v) => decimal.TryParse(prize, NumberStyles.Number, Inv, out v);
        static string Eur(decimal v) => v.ToString("0.00", Inv).Replace('.', ',') + " €";
        static string PrizeText(string prize) => Money(prize, out decimal v) ? Eur(v) : prize;

        /// <summary>The past draw (its own or the second chance) in which the ticket's DKP won, and the prize.</summary>
        Tuple<Draw, string> Win(Ticket t)
        {
            foreach (DateTime? date in new[] { t.Zreb, t.Zreb2 })
                if (!t.Storno && date < Today && draws.FirstOrDefault(d => d.Date == date?.Date) is Draw d && d.Wins.TryGetValue(t.Dkp, out string prize))
                    return Tuple.Create(d, prize);
            return null;
        }

        static DateTime? Pending(Ticket t) => t.Zreb >= Today ? t.Zreb : t.Zreb2 >= Today ? t.Zreb2 : null;

        DokladInfoAdvanced Info(Ticket t) => new DokladInfoAdvanced
        {
            DKP = t.Dkp, IDStavky = t.Id, DPredaj = t.Predaj, DRegistracie = t.Registracia, DZrebovania = t.Zreb,
            DZrebovania2Sanca = t.Zreb2, Suma = t.Suma, Storno = !t.Storno && t.Zreb >= Today,
            LabelText = t.Storno ? "Stornovaná" : Win(t) != null ? "Výherná" : Pending(t) != null ? "Čaká na žrebovanie" : "Nevýherná"
        };

        ZoznamTicketovResult Page(HistorickyZoznamTicketovRequest r, Func<Ticket, bool> which)
        {
            List<Ticket> list = Need(r?.Email, r?.Heslo).Tickets.Where(which).OrderByDescending(t => t.Registracia).ToList();
            int size = r.CountSpecified && r.Count > 0 ? r.Count : 10, page = r.PageSpecified && r.Page > 1 ? r.Page : 1;
            return new ZoznamTicketovResult { Count = list.Count, TicketList = list.Skip((page - 1) * size).Take(size).Select(Info).ToArray() };
        }

        PrihlasenieResult TPS_DL_Prihlasenie3(PrihlasenieRequest request)
        {
            if (Ver(request?.Version) < Ver(minVersion))
                return new PrihlasenieResult { ErrorResult = Res(false, "Verzia aplikácie je zastaraná."), MessageResult = new MessageInfo
                    { Title = "Aktualizácia", Message = "Nainštalujte si novú verziu aplikácie (najmenej " + minVersion + ").", Type = MsgType.UpdateNeeded } };
            Player p = Find(request.Email, request.Heslo);
            int wins = p == null ? 0 : p.Tickets.Count(t => !t.Vyplatene && Win(t) != null);
            return new PrihlasenieResult { ErrorResult = Res(p != null, p != null ? "Prihlásenie prebehlo úspešne." : BadLogin),
                MessageResult = wins > 0 ? new MessageInfo { Title = "Výhra", Message = "Nevyplatené výhry: " + wins + ".", Type = MsgType.Message } : null };
        }

        ServiceResult TPS_DL_RegistrujHraca(string email, string heslo, string telefon)
        {
            if (!ValidEmail(email) || string.IsNullOrEmpty(heslo))
                return Res(false, string.IsNullOrEmpty(heslo) ? "Zadajte heslo." : "Neplatný e-mail.");
            if (players.Any(p => string.Equals(p.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)))
                return Res(false, "E-mail " + email + " je už zaregistrovaný.");
            players.Add(new Player { Email = email.Trim(), Heslo = heslo, Telefon = telefon });
            Save();
            return Res(true, "Registrácia prebehla úspešne.");
        }

        ServiceResult TPS_DL_OverTiket(string email, string heslo, string idStavky)
        {
            Ticket t = All.FirstOrDefault(x => x.Id == idStavky?.Trim());
            if (t == null)
                return Res(false, "Stávka " + idStavky + " neexistuje.");
            Tuple<Draw, string> w = Win(t);
            return Res(true, "Stávka " + t.Id + (t.Storno ? " je stornovaná."
                : w != null ? " vyhrala: " + PrizeText(w.Item2) + (t.Vyplatene ? " (vyplatené)." : ".")
                : Pending(t) is DateTime next ? " čaká na žrebovanie " + next.ToString("dd.MM.yyyy") + "." : " nevyhrala."));
        }

        ServiceResult TPS_DL_RegistrujDoklad2(string email, string heslo, string dkp, DateTime? datumPredaja, decimal? suma) => Auth(email, heslo, p =>
        {
            dkp = dkp?.Trim();
            if (string.IsNullOrEmpty(dkp) || datumPredaja == null || !(suma > 0))
                return Res(false, string.IsNullOrEmpty(dkp) ? "Zadajte DKP." : datumPredaja == null ? "Zadajte dátum nákupu." : "Zadajte sumu nákupu.");
            DateTime when = datumPredaja.Value;
            if (when > DateTime.Now)
                return Res(false, "Dátum nákupu je v budúcnosti.");
            if (All.Any(t => !t.Storno && t.Dkp == dkp && t.Predaj == when && t.Suma == suma))
                return Res(false, "Tento doklad už je zaregistrovaný.");
            List<Draw> next = draws.Where(d => d.Date >= when.Date).Take(2).ToList();
            if (next.Count == 0)
                return Res(false, "Pre tento dátum nie je vypísané žrebovanie.");
            string id;
            do
                id = rnd.Next(1, 10) + rnd.Next(1000000).ToString("D6") + rnd.Next(1000000).ToString("D6");
            while (All.Any(t => t.Id == id));
            p.Tickets.Add(new Ticket { Id = id, Dkp = dkp, Predaj = when, Registracia = DateTime.Now, Suma = suma.Value,
                Zreb = next[0].Date, Zreb2 = next.Count > 1 ? next[1].Date : (DateTime?)null });
            Save();
            return Res(true, "Doklad je zaregistrovaný, ID stávky " + id + ", žrebovanie " + next[0].Date.ToString("dd.MM.yyyy") + ".");
        });

        ZoznamTicketovResult TPS_DL_ZoznamTicketov(HistorickyZoznamTicketovRequest request, TypPrehladuNBLEnum? typ) =>
            Page(request, t => typ == TypPrehladuNBLEnum.Archiv ? t.Storno : !t.Storno && (t.Zreb >= Today) == (typ != TypPrehladuNBLEnum.Neaktualne));

        ZoznamTicketovResult TPS_DL_HistorickyZoznamTicketov2(HistorickyZoznamTicketovRequest request) => Page(request, t => true);

        ServiceResult TPS_DL_PoslatPotvrdzovaciMailPreStavku(string email, string heslo, string idStavky, string version) => Auth(email, heslo, p =>
        {
            if (!(p.Tickets.FirstOrDefault(x => x.Id == idStavky) is Ticket t))
                return Res(false, "Stávka " + idStavky + " neexistuje.");
            Mail(p.Email, "Potvrdenie stávky " + t.Id, string.Format("DKP {0}, nákup {1:dd.MM.yyyy H:mm}, suma {2}, žrebovanie {3:dd.MM.yyyy}, registrácia {4:dd.MM.yyyy H:mm:ss}.",
                t.Dkp, t.Predaj, Eur(t.Suma), t.Zreb, t.Registracia));
            return Res(true, "Potvrdenie stávky bolo odoslané na " + p.Email + ".");
        });

        ServiceResult TPS_DL_Storno(string email, string heslo, string idStavky, string version) => Auth(email, heslo, p =>
        {
            Ticket t = p.Tickets.FirstOrDefault(x => x.Id == idStavky);
            if (t == null || t.Storno || t.Zreb < Today)
                return Res(false, t == null ? "Stávka " + idStavky + " neexistuje." : t.Storno ? "Stávka už je stornovaná." : "Po žrebovaní už stávku nie je možné stornovať.");
            t.Storno = true;
            Save();
            return Res(true, "Stávka " + t.Id + " je stornovaná.");
        });

        ZoznamVyhernychTicketovResult TPS_DL_ZoznamVyhernychTicketov2(ZoznamVyhernychTicketovRequest request) => new ZoznamVyhernychTicketovResult
        {
            TicketList = Need(request?.Email, request?.Heslo).Tickets.Where(t => !t.Vyplatene).OrderByDescending(t => t.Registracia)
                .Select(t => new { t, w = Win(t) }).Where(x => x.w != null).Select(x => new DokladInfoVyhraAdvanced
                {
                    DKP = x.t.Dkp, IDStavky = x.t.Id, DPredaj = x.t.Predaj, DRegistracie = x.t.Registracia,
                    Ucet = Money(x.w.Item2, out decimal v), Suma = v, UcetSpecified = true, PrizeText = PrizeText(x.w.Item2),
                    LabelText = "Výhra v žrebovaní " + x.w.Item1.Date.ToString("dd.MM.yyyy")
                }).ToArray()
        };

        ServiceResult TPS_DL_VyplatenieVyhry(string email, string heslo, string idStavky, string cardSequence, string cardTid, string poznamka, string version) => Auth(email, heslo, p =>
        {
            if (string.IsNullOrEmpty(cardSequence) || cardTid?.Length != 24)
                return Res(false, string.IsNullOrEmpty(cardSequence) ? "Zadajte poradové číslo karty." : "TID karty musí mať 24 znakov.");
            Ticket t = p.Tickets.FirstOrDefault(x => x.Id == idStavky && !x.Vyplatene);
            Tuple<Draw, string> w = t == null ? null : Win(t);
            if (w == null || !Money(w.Item2, out decimal v))
                return Res(false, w == null ? "Stávka " + idStavky + " nie je vaša nevyplatená výhra." : "Vecnú výhru nie je možné vyplatiť na kartu.");
            t.Vyplatene = true;
            Save();
            return Res(true, "Výhra " + Eur(v) + " bude vyplatená na kartu " + cardSequence + ".");
        });

        bool TPS_DL_SendEmail(string email, string body, string replyTo)
        {
            if (!ValidEmail(email) || string.IsNullOrWhiteSpace(body))
                return false;
            Mail("podpora", "Technická podpora: " + email + (replyTo != email ? ", odpoveď na " + replyTo : ""), body);
            return true;
        }

        JackpotInfoResult TPS_DL_JackpotInfo(string version) => new JackpotInfoResult
        {
            ActualJackpot = new JackpotDraw { DrawValue = draws.FirstOrDefault(d => d.Date >= Today)?.Jackpot ?? 0 },
            PreviousJackpot = new JackpotDraw { DrawValue = draws.LastOrDefault(d => d.Date < Today)?.Jackpot ?? 0 }
        };
    }
}
