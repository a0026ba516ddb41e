// Stand-in for the online lottery results service that the app asks for draws: a small HTTP
// server on 127.0.0.1 that answers from the draws in draws.json beside it.
//   GET /api/v1/lotto?drawNo=N  the draw N, or a reply holding "invalid" when it has none
//   GET /api/v1/lotto           the newest draw
// Start: dotnet run --project stubs/LottoService [port]   (port 5080 when none is given)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace LottoService
{
    public class ResultsService
    {
        public const string Path = "/api/v1/lotto";

        readonly HttpListener listener = new HttpListener();
        readonly JsonArray draws;

        public ResultsService(int port, string dataFile)
        {
            draws = JsonNode.Parse(File.ReadAllText(dataFile)).AsArray();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Task.Run(Serve);
        }

        public static string DefaultDataFile => System.IO.Path.Combine(AppContext.BaseDirectory, "draws.json");

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            new ResultsService(port, DefaultDataFile);
            Console.WriteLine("Results service stand-in on http://127.0.0.1:{0}{1}", port, Path);
            Task.Delay(-1).Wait();
        }

        async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var (status, reply) = Answer(context.Request);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        (int, string) Answer(HttpListenerRequest request)
        {
            if (request.HttpMethod != "GET" || request.Url.AbsolutePath != Path)
            {
                return (404, "{\"resultCode\":\"404\",\"statusCode\":\"not found\"}");
            }
            string drawNo = request.QueryString["drawNo"];
            JsonNode draw = drawNo == null
                ? draws.OrderByDescending(d => (int)d["drawNo"]).FirstOrDefault()
                : draws.FirstOrDefault(d => int.TryParse(drawNo, out int no) && (int)d["drawNo"] == no);
            if (draw == null)
            {
                return (200, "{\"resultCode\":\"400\",\"statusCode\":\"invalid drawNo\"}");
            }
            var reply = new JsonObject
            {
                ["resultCode"] = "200",
                ["statusCode"] = "OK",
                ["body"] = draw.DeepClone(),
            };
            return (200, reply.ToJsonString());
        }
    }
}
