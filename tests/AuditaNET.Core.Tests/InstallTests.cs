using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The platform's install of the plug-in through ChkAuditaNET.</summary>
    [Collection("database")]
    public class InstallTests
    {
        /// <summary>
        /// Table names come from sqlite_master, so these helpers work only on the SQLite file.
        /// </summary>
        static DataTable Rows(string sql)
        {
            return SqlHelper.ExecuteDatatable(sql, CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// Maps each table name to its row count. The brackets let any table name through. Two
        /// snapshots taken around a second install show any row it adds.
        /// </summary>
        static Dictionary<string, int> Counts()
        {
            return Rows("select name from sqlite_master where type = 'table'").Rows.Cast<DataRow>()
                .ToDictionary(r => r[0].ToString(), r => Convert.ToInt32(Rows("select count(*) from [" + r[0] + "]").Rows[0][0]));
        }

        /// <summary>Runs the test on a new SQLite file, with a new current folder (the install writes its background there).</summary>
        internal static void InFolder(Action<string> test)
        {
            // A new GUID in the name gives every run its own folder and database file.
            string folder = Path.Combine(Path.GetTempPath(), "auditanet-" + Guid.NewGuid().ToString("N"));
            string previous = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            try
            {
                // The Database is disposed inside the try, so the file is released before the
                // folder holding it is deleted.
                using (new Database())
                    test(folder);
            }
            finally
            {
                // The old current directory is restored first, because a folder that is still the
                // current directory cannot be deleted.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SecondInstallAddsNothing()
        {
            InFolder(folder =>
            {
                // The first install returns 51 and a rerun returns 0. The equal table counts show
                // the rerun writes no rows either.
                Assert.Equal(51, new ChkAuditaNET().ExecuteAssemblyBookStructure());
                Dictionary<string, int> first = Counts();
                Assert.Equal(0, new ChkAuditaNET().ExecuteAssemblyBookStructure());
                Dictionary<string, int> second = Counts();
                Assert.Equal(first, second);

                Assert.True(File.Exists(Path.Combine(folder, "auditanetBackground.png")));
                DataTable captions = Rows("select Description from dbRibbonConfiguration where ItemType = 2");
                Assert.NotEmpty(captions.Rows);
                // Each ribbon caption of ItemType 2 must match exactly one menu entry that has an
                // option type, so a second install cannot duplicate it.
                foreach (DataRow caption in captions.Rows)
                    Assert.Equal(1, Rows("select Id from __CLS_MenuInfo where OptionType is not null and OptionName = '" + caption[0] + "'").Rows.Count);
            });
        }
    }
}
