// Stand-in for the platform's shell (Estuder): its menu, ribbon (table dbRibbonConfiguration, which
// the plug-in also updates with its own SQL), client configuration, file and image helpers, and
// the security ids of its options. Menus are catalogue rows (Catalogue.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.Stubs;
using Mono.Data.Sqlite;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder
{
    /// <summary>The security id of each option the plug-in's menu launches.</summary>
    public static class OptionIdSecurity
    {
        public const string ANAA = "ANAA";
        public const string ANAB = "ANAB";
        public const string ANAC = "ANAC";
        public const string ANAD = "ANAD";
        public const string ANAF = "ANAF";
        public const string ANAG = "ANAG";
        public const string ANAI = "ANAI";
        public const string ANAJ = "ANAJ";
        public const string ANAK = "ANAK";
        public const string ANAM = "ANAM";
        public const string ANAN = "ANAN";
        public const string ANAO = "ANAO";
        public const string ANAR = "ANAR";
        public const string ANAS = "ANAS";
        public const string ANAT = "ANAT";
        public const string ANAU = "ANAU";
        public const string ANAV = "ANAV";
        public const string ANAW = "ANAW";
        public const string ANAX = "ANAX";
        public const string ANAY = "ANAY";
        public const string ANAÑ = "ANAÑ";
        public const string ANBB = "ANBB";
        public const string ANBL = "ANBL";
        public const string ANBV = "ANBV";
        public const string ANBW = "ANBW";
        public const string ANBX = "ANBX";
        public const string ANBY = "ANBY";
        public const string ANCA = "ANCA";
        public const string ANCH = "ANCH";
        public const string GAB = "GAB";
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>A menu entry: an item (a folder) or an option that runs a program.</summary>
    public class CLS_MenuInfo
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string OptionName { get; set; }
        public string Description { get; set; }
        public string ProgramCode { get; set; }
        public string OptionType { get; set; }
        public int OptionId { get; set; }
        public string AssemblyPath { get; set; }
        public string Parameters { get; set; }
        public byte[] Icon { get; set; }
        public string UrlDocumentation { get; set; }
    }

    public class CLS_MenuOptionInfo { }

    public class CLS_RibbonConfigurationInfo
    {
        public int ParentId { get; set; }
        public string Descripcion { get; set; }
        public int Order { get; set; }
        public int ItemType { get; set; }
        public string ProgramCode { get; set; }
        public int MenuOptionId { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_MENU
    {
        /// <summary>The entries of the example's program (and parent, when one is given).</summary>
        public List<CLS_MenuInfo> FindBy(CLS_MenuInfo example)
        {
            return Catalogue.FindAll<CLS_MenuInfo>("ProgramCode", example.ProgramCode).Where(m => example.ParentId == 0 || m.ParentId == example.ParentId).ToList();
        }

        public int CreateMenuItem(int parentId, string caption, string description, string programCode)
        {
            return Catalogue.Save(new CLS_MenuInfo { ParentId = parentId, OptionName = caption, Description = description, ProgramCode = programCode }, null);
        }

        public int CreateMenuItem(CLS_MenuInfo menu, CLS_MenuOptionInfo option)
        {
            return Catalogue.Save(menu, null);
        }

        public int CreateMenuOption(int parentId, string caption, string description, string optionType, int optionId, byte[] icon, string urlDocumentation, string programCode)
        {
            return Catalogue.Save(new CLS_MenuInfo { ParentId = parentId, OptionName = caption, Description = description, OptionType = optionType, OptionId = optionId, Icon = icon, UrlDocumentation = urlDocumentation, ProgramCode = programCode }, null);
        }

        public int CreateMenuOption(int parentId, string caption, string description, string optionType, string assemblyPath, string parameters, byte[] icon, string urlDocumentation, string programCode)
        {
            return Catalogue.Save(new CLS_MenuInfo { ParentId = parentId, OptionName = caption, Description = description, OptionType = optionType, AssemblyPath = assemblyPath, Parameters = parameters, Icon = icon, UrlDocumentation = urlDocumentation, ProgramCode = programCode }, null);
        }
    }

    /// <summary>The ribbon: pages (ItemType 0), groups (1) and items (2) that open menu options.</summary>
    public class CLS_RibbonConfiguration
    {
        static SqliteConnection Open()
        {
            SqliteConnection connection = SqliteDb.Open(LORVAVEX.EVRERA.GLOBAL.CONFIG.EstuderConnectionString);
            Books.Execute(connection, "create table if not exists dbRibbonConfiguration (Id integer primary key, ParentId int, ProgramCode nvarchar, Description nvarchar, ItemType int, [Order] int, MenuOptionId int)");
            return connection;
        }

        public DataTable GetSimpleTable()
        {
            using (Open())
                return SqliteDb.ExecuteDatatable("select Id, ParentId, ProgramCode, Description, ItemType from dbRibbonConfiguration", LORVAVEX.EVRERA.GLOBAL.CONFIG.EstuderConnectionString);
        }

        /// <summary>The menu options: Id, name, and the caption ("Opcion") the ribbon looks them up by.</summary>
        public DataTable GetOptionMenu()
        {
            DataTable options = new DataTable();
            options.Columns.Add("Id", typeof(int));
            options.Columns.Add("Nombre", typeof(string));
            options.Columns.Add("Opcion", typeof(string));
            foreach (CLS_MenuInfo option in Catalogue.FindAll<CLS_MenuInfo>(null, null).Where(m => m.OptionType != null))
                options.Rows.Add(option.Id, option.OptionName, option.OptionName);
            return options;
        }

        public int InsertParent(CLS_RibbonConfigurationInfo info)
        {
            using (SqliteConnection connection = Open())
            {
                InsertChild(info);
                return (int)Books.Scalar(connection, "select max(Id) from dbRibbonConfiguration");
            }
        }

        public void InsertChild(CLS_RibbonConfigurationInfo info)
        {
            using (SqliteConnection connection = Open())
                Books.Execute(connection, "insert into dbRibbonConfiguration (ParentId, ProgramCode, Description, ItemType, [Order], MenuOptionId) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                    info.ParentId, info.ProgramCode, info.Descripcion, info.ItemType, info.Order, info.MenuOptionId);
        }
    }

    /// <summary>The settings of this client installation.</summary>
    public class CLS_ClientConfiguration
    {
        class ClientSetting
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>Records the image file as the background of the platform's main window.</summary>
        public void InstallBackgroundImage(string path)
        {
            Catalogue.Save(new ClientSetting { Name = "BackgroundImage", Value = path }, "Name");
        }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.InputOutput
{
    public static class CLS_Image
    {
        public static byte[] ConvertImageToByteArray(Image image, ImageFormat format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format);
                return stream.ToArray();
            }
        }
    }

    public static class CLS_FileAccess
    {
        public static void WriteFile(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }
    }
}
