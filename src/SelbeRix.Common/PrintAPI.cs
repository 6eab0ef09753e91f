/*
 * Declares the Windows spooler functions in winspool.drv for sending bytes to a printer by handle.
 * OpenPrinter yields the handle, StartDocPrinter with a level-1 DOCINFO and then StartPagePrinter
 * open a job and a page, and WritePrinter sends data. EndPagePrinter, EndDocPrinter and
 * ClosePrinter are then called in that order to finish the job and release the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace SelbeRix.Common
{
    public class PrintAPI
    {
        //引用打印机API
        [DllImport("winspool.drv", EntryPoint = "OpenPrinter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long OpenPrinter(String pPrinterName, ref IntPtr phPrinter, int pDefault);
        [DllImport("winspool.drv", EntryPoint = "StartDocPrinter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long StartDocPrinter(IntPtr hPrinter, Int32 Level, ref DOCINFO pDocInfo);
        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long StartPagePrinter(IntPtr hPrinter);
        /// <summary>
        /// buf is the number of bytes in data to send; pcWritten receives how many were written.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "WritePrinter", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long WritePrinter(IntPtr hPrinter, byte[] data, Int32 buf, ref Int32 pcWritten);
        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long EndPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long EndDocPrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern long ClosePrinter(IntPtr hPrinter);
    }

    //打印文档信息（DOC_INFO_1）
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DOCINFO
    {
        /// <summary>
        /// Level 1 in StartDocPrinter expects exactly these three strings in this order, marshalled
        /// as Unicode pointers.
        /// </summary>
        public string pDocName;
        /// <summary>
        /// Null sends the job to the printer; a path redirects the output to that file.
        /// </summary>
        public string pOutputFile;
        /// <summary>
        /// Tells the spooler how to treat the data, for example RAW for bytes passed through
        /// unchanged.
        /// </summary>
        public string pDataType;
    }
}
