/*
 * Tests the DLA record and account operations against a database rebuilt for each test. Each test
 * first calls NewDatabase, which deletes SelbeRix.db and replays schema.sql, so no test sees
 * another's rows. Because all tests share that one file, the assembly attribute in SettingsTests
 * turns off parallel runs.
 */
using System;
using System.Data;
using System.IO;
using SelbeRix.Common;
using Xunit;

namespace SelbeRix.Common.Tests
{
    /// <summary>
    /// TestDomain's static constructor adds the missing separator to the base directory before any
    /// file name is joined to it.
    /// </summary>
    public class DlaTests : TestDomain
    {
        // a new SelbeRix.db from schema.sql, opened through the connection string of sys.xml
        static DataAccess NewDatabase()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // File.Delete does nothing when the file is absent, so the first run also works.
            File.Delete(dir + "SelbeRix.db");
            // The connection string comes from sys.xml; SettingsTests shows its value, a Data
            // Source under |DataDirectory|.
            DataAccess dataAccess = new DataAccess(new Settings().GetNodeValue("ConnectionString"));
            dataAccess.ExecutiveSql(File.ReadAllText(dir + "schema.sql"));
            return dataAccess;
        }

        static DataRow Single(DataSet result)
        {
            // Fails unless the first table holds exactly one row. The cast is needed because Rows
            // is not generic.
            return (DataRow)Assert.Single(result.Tables[0].Rows);
        }

        [Fact]
        public void ArchivesAreAddedFoundUpdatedAndDeleted()
        {
            NewDatabase();
            DLA dla = new DLA();
            Assert.Equal(1, dla.Archives("IT", "contract", "2026-03-05", "Li Ming", "server room", "Alpha", "a.doc", 1));
            // The second record differs in type and month, so the March contract query below must
            // pass it over.
            Assert.Equal(1, dla.Archives("IT", "invoice", "2026-04-05", "Li Ming", "server room", "Alpha", "b.doc", 1));

            // The last three arguments take % wildcards. Only a.doc is a March contract, so
            // exactly one row comes back.
            DataRow row = Single(dla.QueryArchives("IT", "contract", "2026-03-01", "2026-03-31", "Li%", "%server%", "Al%"));
            Assert.Equal("a.doc", row["fileName"]);
            // The invoice exists but is dated in April, so a March range with match-all wildcards
            // finds nothing.
            Assert.Empty(dla.QueryArchives("IT", "invoice", "2026-03-01", "2026-03-31", "%", "%", "%").Tables[0].Rows);

            int recId = Convert.ToInt32(row["recId"]);
            // Updating by recId returns 1 affected row.
            Assert.Equal(1, dla.UpdateArchives("IT", "contract", "2026-03-06", "Wang Fang", "lease", "Alpha", "c.doc", recId));
            // A one-day range, 2026-03-06 to 2026-03-06, still matches, so both date bounds are
            // inclusive. "lease" with no wildcard matches exactly.
            Assert.Equal("c.doc", Single(dla.QueryArchives("IT", "contract", "2026-03-06", "2026-03-06", "Wang%", "lease", "%"))["fileName"]);

            Assert.Equal(1, dla.DeleteArchives(recId));
            // The whole-year contract query is empty; the April record is an invoice and stays
            // out.
            Assert.Empty(dla.QueryArchives("IT", "contract", "2026-01-01", "2026-12-31", "%", "%", "%").Tables[0].Rows);
        }

        [Fact]
        public void PhotosAreAddedFoundUpdatedAndDeleted()
        {
            NewDatabase();
            DLA dla = new DLA();
            Assert.Equal(1, dla.Photos("HR", "2026-05-01", "Zhao Lei", "party", "Beta", "p.jpg", 2));
            int recId = Convert.ToInt32(Single(dla.QueryPhotos("HR", "2026-05-01", "2026-05-31", "Zhao%", "party", "%"))["recId"]);
            Assert.Equal(1, dla.UpdatePhotos("HR", "2026-05-02", "Zhao Lei", "party", "Beta", "q.jpg", recId));
            Assert.Equal("q.jpg", Single(dla.QueryPhotos("HR", "2026-05-02", "2026-05-02", "%", "%", "%"))["fileName"]);
            Assert.Equal(1, dla.DeletePhotos(recId));
            Assert.Empty(dla.QueryPhotos("HR", "2026-01-01", "2026-12-31", "%", "%", "%").Tables[0].Rows);
        }

