/*
 * Drives the built program end to end through Sst. Each test writes default.xml and order files
 * into a fresh folder, may start a local quote feed, launches the program, then clicks its windows
 * and waits for its output files. Output lines carry the current time, so tests match their shape
 * with regular expressions. Sst sets the program's clock to 10:00 local time unless a test passes
 * another hour.
 */
using Xunit;

// The tests share one display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileApiFile.WinForms.Tests
{
    using System;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// The jobs, each through the running program, as a user runs it.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Tail of a filled line under the default comma format: the state, then a yyyy-MM-dd
        /// HH:mm:ss time at the very end. Tests put the order number, quantity and price in front.
        /// </summary>
        const String Filled = @",filled,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$";
        /// <summary>
        /// A rejected line reports zero quantity and zero price, e.g. 2,0,0,rejected followed by
        /// the time.
        /// </summary>
        const String Rejected = @",0,0,rejected,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$";

        /// <summary>
        /// One feed line: the price in fields 1 to 7 and in the first bid and ask, the volumes of
        /// the first bid (field 10) and the first ask (field 20).
        /// </summary>
        static String Quote(String code, String price, Int32 bidVolume = 100, Int32 askVolume = 100)
        {
            String prices = String.Join(",", new[] { price, price, price, price, price, price, price });
            // After the code come the name (field 0), the fixed fields 8 and 9, the first bid and
            // ask prices in fields 11 and 21, and zeros elsewhere up to a fixed date and time. The
            // trailing newline lets several calls be joined into one quotes file.
            return code + "=示例," + prices + ",1000,10000," + bidVolume + "," + price + ",0,0,0,0,0,0,0,0,"
                + askVolume + "," + price + ",0,0,0,0,0,0,0,0,2026-12-11,10:30:00,00\n";
        }

        [Fact]
        public void StartOpensTheWindowAndAutoLoadsDefaultXml()
        {
            using (Sst sst = new Sst())
            {
                // The pipe-separated format shows the settings were loaded from default.xml at
                // start, without any click.
                sst.Config(Sst.ClosedUrl, "$OrderNo|$Quantity|$Price|$State|$Time");
                sst.Order(1, "7,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.WaitFor(() => Sst.Window("SST"));
                // The order number comes from the line, not the file name: file 1 yields order 7.
                // Under ClosedUrl the order comes back rejected.
                Assert.Matches(@"^7\|0\|0\|rejected\|\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", Sst.Read(sst.Out(1)));
                // A handled input file keeps its line but gains a leading cleaner line. Replace
                // drops any CR from the program's line ends.
                Assert.Equal("cleaner\n7,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(1)).Replace("\r", ""));
            }
        }

        [Fact]
        public void SaveConfigWritesTheFormToDefaultXml()
        {
            using (Sst sst = new Sst())
            {
                // No default.xml exists beforehand, so the saved file holds the form's own
                // defaults.
                sst.Start();
                Sst.Click("Save Config");
                Sst.WaitFor(() => Sst.Window("warning"));
                String xml = File.ReadAllText(sst.Folder + "default.xml");
                Assert.Contains("<Url>http://hq.sinajs.cn/list=</Url>", xml);
                Assert.Contains("<PrintLog>False</PrintLog>", xml);
                Sst.Click("OK");
                Sst.WaitFor(() => !Sst.Window("warning"));
            }
        }

        [Fact]
        public void RunNeedsTheRequiredFieldsAndSuspendStopsProcessing()
        {
            using (Sst sst = new Sst())
            {
                // A blank output format raises a warning at start and again on Run, and no order
                // is handled.
                sst.Config(Sst.ClosedUrl, "");
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.Click("OK");
                Sst.WaitFor(() => !Sst.Window("warning"));
                Sst.Click("Run");
                Sst.Click("OK");
                // Leaves several 200 ms polling intervals for processing before the checks that
                // nothing was read or written.
                Thread.Sleep(1000);
                Assert.Equal("1,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(1)));
                Assert.False(Directory.Exists(sst.Folder + "out"));
            }
            using (Sst sst = new Sst())
            {
                sst.Config(Sst.ClosedUrl);
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                // Waits until order 1 is handled, so Suspend is clicked while processing runs.
                Sst.Read(sst.Out(1));
                Sst.Click("Suspend");
                Thread.Sleep(1000);
                // Written after Suspend: the unchanged file 1.5 s later shows no poll read it. Run
                // then resumes processing and handles it.
                sst.Order(2, "2,600000.sh,100,buy,market,0,day");
                Thread.Sleep(1500);
                Assert.Equal("2,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(2)));
                Sst.Click("Run");
                Assert.Matches("^2" + Rejected, Sst.Read(sst.Out(2)));
            }
        }

        [Fact]
        public void MarketOrdersFillAgainstTheFeed()
        {
            using (Sst sst = new Sst())
            {
                // The feed code puts the market first (600000.sh becomes sh600000). The buy has
                // only ask volume and the sell only bid volume, and both fill at the quoted price.
                sst.Config(sst.StartFeed(Quote("sh600000", "10.20", 0, 300) + Quote("sz000001", "12.60", 500, 0)));
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Order(2, "2,000001.sz,200,sell,market,0,day");
                sst.Start();
                Assert.Matches("^1,100,10.20" + Filled, Sst.Read(sst.Out(1)));
                Assert.Matches("^2,200,12.60" + Filled, Sst.Read(sst.Out(2)));
            }
        }

        [Fact]
        public void OrdersAreRejectedWithoutVolumeOutsideThePrefixesUnreadableOrOutsideTheSession()
        {
            String quotes = Quote("sh600000", "10.20") + Quote("sz300001", "20.10", 100, 0) + Quote("sh688001", "30.20");
            using (Sst sst = new Sst())
            {
                sst.Config(sst.StartFeed(quotes));
                // No ask volume for a buy.
                sst.Order(1, "1,300001.sz,100,buy,market,0,day");
                // Rejected although its quote has volume on both sides.
                sst.Order(2, "2,688001.sh,100,buy,market,0,day");
                // No market suffix.
                sst.Order(3, "3,600000,100,buy,market,0,day");
                sst.Start();
                Assert.Matches("^1" + Rejected, Sst.Read(sst.Out(1)));
                Assert.Matches("^2" + Rejected, Sst.Read(sst.Out(2)));
                Assert.Matches("^3" + Rejected, Sst.Read(sst.Out(3)));
            }
            // At local 12:00 an order of the kind that fills at 10:00 comes back rejected.
            using (Sst sst = new Sst(12))
            {
                sst.Config(sst.StartFeed(quotes));
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                Assert.Matches("^1" + Rejected, Sst.Read(sst.Out(1)));
            }
        }

        [Fact]
        public void StopFillsAtItsTriggerAndACancelledProfitNever()
        {
            using (Sst sst = new Sst())
            {
                sst.Config(sst.StartFeed(Quote("sh600000", "10.20") + Quote("sz000001", "12.60")));
                // 10.20 is above the 10.10 stop and 12.60 is below the 12.80 target, so both
                // orders wait in stopprofit.txt.
                sst.Order(1, "1,600000.sh,100,sell,stopmarket,10.10,day");
                sst.Order(2, "2,000001.sz,200,sell,profitmarket,12.80,day");
                sst.Start();
                Sst.WaitFor(() => File.Exists(sst.In(2)) && File.ReadAllText(sst.In(2)).StartsWith("cleaner"));
                String queue = File.ReadAllText(sst.Folder + "stopprofit.txt");
                Assert.StartsWith(sst.Today("yyyy-MM-dd"), queue);
                Assert.Contains("\"OrderNo\":\"1\"", queue);
                Assert.Contains("\"OrderNo\":\"2\"", queue);
                // The line c,2 cancels queued order 2.
                sst.Order(3, "c,2");
                Sst.WaitFor(() => !File.ReadAllText(sst.Folder + "stopprofit.txt").Contains("\"OrderNo\":\"2\""));
                // 10.05 crosses the stop and 12.90 the target. Order 1 fills at its 10.10 trigger,
                // not at 10.05, and cancelled order 2 never gets an output file.
                sst.Quotes(Quote("sh600000", "10.05") + Quote("sz000001", "12.90"));
                Assert.Matches("^1,100,10.10" + Filled, Sst.Read(sst.Out(1)));
                Sst.WaitFor(() => File.ReadAllText(sst.Folder + "stopprofit.txt").EndsWith("[]"));
                Thread.Sleep(1000);
                Assert.False(File.Exists(sst.Out(2)));
            }
        }

        [Fact]
        public void AQueueSavedTodayIsReloadedAndFilled()
        {
            using (Sst sst = new Sst())
            {
                // A queue headed by today's date is loaded at start. Its fill goes to out file 1
                // but keeps order number 5.
                File.WriteAllText(sst.Folder + "stopprofit.txt", sst.Today("yyyy-MM-dd") + "\n"
                    + "[{\"OrderNo\":\"5\",\"Quantity\":100,\"Price\":10.10,\"State\":\"\",\"Type\":\"stopmarket\",\"Stock\":\"sh600000\"}]");
                sst.Config(sst.StartFeed(Quote("sh600000", "10.05")));
                sst.Start();
                Assert.Matches("^5,100,10.10" + Filled, Sst.Read(sst.Out(1)));
            }
        }

        [Fact]
        public void PrintLogAppendsEveryEntryToTheDailyLogFile()
        {
            using (Sst sst = new Sst())
            {
                sst.Config(Sst.ClosedUrl, printLog: true);
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Order(2, "2,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.Read(sst.Out(2));
                // The log may be written after the output file, so the test waits before reading
                // it.
                Thread.Sleep(500);
                String log = File.ReadAllText(sst.Folder + "log/" + sst.Today() + ".txt");
                Assert.Matches(@"(?s)Start.*Solved 1:1,600000\.sh.*Solved 2:2,600000\.sh", log);
            }
            using (Sst sst = new Sst())
            {
                // With PrintLog off, no log folder is made.
                sst.Config(Sst.ClosedUrl);
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.Read(sst.Out(1));
                Thread.Sleep(500);
                Assert.False(Directory.Exists(sst.Folder + "log"));
            }
        }
    }
}
