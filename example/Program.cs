/*
 * Runs the library end to end. It builds SelbeRix.db from schema.sql when the file is missing,
 * then adds and logs in an account. It adds, finds, updates, re-finds and deletes one archive
 * record, then sends one line to a printer through the PrintAPI call sequence. Any exception along
 * the way, including a failed lookup, ends the run in SelbeRixHelper.ShowErrorBox.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using SelbeRix.Common;

namespace SelbeRix.Example
{
    // The library in use: an account and its login, one archive record, one printed line.
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument the printer is "lp".
            string printerName = args.Length > 0 ? args[0] : "lp";
            try
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // The file name is joined straight onto the base directory, so that directory must
                // end with a separator.
                if (!File.Exists(dir + "SelbeRix.db"))
                {
                    DataAccess dataAccess = new DataAccess(new Settings().GetNodeValue("ConnectionString"));
                    Console.WriteLine("Created SelbeRix.db from schema.sql: " + dataAccess.ExecutiveSql(File.ReadAllText(dir + "schema.sql")));
                }
                DLA dla = new DLA();

                Console.WriteLine("AddAccout clerk: " + dla.AddAccout("clerk", "secret"));
                // CheckNotNullOrEmpty is true only for data holding at least one row, so
                // "accepted" means Login returned a row.
                Console.WriteLine("Login clerk: " + (SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("clerk", "secret")) ? "accepted" : "refused"));

                Console.WriteLine("Archives: " + dla.Archives("Office", "contract", "2026-12-11", "clerk", "lease", "Depot", "lease.doc", 1));
                // The December date range in FindArchive covers the 2026-12-11 record added just
                // above.
                DataRow row = FindArchive(dla);
                int recId = Convert.ToInt32(row["recId"]);
                Console.WriteLine("UpdateArchives: " + dla.UpdateArchives("Office", "contract", "2026-12-11", "clerk", "lease", "Depot", "lease-signed.doc", recId));
                // Queries again only to print the row after the update; the result is not used.
                FindArchive(dla);
                Console.WriteLine("DeleteArchives: " + dla.DeleteArchives(recId));

                // The calls must run in order: open, start document, start page, write, end page,
                // end document, close. Their return codes are not checked here.
                IntPtr printer = IntPtr.Zero;
                DOCINFO docInfo = new DOCINFO { pDocName = "SelbeRix", pDataType = "RAW" };
                // For recId 5 the bytes are those of "Archive 5: lease-signed.doc" plus CRLF.
                byte[] line = Encoding.UTF8.GetBytes("Archive " + recId + ": lease-signed.doc\r\n");
                int written = 0;
                PrintAPI.OpenPrinter(printerName, ref printer, 0);
                PrintAPI.StartDocPrinter(printer, 1, ref docInfo);
                PrintAPI.StartPagePrinter(printer);
                PrintAPI.WritePrinter(printer, line, line.Length, ref written);
                PrintAPI.EndPagePrinter(printer);
                PrintAPI.EndDocPrinter(printer);
                PrintAPI.ClosePrinter(printer);
                // The path is built from the printer name and the current directory.
                Console.WriteLine("Printed " + written + " bytes to " + printerName + ": " + Path.GetFullPath(printerName + ".prn"));
            }
            catch (Exception e)
            {
                SelbeRixHelper.ShowErrorBox(e.Message);
            }
        }

        static DataRow FindArchive(DLA dla)
        {
            // Rows[0] throws when the query finds nothing, and the catch in Main reports that
            // throw.
            DataRow row = dla.QueryArchives("Office", "contract", "2026-12-01", "2026-12-31", "clerk", "lease", "Depot").Tables[0].Rows[0];
            Console.WriteLine("QueryArchives: " + string.Join(", ", row.ItemArray));
            return row;
        }
    }
}