        [Fact]
        public void WordArchivesAreAddedFoundUpdatedAndDeleted()
        {
            NewDatabase();
            DLA dla = new DLA();
            Assert.Equal(1, dla.WordArchives("Sales", "letter", "2026-06-01", "Sun Li", "offer", "Gamma", "w.doc", 3));
            int recId = Convert.ToInt32(Single(dla.QueryWordArchives("Sales", "letter", "2026-06-01", "2026-06-30", "%", "offer", "Gam%"))["recId"]);
            Assert.Equal(1, dla.UpdateWordArchives("Sales", "memo", "2026-06-01", "Sun Li", "offer", "Gamma", "x.doc", recId));
            Assert.Equal("x.doc", Single(dla.QueryWordArchives("Sales", "memo", "2026-06-01", "2026-06-01", "%", "%", "%"))["fileName"]);
            Assert.Equal(1, dla.DeleteWordArchives(recId));
            Assert.Empty(dla.QueryWordArchives("Sales", "memo", "2026-01-01", "2026-12-31", "%", "%", "%").Tables[0].Rows);
        }

        [Fact]
        public void AccountsLogInAndTheAdministratorStays()
        {
            DataAccess dataAccess = NewDatabase();
            DLA dla = new DLA();
            dla.AddAccout("admin", "root");
            // Ulevel 9 is set by raw SQL. The later checks show that such an account is left out
            // of GetAll and cannot be deleted.
            dataAccess.ExecutiveSql("update User set Ulevel = 9 where Uname = 'admin'");

            Assert.Equal(1, dla.AddAccout("bob", "pw"));
            // The stored password is not the plain text given to AddAccout.
            Assert.NotEqual("pw", Single(dataAccess.QuerySql("select Upwd from User where Uname = 'bob'"))["Upwd"]);
            Assert.True(SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("bob", "pw")));
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("bob", "wrong")));

            Assert.Equal(1, dla.UpdateAccount("bob", "new"));
            // After UpdateAccount the old password is refused.
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("bob", "pw")));
            Assert.True(SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("bob", "new")));

            DataRow bob = Single(dla.GetAll());
            Assert.Equal("bob", bob["Uname"]);
            int adminId = Convert.ToInt32(Single(dla.Login("admin", "root"))["Uno"]);
            // Deleting the level-9 account affects 0 rows.
            Assert.Equal(0, dla.DeleteAccount(adminId));
            Assert.Equal(1, dla.DeleteAccount(Convert.ToInt32(bob["Uno"])));
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(dla.GetAll()));
            // Admin can still log in after bob is gone.
            Assert.True(SelbeRixHelper.CheckNotNullOrEmpty(dla.Login("admin", "root")));
        }

        [Fact]
        public void DataAccessQuotesValuesAndReportsBadStatements()
        {
            DataAccess dataAccess = NewDatabase();
            Assert.True(dataAccess.ConnectTest());

            // Both values contain an apostrophe, so the statement only parses if the helpers quote
            // them.
            dataAccess.ExecutiveSql("insert into User(Uname,Upwd) values(" + dataAccess.QuoteSqlValue("O'Brien") + dataAccess.ToSqlLiteral("it's") + ")");
            DataSet found = dataAccess.QuerySql("select * from User where Uname = " + dataAccess.ToSqlLiteral("O'Brien"));
            // The read-back value shows the apostrophe survives the round trip.
            Assert.Equal("it's", Single(found)["Upwd"]);

            Exception error = Assert.Throws<Exception>(() => dataAccess.ExecutiveSql("insert into Nowhere values(1)"));
            // The error message starts with the failing SQL followed by a full-width colon.
            // Assert.Throws requires the exact type Exception.
            Assert.StartsWith("insert into Nowhere values(1)：", error.Message);
            error = Assert.Throws<Exception>(() => dataAccess.QuerySql("select * from Nowhere"));
            Assert.StartsWith("select * from Nowhere：", error.Message);
        }
    }
}
