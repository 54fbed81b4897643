// Stand-in for SQL Server: LINQ to SQL sends T-SQL only, so this connection wraps
// Npgsql's and turns the T-SQL that the admin jobs send into PostgreSQL's.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace belletra.com
{
    public class PgConnection : DbConnection
    {
        readonly NpgsqlConnection c;
        public PgConnection(string s) { c = new NpgsqlConnection(s); }
        public override string ConnectionString { get => c.ConnectionString; set => c.ConnectionString = value; }
        public override string Database => c.Database;
        public override string DataSource => c.DataSource;
        public override string ServerVersion => c.ServerVersion;
        public override ConnectionState State => c.State;
        public override void ChangeDatabase(string name) => c.ChangeDatabase(name);
        public override void Close() => c.Close();
        public override void Open() => c.Open();
        protected override DbTransaction BeginDbTransaction(IsolationLevel l) => new PgTransaction { conn = this, t = c.BeginTransaction(l) };
        protected override DbCommand CreateDbCommand() => new PgCommand { Connection = this, c = c.CreateCommand() };
    }
    class PgTransaction : DbTransaction
    {
        internal DbConnection conn;
        internal NpgsqlTransaction t;
        protected override DbConnection DbConnection => conn;
        public override IsolationLevel IsolationLevel => t.IsolationLevel;
        public override void Commit() => t.Commit();
        public override void Rollback() => t.Rollback();
    }
    class PgCommand : DbCommand
    {
        internal NpgsqlCommand c;
        public override string CommandText
        {
            get => c.CommandText;
            // Strips every square bracket, so SELECT TOP (1) [t0].[Name] FROM [admin] AS [t0]
            // becomes SELECT t0.Name FROM admin AS t0 LIMIT 1, and the SCOPE_IDENTITY readback
            // becomes lastval().
            set => c.CommandText = Regex.Replace(Regex.Replace(value.Replace("[", "").Replace("]", ""),
                @"^SELECT TOP \((\d+)\) (.*)", "SELECT $2 LIMIT $1", RegexOptions.Singleline),
                @"\s*SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS value", "; SELECT lastval()");
        }
        /// <summary>
        /// These are kept only here and never passed to the Npgsql command, so a timeout set on it
        /// is ignored, unlike SqlCommand.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => c.Parameters;
        protected override DbParameter CreateDbParameter() => c.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior b) => c.ExecuteReader(b);
        public override int ExecuteNonQuery() => c.ExecuteNonQuery();
        public override object ExecuteScalar() => c.ExecuteScalar();
        public override void Prepare() => c.Prepare();
        public override void Cancel() => c.Cancel();
    }
}
