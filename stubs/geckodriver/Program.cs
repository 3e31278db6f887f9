// A stand-in for geckodriver, the WebDriver server between Selenium and Firefox, which no registry
// here serves. Selenium starts it as "geckodriver --port N"; it answers /status, starts a fresh
// Firefox with Marionette for each new session, turns the WebDriver calls that the GUI suite makes
// into Marionette commands, hands back Firefox's answers, errors included, and ends that Firefox
// when the session is deleted.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Geckodriver
{
    class Program
    {
        // The HTTP method and the last part of a WebDriver path give the Marionette command.
        static readonly Dictionary<string, string> Commands = new Dictionary<string, string>
        {
            { "POST url", "WebDriver:Navigate" },
            { "POST element", "WebDriver:FindElement" },
            { "POST clear", "WebDriver:ElementClear" },
            { "POST value", "WebDriver:ElementSendKeys" },
            { "POST click", "WebDriver:ElementClick" },
            { "GET text", "WebDriver:GetElementText" },
            { "POST sync", "WebDriver:ExecuteScript" },
        };

        static Process firefox;
        static string profile;
        static NetworkStream marionette;
        static int lastId;

        static void Main(string[] args)
        {
            var listener = new HttpListener();
            // Only --port is read and other arguments are ignored, unlike geckodriver, which also
            // takes options such as --host, --binary and --log.
            listener.Prefixes.Add("http://localhost:" + args[Array.IndexOf(args, "--port") + 1] + "/");
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                int status = 200;
                JToken answer;
                try
                {
                    answer = Handle(context.Request, ref status);
                }
                catch (Exception e)
                {
                    status = 500;
                    answer = new JObject { ["value"] = new JObject { ["error"] = "unknown error", ["message"] = e.Message } };
                }
                var bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static JToken Handle(HttpListenerRequest request, ref int status)
        {
            var text = new StreamReader(request.InputStream).ReadToEnd();
            var body = text == "" ? new JObject() : JObject.Parse(text);
            var parts = request.Url.AbsolutePath.Trim('/').Split('/');
            var method = request.HttpMethod;
            if (parts[0] == "status")
                return new JObject { ["value"] = new JObject { ["ready"] = firefox == null, ["message"] = "" } };
            if (parts.Length == 1 && method == "POST")
            {
                StartFirefox();
                var session = Command("WebDriver:NewSession", new JObject { ["capabilities"] = body["capabilities"] }, ref status);
                return status == 200 ? new JObject { ["value"] = session } : session;
            }
            if (parts.Length == 2 && method == "DELETE")
            {
                EndFirefox();
                return new JObject { ["value"] = null };
            }
            string name;
            // Any command missing from the table gets a 404 "unknown command" here, whereas
            // geckodriver serves the full WebDriver command set.
            if (!Commands.TryGetValue(method + " " + parts[parts.Length - 1], out name))
            {
                status = 404;
                return new JObject { ["value"] = new JObject { ["error"] = "unknown command", ["message"] = method + " " + request.Url.AbsolutePath } };
            }
            if (parts.Length == 5)
                body["id"] = parts[3];
            return Command(name, body, ref status);
        }

        // Sends [0, id, name, params]; Firefox answers [1, id, error, result].
        static JToken Command(string name, JObject parameters, ref int status)
        {
            Write(new JArray(0, ++lastId, name, parameters));
            var answer = (JArray)Read();
            var error = answer[2];
            if (error.Type == JTokenType.Null)
                return answer[3];
            // Only "no such element" maps to 404 and every other error maps to 500, whereas
            // geckodriver gives each error the status the WebDriver standard names for it, such as
            // 400 for "invalid argument".
            status = (string)error["error"] == "no such element" ? 404 : 500;
            return new JObject { ["value"] = error };
        }

        static void StartFirefox()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            profile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(profile);
            File.WriteAllText(Path.Combine(profile, "user.js"), "user_pref(\"marionette.port\", " + port + ");\n");
            firefox = Process.Start(new ProcessStartInfo("firefox", "--marionette -no-remote -profile " + profile) { UseShellExecute = false });
            for (int tries = 1; marionette == null; tries++)
            {
                try
                {
                    marionette = new TcpClient("127.0.0.1", port).GetStream();
                }
                catch (SocketException) when (tries < 300)
                {
                    Thread.Sleep(100);
                }
            }
            Read();
        }

        static void EndFirefox()
        {
            marionette.Close();
            marionette = null;
            firefox.Kill();
            firefox.WaitForExit();
            firefox = null;
            Directory.Delete(profile, true);
        }

        // Each message, both ways, is "LENGTH:JSON", LENGTH in bytes.
        static void Write(JToken message)
        {
            var bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            var head = Encoding.ASCII.GetBytes(bytes.Length + ":");
            marionette.Write(head, 0, head.Length);
            marionette.Write(bytes, 0, bytes.Length);
        }

        static JToken Read()
        {
            int length = 0, next;
            while ((next = marionette.ReadByte()) != ':')
            {
                if (next < 0)
                    throw new IOException("Firefox closed Marionette");
                length = length * 10 + next - '0';
            }
            var bytes = new byte[length];
            for (int read = 0; read < length; )
                read += marionette.Read(bytes, read, length - read);
            return JToken.Parse(Encoding.UTF8.GetString(bytes));
        }
    }
}
