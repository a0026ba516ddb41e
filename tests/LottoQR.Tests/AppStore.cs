using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using LottoQR.Structor;
using Xunit;

namespace LottoQR.Tests
{
    /// <summary>
    /// App.Database is a process-wide static in the documents folder: every test that uses it
    /// runs in this collection, with the folder pointed at a temporary one before the first use,
    /// and the app pointed at the stand-in results service.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppStore> { }

    public class AppStore
    {
        public AppStore()
        {
            string documents = Path.Combine(Path.GetTempPath(), "LottoQR.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);

            int port = FreePort();
            new LottoService.ResultsService(port, LottoService.ResultsService.DefaultDataFile);
            ServiceUrl = Url(port);
            Constants.LottoApiUrl = ServiceUrl;
        }

        public static string ServiceUrl { get; private set; }

        /// <summary>
        /// The service's address on a port where nothing listens.
        /// </summary>
        public static string UnreachableUrl => Url(FreePort());

        /// <summary>
        /// Starts another service on a free port with every sample draw but one, and returns its
        /// address.
        /// </summary>
        public static string ServiceUrlWithout(int drawNo)
        {
            var draws = JsonNode.Parse(File.ReadAllText(LottoService.ResultsService.DefaultDataFile)).AsArray();
            draws.Remove(draws.First(d => (int)d["drawNo"] == drawNo));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, draws.ToJsonString());
            int port = FreePort();
            new LottoService.ResultsService(port, file);
            return Url(port);
        }

        static string Url(int port)
        {
            return string.Format("http://127.0.0.1:{0}{1}", port, LottoService.ResultsService.Path);
        }

        static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public static void Clear()
        {
            foreach (var item in App.Database.GetLottoHistorys())
            {
                App.Database.DeleteLottoHistory(item);
            }
        }

        public static void Store(string no, string numbers, string bonus)
        {
            App.Database.SaveLottoHistory(new LottoHistory { NO = no, NUMBER_LIST = numbers, NUMBER_BONUS = bonus, DATE = "2020-01-04" });
        }
    }
}
