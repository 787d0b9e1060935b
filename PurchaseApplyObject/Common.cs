/*
 * Supplies the connection string and the Db helpers that every other class uses for SQL. Each
 * helper opens its own connection from GetConnectString, binds the arguments as @p0, @p1 …, runs
 * one statement and closes the connection again.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace PurchaseApplyObject
{
    public partial class Common
    {
        /// <summary>数据库连接串</summary>
        public string ConnectString { get; private set; }

        /// <summary>数据库连接串：环境变量 WORKFLOW_DB，否则配置项 ConnectString</summary>
        public static Common GetConnectString()
        {
            return new Common
            {
                ConnectString = Environment.GetEnvironmentVariable("WORKFLOW_DB")
                    ?? ConfigurationManager.AppSettings["ConnectString"]
            };
        }

        /// <summary>
        /// Lets a Common stand where a string is expected, as the Db helpers do when they pass
        /// GetConnectString() to NpgsqlConnection.
        /// </summary>
        public static implicit operator string(Common c) { return c.ConnectString; }
    }

    /// <summary>SQL helpers over one connection per call; values always go as parameters.</summary>
    public static class Db
    {
        static NpgsqlCommand Command(NpgsqlConnection cn, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
            // Parameters are named p0, p1 … by position to match @p0, @p1 in the SQL. A null
            // argument is sent as DBNull.
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        public static DataTable Table(string sql, params object[] args)
        {
            // Each call opens and disposes its own connection, so separate calls share no
            // transaction.
            using (NpgsqlConnection cn = new NpgsqlConnection(Common.GetConnectString()))
            {
                cn.Open();
                DataTable table = new DataTable();
                new NpgsqlDataAdapter(Command(cn, sql, args)).Fill(table);
                return table;
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(Common.GetConnectString()))
            {
                cn.Open();
                object o = Command(cn, sql, args).ExecuteScalar();
                // DBNull becomes null so that callers can use ??. A query returning no row also
                // gives null.
                return o == DBNull.Value ? null : o;
            }
        }

        public static int Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(Common.GetConnectString()))
            {
                cn.Open();
                // Returns the number of rows affected, which callers may check to see whether an
                // UPDATE found its row.
                return Command(cn, sql, args).ExecuteNonQuery();
            }
        }
    }
}
