/*
 * Checks and stores user passwords in a SQLite Users table, hashed with the system crypt(3). Each
 * call opens its own connection through Run, and every hash call is serialized by a lock.
 */
using System;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace sysBLL
{
    public class User
    {
        private string connStr;

        public User(string connectionString)
        {
            connStr = connectionString;
        }

        public int loginuser(string uName, string psd)
        {
            string hash = Run("select Psd from Users where UserName=@n", uName, null) + "";
            // A stored crypt string starts with its own method and salt, so passing it back as the
            // salt rehashes the typed password the same way; only a matching password reproduces
            // it.
            return Crypt(psd, hash) == hash ? 1 : 0;
        }

        public void SetUserPsd(string uName, string psd)
        {
            // The "$6$" prefix selects SHA-512 crypt, with a fresh random GUID in hex as the salt.
            Run("update Users set Psd=@p where UserName=@n", uName, Crypt(psd, "$6$" + Guid.NewGuid().ToString("N")));
        }

        private object Run(string sql, string uName, string psd)
        {
            using (SqliteConnection conn = new SqliteConnection(connStr))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                // Both parameters are always bound, so the login query gets an unused @p.
                cmd.Parameters.AddWithValue("@n", uName);
                cmd.Parameters.AddWithValue("@p", psd);
                return cmd.ExecuteScalar();
            }
        }

        // crypt(3) reuses one buffer, hence the lock
        private static string Crypt(string psd, string salt)
        {
            lock (typeof(User))
                return Marshal.PtrToStringAnsi(crypt(psd, salt));
        }

        [DllImport("libcrypt.so.1")]
        private static extern IntPtr crypt(string key, string salt);
    }
}
