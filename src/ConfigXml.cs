/*
 * Holds settings as plain string properties: input and output file paths and formats, a URL, two
 * frequency values and a log-printing setting.
 */
using System.Xml.Serialization;

namespace FileApiFile.WinForms
{
    public class ConfigXml
    {
        public string InputFilePath { get; set; }

        public string OutputFilePath { get; set; }

        public string Url { get; set; }
        public string InputFormat { get; set; }

        public string OutputFormat { get; set; }
        public string Frequency { get; set; }

        public string FrequencyStopProfit { get; set; }

        public string PrintLog { get; set; }


    }
}
