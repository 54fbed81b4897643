/*
 * A LINQ to SQL context exposes admins, shops, shop owners and requests as queryable tables over a
 * PgConnection built from the belletra connection string; row is a plain class with no mapping.
 */
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace belletra.com.Models
{
    public class DataClasses1DataContext : DataContext
    {
        /// <summary>
        /// A missing belletra entry makes ConnectionStrings return null, so this constructor throws
        /// a NullReferenceException.
        /// </summary>
        public DataClasses1DataContext() : base(new PgConnection(ConfigurationManager.ConnectionStrings["belletra"].ConnectionString)) { }
        public Table<admin> admins => GetTable<admin>();
        public Table<shop> shops => GetTable<shop>();
        public Table<shopowner> shopowners => GetTable<shopowner>();
        public Table<Request> Requests => GetTable<Request>();
    }
    [Table] public class admin { [Column] public string Name; [Column] public string Password; }
    [Table] public class shop { [Column(IsPrimaryKey = true)] public int Id; [Column] public string Name; [Column] public string OpenStatus; }
    [Table] public class shopowner { [Column] public int Id; [Column] public string Name; [Column] public string Contact; [Column] public string Email; [Column] public int sid; }
    /// <summary>
    /// IsDbGenerated makes LINQ to SQL leave Id out of inserts and read the generated value back
    /// into the object.
    /// </summary>
    [Table] public class Request { [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id; [Column] public int uid; }
    public class row { public string sName; public int shopId; public string Name; public string Contact; public string Email; }
}
