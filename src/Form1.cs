/*
 * Runs a simulated order desk on two timers. On each tick, timer1 reads numbered text files from
 * today's dated input folder. Each order line becomes an immediate fill, a rejection, a queued
 * stop or profit order, or a cancel, and each result is written as a numbered file in today's
 * dated output folder using the output template. On each tick, timer2 fetches quotes for the
 * queued orders and fills those whose price condition holds. The counters, the day marker, the
 * dated paths and the queue are static state shared by both timers; the queue is mirrored to
 * stopprofit.txt after every change. Start must run first, since it builds the dated paths and
 * enables both timers.
 */
namespace FileApiFile.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;
    using System.Net;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Web.Script.Serialization;
    using System.Text;

    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Number of the next input file to examine. It persists between ticks, so each pass
        /// resumes at the first file not yet handled.
        /// </summary>
        private static Int32 Counter = 1;
        /// <summary>
        /// Number tried first for the next output file. CreateOrderFile moves it past any files
        /// that already exist.
        /// </summary>
        private static Int32 CounterOut = 1;// 当前输出文件下标
        /// <summary>
        /// Day of the month when the counters were last reset. -1 means no tick has run yet, which
        /// makes the first tick load the saved queue instead of clearing it.
        /// </summary>
        private static Int32 Day = -1;// 当前天数，用于每日重置Counter
        /// <summary>
        /// Today's input and output folders: the chosen base path plus a yyyyMMdd folder name and a
        /// trailing separator, so a file number and ".txt" can be appended directly.
        /// </summary>
        private static String inPut = "";
        private static String outPut = "";
        // 构造方法
        public Form1()
        {
            // Controls must exist before LoadConfig fills them. If default.xml is present,
            // LoadConfig also starts processing at once, without a click.
            InitializeComponent();
            LoadConfig();
        }
        /// <summary>
        /// 启动
        /// </summary>
        private void btnStart_Click(object sender, System.EventArgs e)
        {
            Start();
        }
        /// <summary>
        /// 暂停
        /// </summary>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        private void btnLoadConfig_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dialogFile = new OpenFileDialog();
            dialogFile.Multiselect = true;
            dialogFile.Title = "Choose a configuration file";
            dialogFile.Filter = "xmlFile(*.xml)|*.xml";
            String configPath = "";
            if (dialogFile.ShowDialog() == DialogResult.OK)
            {
                configPath = dialogFile.FileName;
            }
            if (String.IsNullOrEmpty(configPath)) return;
            // XmlDeserialize throws on a malformed file. The throw happens before any control is
            // touched, so a bad file leaves the form unchanged.
            LoadConfigForm(XmlDeserialize<ConfigXml>(configPath));
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        private void btnSaveConfig_Click(object sender, System.EventArgs e)
        {
            // An empty quote URL is filled with the built-in default before saving, so a reloaded
            // config always carries a URL.
            if (String.IsNullOrEmpty(txtMarketUrl.Text)) txtMarketUrl.Text = "http://hq.sinajs.cn/list=";
            ConfigXml configXml = new ConfigXml();
            configXml.InputFilePath = txtInPut.Text;
            configXml.OutputFilePath = txtOutPut.Text;
            configXml.Url = txtMarketUrl.Text;
            configXml.InputFormat = txtInFormat.Text;
            configXml.OutputFormat = txtOutFormat.Text;
            configXml.Frequency = txtFrequency.Text;
            configXml.FrequencyStopProfit = txtFrequencySP.Text;
            // Stored as "True" or "False", the form that Convert.ToBoolean in LoadConfigForm reads
            // back.
            configXml.PrintLog = cbPrintLog.Checked.ToString();
            // Always writes default.xml in the working directory. The constructor loads that file
            // on the next launch and starts automatically.
            SerializeToXML(configXml, "default.xml");
        }
        private void LoadConfig()
        {
            if (File.Exists("default.xml"))
            {
                // A config that deserializes to null leaves the fields empty. Start then shows its
                // warning and returns without enabling the timers.
                LoadConfigForm(XmlDeserialize<ConfigXml>("default.xml"));
                Start();
            }
        }
        /// <summary>
        /// Copies every config field into its control. A PrintLog value that is not "True" or
        /// "False" (ignoring case) makes Convert.ToBoolean throw after the text fields are already
        /// set.
        /// </summary>
        private void LoadConfigForm(ConfigXml cx)
        {
            if (cx != null)
            {
                txtInPut.Text = cx.InputFilePath;
                txtOutPut.Text = cx.OutputFilePath;
                txtMarketUrl.Text = cx.Url;
                txtInFormat.Text = cx.InputFormat;
                txtOutFormat.Text = cx.OutputFormat;
                txtFrequency.Text = cx.Frequency;
                txtFrequencySP.Text = cx.FrequencyStopProfit;
                cbPrintLog.Checked = Convert.ToBoolean(cx.PrintLog);
            }
        }

        /// <summary>
        /// 序列化实体为XML保存，注意用XmExclude设置不需要序列化的属性
        /// </summary>
        private void SerializeToXML(object obj, String toWritePath)
        {
            // FileMode.Create truncates an existing file, so each save replaces the whole previous
            // config.
            Stream sr = new FileStream(toWritePath, FileMode.Create, FileAccess.Write);
            BufferedStream _sw = new BufferedStream(sr, 512);
            XmlTextWriter xtw = new XmlTextWriter(_sw, Encoding.GetEncoding("utf-8"));
            xtw.Formatting = Formatting.Indented;
            try
            {
                Type t = obj.GetType();     //获得类型
                XmlSerializer xs = new XmlSerializer(t);       //创建XmlSerializer对象
                xs.Serialize(xtw, obj);  //序列化对象
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sr.Close();
                xtw.Close();
            }
            // The confirmation only appears once serialization has completed without throwing.
            MessageBox.Show("OK！", "warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// 从文件反序列化
        /// </summary>
        private T XmlDeserialize<T>(String path)
        {
            // The file is read as UTF-8 text and turned back into UTF-8 bytes, so the XmlReader
            // always sees UTF-8 input.
            String xmlStr = File.ReadAllText(path, Encoding.GetEncoding("utf-8"));
            Encoding _encode = Encoding.GetEncoding("utf-8");
            XmlSerializer xmldes = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so a document declaring a DTD fails to load
            // instead of being expanded.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (MemoryStream msr = new MemoryStream(_encode.GetBytes(xmlStr)))
            using (StreamReader sr = new StreamReader(msr, _encode))
            using (XmlReader xr = XmlReader.Create(sr, settings))
            {
                return (T)(xmldes.Deserialize(xr));
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        private void Start()
        {
            // All four paths and templates are required. Without them there is nowhere to read
            // orders, nowhere to write results, and nothing to fill in.
            if (String.IsNullOrEmpty(txtInPut.Text) || String.IsNullOrEmpty(txtOutPut.Text) || String.IsNullOrEmpty(txtInFormat.Text) || String.IsNullOrEmpty(txtOutFormat.Text))
            {
                MessageBox.Show("Choose a configuration file！", "warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (String.IsNullOrEmpty(txtMarketUrl.Text)) txtMarketUrl.Text = "http://hq.sinajs.cn/list=";
            // The folders are dated by today's date. timer1 rebuilds these paths when the day
            // changes, so a run that crosses midnight moves to the new folders.
            inPut = txtInPut.Text + DateTime.Now.ToString("yyyyMMdd") + "\\";
            outPut = txtOutPut.Text + DateTime.Now.ToString("yyyyMMdd") + "\\";
            btnStart.Enabled = false;
            btnStop.Enabled = true;
            // Empty intervals default to 200 ms for order polling and 10000 ms for quote polling.
            // Non-numeric text makes Convert.ToInt32 throw before the timers are enabled.
            if (String.IsNullOrEmpty(txtFrequency.Text)) txtFrequency.Text = "200";
            timer1.Interval = Convert.ToInt32(txtFrequency.Text);
            timer1.Enabled = true;
            if (String.IsNullOrEmpty(txtFrequencySP.Text)) txtFrequencySP.Text = "10000";
            timer2.Interval = Convert.ToInt32(txtFrequencySP.Text);
            timer2.Enabled = true;
            // Editing controls stay locked while the timers run, so the paths, templates and
            // intervals cannot change mid-pass. Stop unlocks them.
            txtInPut.Enabled = false;
            txtOutPut.Enabled = false;
            txtMarketUrl.Enabled = false;
            txtInFormat.Enabled = false;
            txtOutFormat.Enabled = false;
            txtFrequency.Enabled = false;
            txtFrequencySP.Enabled = false;
            btnFileInPut.Enabled = false;
            btnFileOutPut.Enabled = false;
            btnLoadConfig.Enabled = false;
            btnSaveConfig.Enabled = false;
            PrintLog("Start", true);
        }
        /// <summary>
        /// 暂停
        /// </summary>
        private void Stop()
        {
            // Only the timers stop. The counters, day marker and queue are kept, so a later Start
            // resumes numbering where it left off.
            timer1.Enabled = false;
            timer2.Enabled = false;
            btnStart.Enabled = true;
            btnStop.Enabled = false;
            txtInPut.Enabled = true;
            txtOutPut.Enabled = true;
            txtMarketUrl.Enabled = true;
            txtInFormat.Enabled = true;
            txtOutFormat.Enabled = true;
            txtFrequency.Enabled = true;
            txtFrequencySP.Enabled = true;
            btnFileInPut.Enabled = true;
            btnFileOutPut.Enabled = true;
            btnLoadConfig.Enabled = true;
            btnSaveConfig.Enabled = true;
            PrintLog("Stop", true);
        }
        /// <summary>
        /// 定时处理
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is off during the pass and re-enabled at the end, even on error. The
                // next pass therefore starts a full interval after this one finishes.
                timer1.Enabled = false;
                // 新的一天 重置默认参数
                if (Day != DateTime.Now.Day)
                {
                    // A fresh queue is made on the first tick and on each day change. On the first
                    // tick it is replaced by today's saved queue if one exists; on a day change
                    // the now-empty list overwrites the file, which drops yesterday's pending
                    // orders.
                    ListStopProfit = new List<StopProfit>();// 保存止盈止损
                    if (Day == -1)
                        LoadStopProfit();
                    else
                    {
                        txtMain.Clear();
                        StopProfitFile(ToJson(ListStopProfit));
                    }
                    // Numbering restarts at 1 for the new dated folders. Day compares only the day
                    // of the month.
                    Counter = 1;
                    CounterOut = 1;
                    Day = DateTime.Now.Day;
                    inPut = txtInPut.Text + DateTime.Now.ToString("yyyyMMdd") + "\\";
                    outPut = txtOutPut.Text + DateTime.Now.ToString("yyyyMMdd") + "\\";
                }
                String file = "";
                String text = "";
                // Handles consecutive numbered files until one is missing. For example, if 1.txt
                // and 2.txt start with "cleaner" and 3.txt holds a new order, the pass skips 1 and
                // 2, handles 3, finds no 4.txt, and stops with Counter at 4.
                while (true)
                {
                    file = inPut + Counter + ".txt";
                    if (File.Exists(file))
                    {
                        using (StreamReader sr = new StreamReader(file))
                        {
                            // Only the first line is read, so a file carries one order.
                            text = sr.ReadLine();
                            sr.Close();
                        }
                        // "cleaner" is the first line this method writes into a handled file.
                        // Finding it means the file was done in an earlier pass, for instance
                        // after a day reset sets Counter back to 1.
                        if (text == "cleaner")
                        {
                            Counter++;
                            continue;
                        }
                        // Expected line: batch,code.market,quantity,direction,type,price,duration.
                        // For "600000.sh" the code becomes "sh600000", the prefix form the feed
                        // and the prefix checks use. A line starting with "c" is a cancel, and its
                        // second field is the order number to take off the queue. A line that cannot
                        // be read so gets one rejected result (a cancel gets none) and is marked
                        // handled below like any other, so it cannot hold back the files after it.
                        String[] paramters = text.Split(',');
                        // HandleOrder turns its own errors into a rejected result. This catch
                        // mostly covers failures while building its arguments, such as a missing
                        // field or a non-numeric quantity or price.
                        try
                        {
                            if (paramters[0] == "c")
                                CanceledOrder(paramters[1]);
                            else
                                HandleOrder(paramters[0], paramters[1].Split('.')[1] + paramters[1].Split('.')[0], Convert.ToInt32(paramters[2]), paramters[3], paramters[4],Convert.ToDecimal(paramters[5]), paramters[6]);
                        }
                        catch (Exception ex)
                        {
                            PrintLog("Order error:" + ex, true);
                            if (paramters[0] != "c") CreateOrderFile(paramters[0], 0, 0, "rejected", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                        // The handled file is rewritten with the marker line first and the
                        // original order after it. The input remains readable, but it is never
                        // handled twice.
                        using (StreamWriter sw = new StreamWriter(file))
                        {
                            sw.WriteLine("cleaner");
                            sw.Write(text);
                            sw.Close();
                        }
                        PrintLog("Solved " + Counter + ":" + text, true);
                        Counter++;

                    }
                    else
                    {
                        break;
                    }
                }
                timer1.Enabled = true;
            }
            catch (Exception ex)
            {
                timer1.Enabled = true;
                PrintLog("T1 error:" + ex, true);
            }
        }
        /// <summary>
        /// 处理报单
        ///  批次,证券代码.市场,数量,买卖方向,委托类型,价格,结转条件
        /// </summary>
        private void HandleOrder(String orderNo, String stockCode, Int32 amount, String action, String type, decimal limitPrice, String duration)
        {
            try
            {
                // Only codes starting with these six prefixes can be filled or queued. For
                // example, "sh600000" matches the first prefix, while "sh688001" matches none and
                // is rejected.
                Boolean sh1 = stockCode.IndexOf("sh600") == 0;
                Boolean sh2 = stockCode.IndexOf("sh601") == 0;
                Boolean sh3 = stockCode.IndexOf("sh603") == 0;
                Boolean sz1 = stockCode.IndexOf("sz000") == 0;
                Boolean sz2 = stockCode.IndexOf("sz002") == 0;
                Boolean sz3 = stockCode.IndexOf("sz300") == 0;
                // Every check must pass to reach a fill or the queue. Any path that returns
                // nothing early, including a buy or market sell where the checked field is not
                // positive and a sell of any other type, falls through to the rejection at the
                // end.
                if (IsTradingTime(stockCode))
                {
                    if (sh1 || sh2 || sh3 || sz1 || sz2 || sz3)
                    {
                        String stockPrice = GetStockPrice(stockCode);
                        if (!String.IsNullOrEmpty(stockPrice))
                        {
                            String[] prices = stockPrice.Split(',');
                            // More than 21 comma-separated fields are required, so that indexes 3,
                            // 10 and 20 all exist.
                            if (prices.Length > 21)
                            {
                                if (action == "buy")
                                {
                                    Int32 bsnum = Convert.ToInt32(prices[20]);
                                    if (bsnum > 0)
                                    {
                                        // A buy fills the whole quantity at the value in field 3,
                                        // but only when field 20 parses as a positive integer.
                                        CreateOrderFile(orderNo, amount, Convert.ToDecimal(prices[3]), "filled", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                        return;
                                    }
                                }
                                else
                                if (action == "sell")
                                {
                                    if (type == "market")
                                    {
                                        // A market sell uses the same price field, but it is gated
                                        // by field 10 instead of field 20.
                                        Int32 bsnum = Convert.ToInt32(prices[10]);
                                        if (bsnum > 0)
                                        {
                                            CreateOrderFile(orderNo, amount, Convert.ToDecimal(prices[3]), "filled", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                            return;
                                        }
                                    }
                                    else if (type == "stopmarket" || type == "profitmarket")
                                    {
                                        // Stop and profit sells are not filled now. They are
                                        // queued with their trigger price and saved, and timer2
                                        // fills them later. No result file is written yet, so the
                                        // order gets no rejection.
                                        StopProfit ss = new StopProfit();
                                        ss.OrderNo = orderNo;
                                        ss.Quantity = amount;
                                        ss.Price = limitPrice;
                                        ss.State = "";
                                        ss.Time = DateTime.Now;
                                        ss.Type = type;
                                        ss.Stock = stockCode;
                                        ListStopProfit.Add(ss);
                                        StopProfitFile(ToJson(ListStopProfit));
                                        return;// 如果可成交 则事实成交 否则进入队列 
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then fall through, so a failed order still produces
                // exactly one rejected result.
                PrintLog("HandleOrder Error:" + ex, true);
            }
            // Result written for every order that did not fill or queue.
            CreateOrderFile(orderNo, 0, 0, "rejected", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 在交易时间内的交易 立即执行
        /// 交易时间：09:30:00—11:30:00，13:00:00—15:00:00
        /// 临近时间：14:57:00—15:00:00
        /// </summary>
        private Boolean IsTradingTime(String stockCode)
        {
            // The bounds are exclusive: exactly 09:30:00 is outside. For "sz" codes the afternoon
            // session ends at 14:57, so at 14:58 an "sz" order is rejected while an "sh" order is
            // still accepted.
            String start1 = "09:30";
            String end1 = "11:30";
            String start2 = "13:00";
            String end2 = "15:00";
            if (stockCode.IndexOf("sz") == 0) end2 = "14:57";
            // The strings are parsed as times of today. Only TimeOfDay is kept, so the bounds are
            // compared against the current clock time.
            TimeSpan startts1 = DateTime.Parse(start1).TimeOfDay;
            TimeSpan endts1 = DateTime.Parse(end1).TimeOfDay;
            TimeSpan startts2 = DateTime.Parse(start2).TimeOfDay;
            TimeSpan endts2 = DateTime.Parse(end2).TimeOfDay;
            TimeSpan nowDatespan = DateTime.Now.TimeOfDay;
            if (nowDatespan > startts1 && nowDatespan < endts1) return true;
            else if (nowDatespan > startts2 && nowDatespan < endts2) return true;
            else return false;
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        private void CanceledOrder(String orderNo)
        {
            // If no queued order has this number, Find returns null and Remove changes nothing.
            // The file is still rewritten with the unchanged queue.
            StopProfit _find = ListStopProfit.Find(x => x.OrderNo == orderNo);
            ListStopProfit.Remove(_find);
            StopProfitFile(ToJson(ListStopProfit));
        }
        /// <summary>
        /// 持久化交易记录
        /// </summary>
        private void StopProfitFile(String json)
        {
            // The file is overwritten with today's date on the first line and the queue as JSON on
            // the second. This is the layout LoadStopProfit expects.
            using (StreamWriter sw = new StreamWriter("stopprofit.txt"))
            {
                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd"));
                sw.Write(json);
                sw.Close();
            }
        }
        /// <summary>
        /// 加载记录
        /// </summary>
        private void LoadStopProfit()
        {
            // A saved queue is only used if its first line matches today's date. An older file is
            // ignored, so the queue starts empty.
            if (File.Exists("stopprofit.txt"))
            {
                String text = "";
                using (StreamReader sr = new StreamReader("stopprofit.txt"))
                {
                    text = sr.ReadLine();
                    if (text == DateTime.Now.ToString("yyyy-MM-dd"))
                        text = sr.ReadLine();
                    else
                        text = "";
                    sr.Close();
                }
                if (text != "")
                {
                    // A JSON line that deserializes to null leaves ListStopProfit null. timer2
                    // checks for null before scanning the queue.
                    ListStopProfit =
                        DeserializeJson<List<StopProfit>>(text);
                }
            }
        }
        /// <summary>
        /// 生成订单
        /// </summary>
        private void CreateOrderFile(String OrderNo, Int32 Quantity, decimal Price, String State, String Time)
        {
            // Placeholders in the output template are replaced one by one. $Price uses the
            // decimal's default string form for the current culture, and an order number that
            // itself contains a later placeholder would be expanded too.
            String output = txtOutFormat.Text;
            output = output.Replace("$OrderNo", OrderNo);
            output = output.Replace("$Quantity", Quantity.ToString());
            output = output.Replace("$Price", Price.ToString());
            output = output.Replace("$State", State);
            output = output.Replace("$Time", Time);
            if (!Directory.Exists(outPut)) Directory.CreateDirectory(outPut);
            // Output numbers never overwrite an existing file. For example, with CounterOut at 1
            // and 1.txt and 2.txt already present, the loop checks 2 and then 3, writes 3.txt, and
            // leaves CounterOut at 4.
            if (File.Exists(outPut + CounterOut + ".txt"))
            {
                CounterOut++;
                while (true)
                {
                    PrintLog("check:" + outPut + CounterOut + ".txt", true);
                    if (!File.Exists(outPut + CounterOut + ".txt"))
                        break;
                    else CounterOut++;
                }
            }
            // The output folder for today was created above, so the write only fails for reasons
            // such as an invalid path or missing rights.
            using (StreamWriter sw = new StreamWriter(outPut + CounterOut + ".txt"))
            {
                sw.Write(output);
                sw.Close();
            }
            PrintLog(output, true);
            CounterOut++;
        }
        /// <summary>
        /// 打印日志
        /// </summary>
        private void PrintLog(String text, Boolean printFile = false)
        {
            // Every entry goes to the on-screen log. The file copy is only attempted when
            // printFile is true, and LogFile itself also needs the checkbox ticked.
            String time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            String entry = "\r\n" + time + "\r\n" + text + "\r\n";
            txtMain.AppendText(entry);
            try
            {
                if (printFile)
                    LogFile(entry);
            }
            catch (Exception e)
            {
                // A failed file write is reported on screen only. Because printFile is false here,
                // the report cannot try the file again and recurse.
                PrintLog(e.ToString());
            }
        }
        public void LogFile(String content)
        {
            // There is one log file per day under a "log" folder in the working directory. Each
            // entry is appended as UTF-8 bytes.
            if (!cbPrintLog.Checked) return;
            string _FilePath = Path.Combine("log", DateTime.Now.ToString("yyyyMMdd") + ".txt");
            if (!Directory.Exists("log"))
            {
                Directory.CreateDirectory("log");
            }

            FileStream fs;
            if (!File.Exists(_FilePath))
            {
                fs = File.Create(_FilePath);
            }
            else
            {
                fs = new FileStream(_FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            }
            Encoding encoding = Encoding.UTF8;
            byte[] bytes = encoding.GetBytes(content);
            //设置当前流的位置为流的末尾 ,实现了追加
            fs.Position = fs.Length;
            //将指定字节数组中的一个字节序列写入当前流
            fs.Write(bytes, 0, bytes.Length);
            //清空当前流的缓存
            fs.Flush();
            fs.Close();
        }
        /// <summary>
        /// 检索行情
        /// </summary>
        private String GetStockPrice(String stock)
        {
            try
            {
                // The stock code is appended directly to the configured quote URL.
                String url = txtMarketUrl.Text + stock;
                String result = HttpWebRequestGet(url, "GB2312");
                // An empty reply and an exception both return an empty string, which HandleOrder
                // treats as a reason to reject.
                if (String.IsNullOrEmpty(result)) PrintLog(stock + " API null", true);
                else return result;
            }
            catch (Exception ex)
            {
                PrintLog(stock + " API Error:" + ex, true);
                return "";
            }
            return "";
        }
        /// <summary>
        /// 批量检索行情
        /// </summary>
        private List<String> GetStockPrices(String stocks)
        {
            try
            {
                // Quotes for several comma-joined codes are fetched in one request, and the reply
                // is split on ';' with one piece per entry. An empty reply returns an empty list;
                // an exception returns null.
                List<String> listResult = new List<string>();
                String url = txtMarketUrl.Text + stocks;
                String result = HttpWebRequestGet(url, "GB2312");
                if (String.IsNullOrEmpty(result)) PrintLog("API null", true);
                else
                {
                    foreach (String _result in result.Split(';'))
                    {
                        listResult.Add(_result);
                    }
                }
                return listResult;
            }
            catch (Exception ex)
            {
                PrintLog("API Error:" + ex, true);
                return null;
            }
        }

        /// <summary>
        /// Moves the caret to the end after every append, so the log box always shows the newest
        /// entry.
        /// </summary>
        private void txtMain_TextChanged(object sender, EventArgs e)
        {
            this.txtMain.SelectionStart = this.txtMain.Text.Length;
            this.txtMain.SelectionLength = 0;
            this.txtMain.ScrollToCaret();
        }
        /// <summary>
        /// 处理止盈止损
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is switched off for the pass and back on at the end, or in the catch,
                // so slow quote requests cannot start another pass on top of this one.
                timer2.Enabled = false;
                String param = "";
                // 拼接检索参数 
                if (ListStopProfit != null)
                {
                    foreach (StopProfit sp in ListStopProfit)
                    {
                        // Builds the comma-separated code list for one batch request. A code is
                        // skipped if it already appears anywhere in the list, so each stock is
                        // requested once even when several orders share it.
                        if (param == "") param = sp.Stock;
                        else if (param.IndexOf(sp.Stock) < 0) param = param + "," + sp.Stock;
                    }
                }
                if (param != "")
                {
                    List<String> listResult = GetStockPrices(param);
                    List<StopProfit> listDelete = new List<StopProfit>();
                    if (listResult.Count > 0)
                    {
                        foreach (StopProfit sp in ListStopProfit)
                        {
                            foreach (String _result in listResult)
                            {
                                // A reply piece is matched to an order when the order's code
                                // occurs after its first character.
                                if (_result.IndexOf(sp.Stock) > 0)
                                {
                                    String[] prices = _result.Split(',');
                                    if (prices.Length > 5)
                                    {
                                        // Orders are only checked when field 10 of the quote
                                        // parses as a positive integer. Field 3 is the value
                                        // compared against the trigger.
                                        Int32 bsnum = Convert.ToInt32(prices[10]);
                                        if (bsnum > 0)
                                        {
                                            Decimal nowDecimal = Convert.ToDecimal(prices[3]);
                                            if (sp.Type == "stopmarket")
                                            {
                                                // A stop fires when the value falls to or below the
                                                // trigger but stays above zero. The fill is reported
                                                // at the trigger price, not the quoted value: a stop
                                                // at 10.00 with a quote of 9.95 is filled at 10.00.
                                                if (nowDecimal <= sp.Price && nowDecimal > 0)
                                                {
                                                    CreateOrderFile(sp.OrderNo, sp.Quantity, sp.Price, "filled", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                                    listDelete.Add(sp);
                                                }
                                            }
                                            else if (sp.Type == "profitmarket")
                                            {
                                                // A profit order fires when the value reaches or
                                                // exceeds the trigger. It too is reported at the
                                                // trigger price.
                                                if (nowDecimal >= sp.Price)
                                                {
                                                    CreateOrderFile(sp.OrderNo, sp.Quantity, sp.Price, "filled", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                                    listDelete.Add(sp);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // Filled orders are removed after the loops, since a list cannot be changed
                    // while foreach is walking it. The file is rewritten only when something was
                    // filled.
                    if (listDelete.Count > 0)
                    {
                        foreach (StopProfit sp in listDelete)
                        {
                            ListStopProfit.Remove(sp);
                        }
                        StopProfitFile(ToJson(ListStopProfit));
                    }
                }

                timer2.Enabled = true;
            }
            catch (Exception ex)
            {
                timer2.Enabled = true;
                PrintLog("T2 error:" + ex, true);
            }
        }
        /// <summary>
        /// Sends a plain GET and decodes the whole body with the given charset, GB2312 by default.
        /// Non-success statuses surface as exceptions from GetResponse.
        /// </summary>
        public string HttpWebRequestGet(string url, string charset = "GB2312")
        {
            Encoding encoding = Encoding.GetEncoding(charset);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "GET";
            String returnJson = string.Empty;
            using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                StreamReader sr = new StreamReader(responseStream, encoding);
                returnJson = sr.ReadToEnd();
            }
            return returnJson;
        }
        public string ToJson(object obj)
        {
            // A null object becomes an empty string rather than JSON text.
            if (obj == null) return "";
            JavaScriptSerializer ser = new JavaScriptSerializer();
            return ser.Serialize(obj);
        }
        public T DeserializeJson<T>(string str)
        {
            // An empty or null string returns default(T), which is null for the list type used
            // here.
            if (string.IsNullOrEmpty(str)) return default(T);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Deserialize<T>(str);
        }

        private void btnFileInPut_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The separator is added so that the date folder name can be appended directly in
            // Start; a cancelled dialog keeps the path already chosen.
            if (dialog.ShowDialog() == DialogResult.OK)
                txtInPut.Text = dialog.SelectedPath+"\\";
        }

        private void btnFileOutPut_Click(object sender, EventArgs e)
        {
            // As with the input folder, a trailing separator is added so the date folder name can
            // be appended directly, and a cancelled dialog keeps the current path.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
                txtOutPut.Text = dialog.SelectedPath+"\\";
        }
    }
}
