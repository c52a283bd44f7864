// The start: the platform is not served anywhere, so this program does its part of loading the
// plug-in, and no more. It points the connection strings at a SQLite file, creates ChkAuditaNET as
// the platform does, asks for its identity and books, installs it, and prints what the install left.
using System;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace AuditaNET.Example
{
    /// <summary>
    /// Runs once per invocation and keeps no state between runs; every value it prints comes from
    /// calls on the plug-in or from queries on the SQLite file.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly one argument is accepted. Zero or several arguments print the usage line and
            // exit with code 2, while a completed run returns 0.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example.exe <path of a SQLite file>");
                return 2;
            }
            string connection = "Data Source=" + Path.GetFullPath(args[0]);
            // All three configuration strings get the same value, so every book and system table
            // below lives in one file. They are assigned before the plug-in is created because
            // constructors such as CLS_Bitacora_BAL's copy the value once.
            CONFIG.SystemConnectionString = CONFIG.EstuderConnectionString = CONFIG.CONN_STRING_BOOK = connection;

            ChkAuditaNET plugin = new ChkAuditaNET();
            Console.WriteLine("Name: " + plugin.GetAssemblyName());
            Console.WriteLine("Description: " + plugin.GetAssemblyDescription());
            Console.WriteLine("URL: " + plugin.GetAssemblyUrl());
            Console.WriteLine("Icon: {0}x{1}", plugin.GetAssemblyIcon().Width, plugin.GetAssemblyIcon().Height);
            Console.WriteLine("Book structures: " + plugin.GetDefaultBookStruct().Count);
            // The install runs after the identity and structure calls; the tallies that follow
            // read what it wrote.
            Console.WriteLine("Books created by this install: " + plugin.ExecuteAssemblyBookStructure());

            Count("Books", "select Name from __books");
            Count("Menu options", "select OptionName from __CLS_MenuInfo where OptionType is not null");
            // Rows of dbRibbonConfiguration are split by ItemType, with 1 counted as groups and 2
            // as items; rows with any other ItemType are not counted.
            Count("Ribbon groups", "select Description from dbRibbonConfiguration where ItemType = 1");
            Count("Ribbon items", "select Description from dbRibbonConfiguration where ItemType = 2");
            Count("Reports", "select Name from __CLS_ReportInfo");
            Count("Procedures", "select name from __procedures");
            // The image is looked for in the current working directory, not next to the SQLite
            // file.
            string background = Path.Combine(Environment.CurrentDirectory, "auditanetBackground.png");
            Console.WriteLine("Background image: {0} ({1})", background, File.Exists(background) ? "present" : "missing");
            // If the registry key does not exist, key is null; using then skips disposing it, and
            // an empty value is printed.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION"))
                Console.WriteLine("Browser emulation {0}.exe: {1}", plugin.GetAssemblyName(), key == null ? null : key.GetValue(plugin.GetAssemblyName() + ".exe"));
            return 0;
        }

        /// <summary>
        /// Runs sql on the system connection and prints the row count, then the first column of
        /// each row, so each query lists the column to show first.
        /// </summary>
        static void Count(string what, string sql)
        {
            DataTable rows = SqlHelper.ExecuteDatatable(sql, CONFIG.SystemConnectionString);
            Console.WriteLine("{0}: {1}", what, rows.Rows.Count);
            foreach (DataRow row in rows.Rows)
                Console.WriteLine("  " + row[0]);
        }
    }
}
