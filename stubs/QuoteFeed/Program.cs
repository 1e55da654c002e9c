// Stand-in for the outside HTTP quote feed, which can't be reached here. It is not the feed: it
// answers from a quotes file, so that the program can be run and tested on this machine.
namespace FileApiFile.WinForms.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;

    static class Program
    {
        /// <summary>
        /// QuoteFeed &lt;port&gt; &lt;quotes file&gt;: listens on 127.0.0.1 and answers
        /// GET …list=&lt;code&gt;[,&lt;code&gt;…] with one line per code, var hq_str_&lt;code&gt;="&lt;fields&gt;";
        /// in GB2312. The quotes file, one &lt;code&gt;=&lt;fields&gt; line per code, is read again at
        /// every request; a code missing from it gets an empty string.
        /// </summary>
        static void Main(String[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding encoding = Encoding.GetEncoding("GB2312");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Quote feed stand-in: http://127.0.0.1:" + args[0] + "/list=");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Dictionary<String, String> quotes = new Dictionary<String, String>();
                foreach (String line in File.ReadAllLines(args[1]))
                {
                    Int32 equals = line.IndexOf('=');
                    if (equals > 0) quotes[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
                String url = context.Request.RawUrl;
                Int32 list = url.IndexOf("list=");
                String codes = list < 0 ? "" : Uri.UnescapeDataString(url.Substring(list + 5));
                StringBuilder reply = new StringBuilder();
                foreach (String code in codes.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    String fields;
                    quotes.TryGetValue(code, out fields);
                    reply.Append("var hq_str_" + code + "=\"" + fields + "\";\n");
                }
                byte[] body = encoding.GetBytes(reply.ToString());
                context.Response.ContentType = "application/javascript; charset=GB2312";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
