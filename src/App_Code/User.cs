using System;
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
            return Convert.ToInt32(Run("select count(*) from Users where UserName=@n and Psd=@p", uName, psd));
        }

        public void SetUserPsd(string uName, string psd)
        {
            Run("update Users set Psd=@p where UserName=@n", uName, psd);
        }

        private object Run(string sql, string uName, string psd)
        {
            using (SqliteConnection conn = new SqliteConnection(connStr))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@n", uName);
                cmd.Parameters.AddWithValue("@p", psd);
                return cmd.ExecuteScalar();
            }
        }
    }
}
