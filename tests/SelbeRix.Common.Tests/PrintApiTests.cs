/*
 * Sends bytes through the whole print sequence to "lp", with the output redirected to a temp file.
 * It checks that every call returns nonzero, that the byte count matches, and that the file holds
 * exactly the bytes sent.
 */
using System;
using System.IO;
using System.Text;
using SelbeRix.Common;
using Xunit;

namespace SelbeRix.Common.Tests
{
    public class PrintApiTests
    {
        [Fact]
        public void RawBytesReachThePrinter()
        {
            string outputFile = Path.Combine(Path.GetTempPath(), "SelbeRix-print.prn");
            File.Delete(outputFile);
            // Non-ASCII text and a form feed show that RAW data reaches the file unchanged.
            byte[] data = Encoding.UTF8.GetBytes("档案 SelbeRix\r\n\f");
            IntPtr printer = IntPtr.Zero;
            // pOutputFile sends the job to this file, not to a device.
            DOCINFO docInfo = new DOCINFO { pDocName = "test", pOutputFile = outputFile, pDataType = "RAW" };
            int written = 0;

            Assert.NotEqual(0, PrintAPI.OpenPrinter("lp", ref printer, 0));
            Assert.NotEqual(0, PrintAPI.StartDocPrinter(printer, 1, ref docInfo));
            Assert.NotEqual(0, PrintAPI.StartPagePrinter(printer));
            Assert.NotEqual(0, PrintAPI.WritePrinter(printer, data, data.Length, ref written));
            Assert.NotEqual(0, PrintAPI.EndPagePrinter(printer));
            Assert.NotEqual(0, PrintAPI.EndDocPrinter(printer));
            Assert.NotEqual(0, PrintAPI.ClosePrinter(printer));

            Assert.Equal(data.Length, written);
            // A byte-for-byte match shows nothing was added or re-encoded.
            Assert.Equal(data, File.ReadAllBytes(outputFile));
        }
    }
}
