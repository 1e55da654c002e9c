using System;

namespace FileApiFile.WinForms
{
    /// <summary>
    /// Plain holder for one queued stop or profit order. Price is decimal so order prices keep
    /// exact decimal values without binary rounding.
    /// </summary>
    public class StopProfit
    {
        public string OrderNo { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public string State { get; set; }
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public string Stock { get; set; }
    }
}
