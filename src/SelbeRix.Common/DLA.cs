/*
 * Each public method builds one SQL string for the user, archive, photo or word-archive tables and
 * hands it to a single DataAccess instance, which runs it on the connection opened when the object
 * is constructed. Text values go through ToSqlLiteral or QuoteSqlValue, which quote them and
 * double any embedded single quotes. Integers go through ToSqlNumber. Passwords are stored as a
 * salt followed by a PBKDF2 hash made by HashPassword, and Login recomputes that hash to decide
 * which fetched user rows to keep.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Text;
namespace SelbeRix.Common {
    public class DLA {
        /// <summary>
        /// Construction reads the connection string through Settings and opens the connection at
        /// once, so configuration and connection failures surface as exceptions from this
        /// constructor.
        /// </summary>
        public DLA() {
            m_Settings = new Settings();
            m_DataAccess = new DataAccess(m_Settings.GetNodeValue("ConnectionString"));
        }



        /// <summary>
        /// A wrong name or password does not give null: it gives a DataSet whose first table has no
        /// rows, so callers test the row count.
        /// </summary>
        public DataSet Login(string userName,string pwd)
        {
            DataSet user = m_DataAccess.QuerySql("select * from User where Uname = " + m_DataAccess.ToSqlLiteral(userName));
            // Select() returns a separate array of rows, which lets the loop remove rows from the
            // table without disturbing the enumeration.
            foreach (DataRow row in user.Tables[0].Select())
            {
                string stored = row["Upwd"].ToString();
                // The length test short-circuits first, so Substring only ever sees exactly 68
                // characters: 24 salt characters plus 44 hash characters. Rehashing pwd with that
                // salt and comparing the whole string checks the salt and the hash together.
                if (stored.Length != 68 || stored != HashPassword(pwd, stored.Substring(0, 24)))
                    user.Tables[0].Rows.Remove(row);
            }
            return user;
        }

        // Upwd holds a random salt (24 base64 characters) and the PBKDF2 hash of the password with it
        static string HashPassword(string pwd, string salt)
        {
            // The salt is the base64 text converted to UTF-8 bytes, not the 16 decoded bytes.
            // Changing that, the 100000 SHA-256 iterations or the 32-byte length would make every
            // stored Upwd stop matching.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(pwd, Encoding.UTF8.GetBytes(salt), 100000, HashAlgorithmName.SHA256))
            {
                // 32 bytes encode to 44 base64 characters (10 full groups plus one padded group).
                // Together with the 24-character salt this gives the 68 that Login checks.
                return salt + Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }

        /// <summary>
        /// 16 random bytes encode to 24 base64 characters (5 full groups plus one group ending in
        /// "=="), which matches the salt length Login cuts off.
        /// </summary>
        static string NewSalt()
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt);
        }

        /// <summary>
        /// Every filter is always applied: dept and type must match exactly and date must lie
        /// between sdate and edate inclusive. person, key and project are LIKE patterns used as
        /// given, so any wildcards must be in the arguments. A null argument becomes '' and matches
        /// only empty values.
        /// </summary>
        public DataSet QueryArchives(string dept,string type,string sdate,string edate,
            string person, string key, string project)
        {
            return m_DataAccess.QuerySql("select * from Archives where (dept = " + m_DataAccess.ToSqlLiteral(dept) +
                        ") and (type =" + m_DataAccess.ToSqlLiteral(type) +
                        ") and (date>=" + m_DataAccess.ToSqlLiteral(sdate) +
                        ") and (date<=" + m_DataAccess.ToSqlLiteral(edate) +
                        ") and (person like " + m_DataAccess.ToSqlLiteral(person) + ")" + 
                        "and (key like " + m_DataAccess.ToSqlLiteral(key) + ")" +
                        "and (project like " + m_DataAccess.ToSqlLiteral(project) + ")");


        }
        /// <summary>
        /// The string overload of QuoteSqlValue appends its own comma (dept "A" gives 'A',), so the
        /// seven text values arrive separated. The final ToSqlNumber adds none and closes the list.
        /// The value order must follow the column list.
        /// </summary>
        public int Archives(string dept, string type, string date, string person, string key, string project,string fileName, int userId)
        {
            return m_DataAccess.ExecutiveSql("insert into Archives(dept,type,date,person,key,project,fileName,userId) values(" +
                m_DataAccess.QuoteSqlValue(dept) +
                m_DataAccess.QuoteSqlValue(type) +
                m_DataAccess.QuoteSqlValue(date) +
                m_DataAccess.QuoteSqlValue(person) +
                m_DataAccess.QuoteSqlValue(key) +
                m_DataAccess.QuoteSqlValue(project) +
                m_DataAccess.QuoteSqlValue(fileName) +
                m_DataAccess.ToSqlNumber(userId) + ")");

        }

        /// <summary>
        /// ToSqlLiteral adds no comma, so the separators are written in the literal text. A recId
        /// that matches nothing returns 0.
        /// </summary>
        public int UpdateArchives(string dept, string type, string date, string person, string key, string project,string filename, int recId)
        {
            return m_DataAccess.ExecutiveSql("update Archives set dept =" + m_DataAccess.ToSqlLiteral(dept) +
                        ",type = " + m_DataAccess.ToSqlLiteral(type) +
                        ",date = " + m_DataAccess.ToSqlLiteral(date) +
                        ",person = " + m_DataAccess.ToSqlLiteral(person) +
                        ",key = " + m_DataAccess.ToSqlLiteral(key) +
                        ",project = " + m_DataAccess.ToSqlLiteral(project) + 
                        ",fileName = " + m_DataAccess.ToSqlLiteral(filename) + 
                        " where recId = " + m_DataAccess.ToSqlNumber(recId));

        }
        public int DeleteArchives(int recId)
        {
            return m_DataAccess.ExecutiveSql("delete from Archives where recId = " + m_DataAccess.ToSqlNumber(recId));
        }

        /// <summary>
        /// Same filter shape as QueryArchives, without the type condition.
        /// </summary>
        public DataSet QueryPhotos(string dept,string sdate, string edate,
            string person, string key, string project)
        {
            return m_DataAccess.QuerySql("select * from Photos where (dept = " + m_DataAccess.ToSqlLiteral(dept) +
                        ") and (date>=" + m_DataAccess.ToSqlLiteral(sdate) +
                        ") and (date<=" + m_DataAccess.ToSqlLiteral(edate) +
                        ") and (person like " + m_DataAccess.ToSqlLiteral(person) + ")" + 
                        "and (key like " + m_DataAccess.ToSqlLiteral(key) + ")" +
                        "and (project like " + m_DataAccess.ToSqlLiteral(project) + ")");


        }
        public int Photos(string dept, string date, string person, string key, string project, string fileName, int userId)
        {
            return m_DataAccess.ExecutiveSql("insert into Photos(dept,date,person,key,project,fileName,userId) values(" +
                m_DataAccess.QuoteSqlValue(dept) +
                m_DataAccess.QuoteSqlValue(date) +
                m_DataAccess.QuoteSqlValue(person) +
                m_DataAccess.QuoteSqlValue(key) +
                m_DataAccess.QuoteSqlValue(project) +
                m_DataAccess.QuoteSqlValue(fileName) +
                m_DataAccess.ToSqlNumber(userId) + ")");

        }

        public int UpdatePhotos(string dept, string date, string person, string key, string project,string fileName, int recId)
        {
            return m_DataAccess.ExecutiveSql("update Photos set dept =" + m_DataAccess.ToSqlLiteral(dept) +
                        ",date = " + m_DataAccess.ToSqlLiteral(date) +
                        ",person = " + m_DataAccess.ToSqlLiteral(person) +
                        ",key = " + m_DataAccess.ToSqlLiteral(key) +
                        ",project = " + m_DataAccess.ToSqlLiteral(project) + 
                        ",fileName = " + m_DataAccess.ToSqlLiteral(fileName) + 
                        " where recId = " + m_DataAccess.ToSqlNumber(recId));

        }
        public int DeletePhotos(int recId)
        {
            return m_DataAccess.ExecutiveSql("delete from Photos where recId = " + m_DataAccess.ToSqlNumber(recId));
        }

        public DataSet QueryWordArchives(string dept, string type, string sdate, string edate,
            string person, string key, string project)
        {
            return m_DataAccess.QuerySql("select * from WordArchives where (dept = " + m_DataAccess.ToSqlLiteral(dept) +
                        ") and (type =" + m_DataAccess.ToSqlLiteral(type) +
                        ") and (date>=" + m_DataAccess.ToSqlLiteral(sdate) +
                        ") and (date<=" + m_DataAccess.ToSqlLiteral(edate) +
                        ") and (person like " + m_DataAccess.ToSqlLiteral(person) + ")" +
                        "and (key like " + m_DataAccess.ToSqlLiteral(key) + ")" +
                        "and (project like " + m_DataAccess.ToSqlLiteral(project) + ")");


        }
        public int WordArchives(string dept, string type, string date, string person, string key, string project, string fileName, int userId)
        {
            return m_DataAccess.ExecutiveSql("insert into WordArchives(dept,type,date,person,key,project,fileName,userId) values(" +
                m_DataAccess.QuoteSqlValue(dept) +
                m_DataAccess.QuoteSqlValue(type) +
                m_DataAccess.QuoteSqlValue(date) +
                m_DataAccess.QuoteSqlValue(person) +
                m_DataAccess.QuoteSqlValue(key) +
                m_DataAccess.QuoteSqlValue(project) +
                m_DataAccess.QuoteSqlValue(fileName) +
                m_DataAccess.ToSqlNumber(userId) + ")");

        }

        public int UpdateWordArchives(string dept, string type, string date, string person, string key, string project, string filename, int recId)
        {
            return m_DataAccess.ExecutiveSql("update WordArchives set dept =" + m_DataAccess.ToSqlLiteral(dept) +
                        ",type = " + m_DataAccess.ToSqlLiteral(type) +
                        ",date = " + m_DataAccess.ToSqlLiteral(date) +
                        ",person = " + m_DataAccess.ToSqlLiteral(person) +
                        ",key = " + m_DataAccess.ToSqlLiteral(key) +
                        ",project = " + m_DataAccess.ToSqlLiteral(project) +
                        ",fileName = " + m_DataAccess.ToSqlLiteral(filename) +
                        " where recId = " + m_DataAccess.ToSqlNumber(recId));

        }
        public int DeleteWordArchives(int recId)
        {
            return m_DataAccess.ExecutiveSql("delete from WordArchives where recId = " + m_DataAccess.ToSqlNumber(recId));
        }

        /// <summary>
        /// QuoteSqlValue supplies the comma after the name, and ToSqlLiteral closes the list with
        /// the hash. Each call uses a fresh salt, so equal passwords still store different Upwd
        /// values.
        /// </summary>
        public int AddAccout(string userName, string pwd)
        {
            return m_DataAccess.ExecutiveSql("insert into User(Uname,Upwd) values(" +
                m_DataAccess.QuoteSqlValue(userName) +
                m_DataAccess.ToSqlLiteral(HashPassword(pwd, NewSalt()))  + ")");
        }

        /// <summary>
        /// A new salt is made on every call, so even resetting to the same password changes the
        /// stored string for every row with that Uname.
        /// </summary>
        public int UpdateAccount(string uname,string pwd)
        {
            return m_DataAccess.ExecutiveSql("update User set Upwd = " + m_DataAccess.ToSqlLiteral(HashPassword(pwd, NewSalt())) +
                " where Uname = " + m_DataAccess.ToSqlLiteral(uname));
        }

        /// <summary>
        /// Rows with Ulevel 9 are excluded, so deleting such an account returns 0 and leaves it in
        /// place.
        /// </summary>
        public int DeleteAccount(int uId)
        {
            return m_DataAccess.ExecutiveSql("delete from User where Ulevel !=9 and Uno = " + m_DataAccess.ToSqlNumber(uId));
        }

        /// <summary>
        /// Uses the same Ulevel filter as DeleteAccount.
        /// </summary>
        public DataSet GetAll()
        {
            return m_DataAccess.QuerySql("select * from User where Ulevel !=9");
        }

        DataAccess m_DataAccess;
        Settings m_Settings;
    }
}
