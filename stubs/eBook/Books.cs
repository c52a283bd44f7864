// Stand-in for the platform's book layer (eBook): book structures, templates and the creation of
// a book's tables when a plug-in is installed. State lives in the same SQLite database: the
// catalogue table __books, a header table named as the book, and a detail table where the
// template has 'D' fields.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.Stubs;
using Mono.Data.Sqlite;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_BookInfo
    {
        public enum eStatus { Inactivo = 0, Activo = 1 }
        public int Id { get; set; }
        public int ActualFolio { get; set; }
        public int InitialFolio { get; set; }
        public string LastUser { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string HeaderTableName { get; set; }
        public eStatus Status { get; set; }
        public bool IsForModule { get; set; }
        public int TemplateId { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Template_Fields
    {
        public enum MostrarOmitirFactura { DISPLAY_OMITIR_ALTA = 1, DISPLAY_OMITIR_NOALTA = 2, NODISPLAY = 3 }
        public int Coord_X { get; set; }
        public int Coord_Y { get; set; }
        public int Length { get; set; }
        public int TabIndex { get; set; }
        public int Width { get; set; }
        public int BaseField { get; set; }
        public bool ActualizaChecka { get; set; }
        public string Description { get; set; }
        public string Documentation { get; set; }
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public string Letter { get; set; }
        public string DefaultValue { get; set; }
        public bool isMandatory { get; set; }
        public bool Read_Only { get; set; }
        public bool Hide { get; set; }
        public char SectionType { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class CLS_Template_Field_Collection : List<CLS_Template_Fields>
    {
        public CLS_Template_Fields GetField(string fieldName, char sectionType)
        {
            return Find(f => string.Equals(f.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) && f.SectionType == sectionType);
        }
    }

    /// <summary>A book's form: its fields. Installing a book saves its template; a template is found by its description (the book's name) or id.</summary>
    public class CLS_Template
    {
        public CLS_Template() { }
        public CLS_Template(string description) { Load(Catalogue.Find<CLS_Template>("Description", description)); }
        public CLS_Template(int id) { Load(Catalogue.Find<CLS_Template>("Id", id)); }

        void Load(CLS_Template saved)
        {
            if (saved == null) return;
            Id = saved.Id; Description = saved.Description; Version = saved.Version; BookId = saved.BookId; ParentTemplate = saved.ParentTemplate;
            Fields.AddRange(Catalogue.FindAll<CLS_Template_Fields>(Owner, Id));
        }

        protected virtual string Owner { get { return "TemplateId"; } }
        public int Id { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public int BookId { get; set; }
        public int ParentTemplate { get; set; }
        public CLS_Template_Field_Collection Fields { get; set; } = new CLS_Template_Field_Collection();

        /// <summary>Saves the template (a view too is kept among the templates) and replaces its fields; returns its id.</summary>
        public virtual int Save()
        {
            Id = Catalogue.Save(new CLS_Template { Id = Id, Description = Description, Version = Version, BookId = BookId, ParentTemplate = ParentTemplate }, "Id");
            Catalogue.Delete(typeof(CLS_Template_Fields), Owner, Id);
            foreach (CLS_Template_Fields field in Fields)
                Catalogue.Save(field, null, Owner, Id);
            return Id;
        }
    }

    /// <summary>A view of a template (its ParentTemplate): the same fields, some hidden or reordered.</summary>
    public class CLS_View : CLS_Template
    {
        public CLS_View() { }
        protected override string Owner { get { return "ViewId"; } }
    }

    public class CLS_BookStructure
    {
        public CLS_BookStructure(string assemblyName, CLS_BookInfo bookInfo, string description, CLS_Template template)
        {
            AssemblyName = assemblyName;
            BookInfo = bookInfo;
            Description = description;
            Template = template;
        }
        public string AssemblyName { get; set; }
        public CLS_BookInfo BookInfo { get; set; }
        public string Description { get; set; }
        public CLS_Template Template { get; set; }
    }

    /// <summary>The books of the catalogue.</summary>
    public class CLS_Book
    {
        /// <summary>The id of the book with the name, or 0 when there is none.</summary>
        public int GetId(string bookName)
        {
            using (SqliteConnection connection = SqliteDb.Open(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                return Books.Scalar(connection, "select count(*) from sqlite_master where name = '__books'") == 0 ? 0
                    : (int)Books.Scalar(connection, "select Id from __books where Name = @p0", bookName);
        }

        public int GetBookId(string bookName) { return GetId(bookName); }

        /// <summary>The book with its id and template id, or null.</summary>
        public CLS_BookInfo GetBook(string bookName)
        {
            using (SqliteConnection connection = SqliteDb.Open(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                int id = GetId(bookName);
                return id == 0 ? null : new CLS_BookInfo { Id = id, Name = bookName, TemplateId = (int)Books.Scalar(connection, "select ifnull(TemplateId, 0) from __books where Id = @p0", id) };
            }
        }
    }

    /// <summary>The base of a plug-in: the platform asks it for its identity and books, then installs it.</summary>
    public abstract class CLS_AssemblyStructure
    {
        public virtual string GetAssemblyName() { return null; }
        public virtual string GetAssemblyDescription() { return null; }
        public virtual Image GetAssemblyIcon() { return null; }
        public virtual string GetAssemblyUrl() { return null; }
        public virtual List<CLS_BookStructure> GetDefaultBookStruct() { return new List<CLS_BookStructure>(); }

        /// <summary>Creates the tables of each book structure that are missing; returns how many books it created.</summary>
        public virtual int ExecuteAssemblyBookStructure()
        {
            int created = 0;
            foreach (CLS_BookStructure structure in GetDefaultBookStruct())
                if (Books.Install(structure, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                    created++;
            return created;
        }
    }
}

namespace LORVAVEX.Stubs
{
    /// <summary>The platform's book catalogue over SQLite.</summary>
    public static class Books
    {
        public static string DetailTableName(string header)
        {
            return (header.EndsWith("ENC") ? header.Substring(0, header.Length - 3) : header) + "DET";
        }

        static string ColumnType(string fieldType)
        {
            switch ((fieldType ?? "").ToUpperInvariant())
            {
                case "NUMERO": return "decimal";
                case "SINO": return "bit";
                case "FECHA": return "datetime";
                default: return "nvarchar collate nocase";
            }
        }

        /// <summary>Records the book and creates its header (and detail) table, or adds the columns that are missing.</summary>
        public static bool Install(LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure structure, string connectionString)
        {
            CLS_BookInfo book = structure.BookInfo;
            string header = string.IsNullOrEmpty(book.HeaderTableName) ? book.Name : book.HeaderTableName;
            var fields = structure.Template == null || structure.Template.Fields == null
                ? new List<LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields>() : structure.Template.Fields.ToList();
            var detailFields = fields.Where(f => f.SectionType == 'D').ToList();
            string detail = detailFields.Count > 0 ? DetailTableName(header) : null;
            using (SqliteConnection connection = SqliteDb.Open(connectionString))
            {
                Execute(connection, "create table if not exists __books (Id integer primary key, Name text unique collate nocase, Description text, HeaderTableName text, DetailTableName text, AssemblyName text, Status int, ActualFolio int, TemplateVersion text, TemplateId int)", null);
                bool created = Scalar(connection, "select count(*) from __books where Name = @p0", book.Name) == 0;
                if (created)
                    Execute(connection, "insert into __books (Name, Description, HeaderTableName, DetailTableName, AssemblyName, Status, ActualFolio, TemplateVersion) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        book.Name, book.Description, header, detail, structure.AssemblyName, (int)book.Status, book.ActualFolio, structure.Template == null ? null : structure.Template.Version);
                else
                    Execute(connection, "update __books set DetailTableName = coalesce(DetailTableName, @p1) where Name = @p0", book.Name, detail);
                book.Id = (int)Scalar(connection, "select Id from __books where Name = @p0", book.Name);
                if (created && structure.Template != null)
                {
                    structure.Template.BookId = book.Id;
                    Execute(connection, "update __books set TemplateId = @p1 where Id = @p0", book.Id, structure.Template.Save());
                }
                Table(connection, header, "NUM_DOC int primary key, CVE_BLOQ nvarchar collate nocase, FHA_ALTA datetime, FHA_CAMBIO datetime, USUARIO nvarchar collate nocase, NUMDOCPADRE int, BLQPADRE int, CONT_ENC int", fields.Where(f => f.SectionType != 'D'));
                if (detail != null)
                    Table(connection, detail, "NUM_DOC int, CONT_DET int, CVE_BLOQ nvarchar collate nocase, FHA_ALTA datetime, FHA_CAMBIO datetime, USUARIO nvarchar collate nocase", detailFields);
                return created;
            }
        }

        static void Table(SqliteConnection connection, string table, string systemColumns, IEnumerable<LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields> fields)
        {
            Execute(connection, "create table if not exists [" + table + "] (" + systemColumns + ")", null);
            HashSet<string> columns = new HashSet<string>(Columns(connection, table), StringComparer.OrdinalIgnoreCase);
            foreach (var field in fields)
                if (columns.Add(field.FieldName))
                    Execute(connection, "alter table [" + table + "] add column [" + field.FieldName + "] " + ColumnType(field.FieldType), null);
        }

        public static List<string> Columns(SqliteConnection connection, string table)
        {
            List<string> columns = new List<string>();
            using (SqliteCommand command = new SqliteCommand("select name from pragma_table_info(@p0)", connection))
            {
                command.Parameters.AddWithValue("@p0", table);
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read()) columns.Add(reader.GetString(0));
            }
            return columns;
        }

        public static int Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        public static long Scalar(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = Command(connection, sql, values))
            {
                object result = command.ExecuteScalar();
                return result == null || result is DBNull ? 0 : Convert.ToInt64(result);
            }
        }

        public static object Value(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = Command(connection, sql, values))
                return command.ExecuteScalar();
        }

        static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; values != null && i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }
    }
}
