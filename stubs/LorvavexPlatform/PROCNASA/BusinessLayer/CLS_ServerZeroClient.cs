// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): the TCP client through which
// a running process reports to the "ServerZero" job host at the host/port it is given.
// Wire format (this stand-in's own): UTF-8 text, one XML-serialized object per line (XmlSerializer,
// no namespaces, line breaks inside values written as &#xA; / &#xD;). After
// connecting the client sends its <Client_Info>; the host then sends <Request> lines (Id,
// ResquestType) and the client answers each one with a <Response> line (Id, OK, Description, Data,
// ResponseDate). A refused, timed-out or lost connection is reported through OnServerZeroConnection
// with IsConnected false.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public class CLS_ServerZeroClient
    {
        public delegate void ServerConnectionHandler(ConnectionStatus e);
        public delegate void ServerZeroRequestHandler(CLS_ServerZeroClient sender, Request e);

        public event ServerConnectionHandler OnServerZeroConnection;
        public event ServerZeroRequestHandler OnResquest;

        private static readonly XmlSerializer ClientInfoSerializer = new XmlSerializer(typeof(Client_Info));
        private static readonly XmlSerializer RequestSerializer = new XmlSerializer(typeof(Request));
        private static readonly XmlSerializer ResponseSerializer = new XmlSerializer(typeof(Response));
        private static readonly XmlSerializerNamespaces NoNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

        private readonly Client_Info info;
        private readonly object writeLock = new object();
        private TcpClient client;
        private StreamWriter writer;
        private volatile bool closing;

        public CLS_ServerZeroClient(Client_Info Info)
        {
            info = Info;
        }

        /// <summary>Connects to the host, introduces this client and starts listening for requests.</summary>
        /// <param name="Timeout">Connection timeout in milliseconds.</param>
        public void Connect(string Host, int Port, int Timeout)
        {
            closing = false;
            client = new TcpClient();
            bool connected;
            try
            {
                connected = client.ConnectAsync(Host, Port).Wait(Timeout);
            }
            catch (AggregateException)
            {
                connected = false;
            }
            if (!connected)
            {
                client.Close();
                client = null;
                OnServerZeroConnection?.Invoke(new ConnectionStatus(false));
                return;
            }

            NetworkStream stream = client.GetStream();
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            Send(ClientInfoSerializer, info);
            new Thread(() => Listen(reader)) { IsBackground = true }.Start();
            OnServerZeroConnection?.Invoke(new ConnectionStatus(true));
        }

        public void Disconnect()
        {
            closing = true;
            client?.Close();
            client = null;
        }

        public void SendResponse(Response Response)
        {
            Send(ResponseSerializer, Response);
        }

        private void Listen(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    Request request = (Request)RequestSerializer.Deserialize(new StringReader(line));
                    OnResquest?.Invoke(this, request);
                }
            }
            catch (Exception)
            {
                // A broken stream or a malformed line ends the connection; reported below.
            }
            if (!closing)
            {
                Disconnect();
                OnServerZeroConnection?.Invoke(new ConnectionStatus(false));
            }
        }

        private void Send(XmlSerializer serializer, object message)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter xml = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.Serialize(xml, message, NoNamespaces);
            }
            // Line breaks can only be in text or attribute values: written as character references
            // they keep the message on one line.
            string line = text.ToString().Replace("\r", "&#xD;").Replace("\n", "&#xA;");
            lock (writeLock)
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>Who this client is, as shown to the host.</summary>
        public class Client_Info
        {
            public string Id { get; set; }
            public string Module { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class ConnectionStatus
        {
            public ConnectionStatus(bool IsConnected)
            {
                this.IsConnected = IsConnected;
            }

            public bool IsConnected { get; }
        }

        public enum eRequestType
        {
            IWantToKnowHowYouAre,
            Running,
            StatusRequest,
            GetStatus,
            CheckProcess,
            SendStep,
            Start,
            StartRequest,
            StartProcess,
            Stop,
            StopProcess,
            Cancel,
            CancelProcess,
            ForceEndRequest,
            Pause,
            Unpause,
            Close,
            CloseClient,
            CloseRequest,
            Shutdown
        }

        /// <summary>A request sent by the host.</summary>
        public class Request : EventArgs
        {
            public string Id { get; set; }
            public eRequestType ResquestType { get; set; }
        }

        /// <summary>The answer to a request, carrying the request's Id.</summary>
        public class Response
        {
            public Response()
            {
            }

            public Response(string Id)
            {
                this.Id = Id;
            }

            public string Id { get; set; }
            public bool OK { get; set; }
            public string Description { get; set; }
            public string Data { get; set; }
            public DateTime ResponseDate { get; set; }
        }
    }
}
