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
        const String Rejected = @",0,0,rejected,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$";

        [Fact]
        public void StartOpensTheWindowAndAutoLoadsDefaultXml()
        {
            using (Sst sst = new Sst())
            {
                sst.Config(Sst.ClosedUrl, "$OrderNo|$Quantity|$Price|$State|$Time");
                sst.Order(1, "7,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.WaitFor(() => Sst.Window("SST"));
                Assert.Matches(@"^7\|0\|0\|rejected\|\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", Sst.Read(sst.Out(1)));
                Assert.Equal("cleaner\n7,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(1)).Replace("\r", ""));
            }
        }

        [Fact]
        public void SaveConfigWritesTheFormToDefaultXml()
        {
            using (Sst sst = new Sst())
            {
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
                sst.Config(Sst.ClosedUrl, "");
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.Click("OK");
                Sst.WaitFor(() => !Sst.Window("warning"));
                Sst.Click("Run");
                Sst.Click("OK");
                Thread.Sleep(1000);
                Assert.Equal("1,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(1)));
                Assert.False(Directory.Exists(sst.Folder + "out"));
            }
            using (Sst sst = new Sst())
            {
                sst.Config(Sst.ClosedUrl);
                sst.Order(1, "1,600000.sh,100,buy,market,0,day");
                sst.Start();
                Sst.Read(sst.Out(1));
                Sst.Click("Suspend");
                Thread.Sleep(1000);
                sst.Order(2, "2,600000.sh,100,buy,market,0,day");
                Thread.Sleep(1500);
                Assert.Equal("2,600000.sh,100,buy,market,0,day", File.ReadAllText(sst.In(2)));
                Sst.Click("Run");
                Assert.Matches("^2" + Rejected, Sst.Read(sst.Out(2)));
            }
        }
    }
}
