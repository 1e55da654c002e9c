namespace FileApiFile.WinForms.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>
    /// The built program, started under Mono as a user starts it: in a fresh working folder, on
    /// the display the tests run under, with MONO_IOMAP=all and the local clock set by TZ to the
    /// given hour; beside it, when asked, the quote feed stand-in. Both are ended by their ids.
    /// </summary>
    sealed class Sst : IDisposable
    {
        public const String ClosedUrl = "http://127.0.0.1:9/list=";
        static readonly String Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        static readonly String Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        public readonly String Folder = Directory.CreateTempSubdirectory("sst").FullName + "/";
        readonly Int32 offset;
        Process program;
        Process feed;

        public Sst(Int32 localHour = 10)
        {
            offset = ((localHour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
            if (offset > 14) offset -= 24;
        }

        /// <summary>
        /// The program's own date, by its clock.
        /// </summary>
        public String Today(String format = "yyyyMMdd")
        {
            return DateTime.UtcNow.AddHours(offset).ToString(format);
        }

        public String In(Int32 n)
        {
            return Folder + "in/" + Today() + "/" + n + ".txt";
        }

        public String Out(Int32 n)
        {
            return Folder + "out/" + Today() + "/" + n + ".txt";
        }

        public void Config(String url, String outputFormat = "$OrderNo,$Quantity,$Price,$State,$Time", Boolean printLog = false)
        {
            File.WriteAllText(Folder + "default.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ConfigXml>"
                + "<InputFilePath>" + Folder + "in/</InputFilePath><OutputFilePath>" + Folder + "out/</OutputFilePath>"
                + "<Url>" + url + "</Url><InputFormat>batch,code.market,quantity,direction,type,price,duration</InputFormat>"
                + "<OutputFormat>" + outputFormat + "</OutputFormat><Frequency>200</Frequency>"
                + "<FrequencyStopProfit>300</FrequencyStopProfit><PrintLog>" + printLog + "</PrintLog></ConfigXml>");
        }

        public void Order(Int32 n, String line)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(In(n)));
            File.WriteAllText(In(n), line);
        }

        /// <summary>
        /// Replaces the quotes file at once, so the feed never reads half of it.
        /// </summary>
        public void Quotes(String lines)
        {
            File.WriteAllText(Folder + "quotes.new", lines);
            File.Move(Folder + "quotes.new", Folder + "quotes.txt", true);
        }

        /// <summary>
        /// Starts the feed stand-in on a free port and gives the Url that points at it.
        /// </summary>
        public String StartFeed(String quotes)
        {
            Quotes(quotes);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Int32 port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            String dll = Path.Combine(Root, "stubs/QuoteFeed/bin", Configuration, "net10.0/QuoteFeed.dll");
            feed = Process.Start("dotnet", new[] { dll, port.ToString(), Folder + "quotes.txt" });
            WaitFor(() =>
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
            return "http://127.0.0.1:" + port + "/list=";
        }

        public void Start()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Root, "src/bin", Configuration, "net48/FileApiFile.WinForms.exe"));
            info.WorkingDirectory = Folder;
            info.Environment["MONO_IOMAP"] = "all";
            info.Environment["TZ"] = "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset);
            program = Process.Start(info);
        }

        /// <summary>
        /// Whether a window of that name (its text, or a message box's caption) is open.
        /// </summary>
        public static Boolean Window(String name)
        {
            return Search(name).Length > 0;
        }

        public static void Click(String name)
        {
            String id = "";
            WaitFor(() => (id = Search(name).Split('\n')[0]).Length > 0);
            XDoTool("mousemove", "--window", id, "5", "5", "click", "1");
        }

        static String Search(String name)
        {
            return XDoTool("search", "--onlyvisible", "--name", "^" + name + "$");
        }

        static String XDoTool(params String[] args)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { RedirectStandardOutput = true }))
            {
                String output = xdotool.StandardOutput.ReadToEnd().Trim();
                xdotool.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Waits up to 30 s for the condition, and fails the test when it never holds.
        /// </summary>
        public static void WaitFor(Func<Boolean> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(30)) throw new TimeoutException("waited 30 s in vain");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Waits for the file, then reads it.
        /// </summary>
        public static String Read(String path)
        {
            WaitFor(() => File.Exists(path) && new FileInfo(path).Length > 0);
            Thread.Sleep(100);
            return File.ReadAllText(path);
        }

        public void Dispose()
        {
            foreach (Process process in new[] { program, feed })
            {
                if (process == null) continue;
                process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
            Directory.Delete(Folder, true);
        }
    }
}
