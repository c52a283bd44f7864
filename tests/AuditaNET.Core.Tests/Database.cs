using System;
using System.Collections.Generic;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.GLOBAL;

namespace AuditaNET.Core.Tests
{
    /// <summary>A new SQLite file that the platform's connection strings point at, and the books a test installs in it.</summary>
    public class Database : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "auditanet-" + Guid.NewGuid().ToString("N") + ".db");
        public string ConnectionString { get { return "Data Source=" + Path; } }

        public Database()
        {
            CONFIG.SystemConnectionString = ConnectionString;
            CONFIG.EstuderConnectionString = ConnectionString;
            CONFIG.CONN_STRING_BOOK = ConnectionString;
        }

        /// <summary>Installs the books as the platform installs a plug-in's structures.</summary>
        public void Install(params CLS_BookStructure[] books)
        {
            new Plugin(books).ExecuteAssemblyBookStructure();
        }

        class Plugin : CLS_AssemblyStructure
        {
            readonly List<CLS_BookStructure> books;
            public Plugin(CLS_BookStructure[] books) { this.books = new List<CLS_BookStructure>(books); }
            public override List<CLS_BookStructure> GetDefaultBookStruct() { return books; }
        }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }
}
