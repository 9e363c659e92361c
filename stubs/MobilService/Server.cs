// Stands in for the lottery's MobilServiceWcf web service: SOAP 1.1 (document/literal, wrapped) on an
// HttpListener at 127.0.0.1, reading and writing the proxy's own data classes with XmlSerializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace MobilService
{
    /// <summary>A refusal answered as a soap:Client fault.</summary>
    public class Fault : Exception { public Fault(string message) : base(message) { } }

    public partial class Server : IDisposable
    {
        const string Ns = "http://tempuri.org/", SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();
        readonly HttpListener listener = new HttpListener();

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port + "/MobilServiceWcf.svc";

        /// <summary>Draws come from dataFile; players and tickets are kept in state.xml beside it.</summary>
        public Server(string dataFile, int port = 8731)
        {
            Port = port;
            Load(dataFile);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                    try { HttpListenerContext c = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => Handle(c)); }
                    catch { return; }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (listener.IsListening)
                listener.Stop();
        }

        public void Dispose()
        {
            Stop();
            listener.Close();
        }

        /// <summary>Finds the operation by the body's element and the handler's parameters by name.</summary>
        void Handle(HttpListenerContext c)
        {
            byte[] answer;
            c.Response.StatusCode = 200;
            try
            {
                var doc = new XmlDocument();
                doc.Load(c.Request.InputStream);
                XmlElement req = Children(doc.DocumentElement?["Body", SoapNs]).FirstOrDefault() ?? throw new Fault("Prázdna požiadavka.");
                string op = req.LocalName;
                MethodInfo m = op.StartsWith("TPS_DL_") ? GetType().GetMethod(op, BindingFlags.NonPublic | BindingFlags.Instance) : null;
                if (m == null)
                    throw new Fault("Neznáma operácia " + op + ".");
                object[] args = m.GetParameters().Select(p => Children(req).FirstOrDefault(x => x.LocalName == p.Name) is XmlElement e
                    ? Serializer(Nullable.GetUnderlyingType(p.ParameterType) ?? p.ParameterType, p.Name, e.NamespaceURI).Deserialize(new XmlNodeReader(e)) : null).ToArray();
                object result;
                lock (this)
                    result = m.Invoke(this, args);
                answer = Envelope(w =>
                {
                    w.WriteStartElement(op + "Response", Ns);
                    Serializer(m.ReturnType, op + "Result", Ns).Serialize(w, result);
                    w.WriteEndElement();
                });
            }
            catch (Exception e)
            {
                e = (e as TargetInvocationException)?.InnerException ?? e;
                c.Response.StatusCode = 500;
                answer = Envelope(w =>
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", e is Fault ? "soap:Client" : "soap:Server");
                    w.WriteElementString("faultstring", e.Message);
                    w.WriteElementString("detail", ""); // a fault of the body, not of a header
                    w.WriteEndElement();
                });
            }
            try
            {
                c.Response.ContentType = "text/xml; charset=utf-8";
                c.Response.ContentLength64 = answer.Length;
                c.Response.OutputStream.Write(answer, 0, answer.Length);
                c.Response.Close();
            }
            catch { }
        }

        static IEnumerable<XmlElement> Children(XmlNode n) => n?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>();

        static XmlSerializer Serializer(Type t, string name, string ns)
        {
            lock (serializers)
            {
                string key = t.FullName + "|" + name + "|" + ns;
                if (!serializers.TryGetValue(key, out XmlSerializer s))
                    serializers[key] = s = new XmlSerializer(t, new XmlRootAttribute(name) { Namespace = ns });
                return s;
            }
        }

        static byte[] Envelope(Action<XmlWriter> body)
        {
            var ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                body(w);
            }
            return ms.ToArray();
        }

        /// <summary>MobilService.exe [port] [dataFile]: by default 8731 and draws.txt beside the exe.</summary>
        static void Main(string[] args)
        {
            var server = new Server(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "draws.txt"),
                args.Length > 0 ? int.Parse(args[0]) : 8731);
            server.Start();
            Console.WriteLine("MobilService: " + server.Url + ", Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
