/*
 * Keeps a history of mail sent through an outbox. A DAL created with the object does the reads,
 * inserts, updates and deletes, and this class forwards to it. ConnectionString is not stored
 * here: getting or setting it reads or writes the DAL's own property. All data methods but
 * Insertar rethrow failures as a plain Exception that keeps only the message. GetBookStructure
 * combines book metadata, the constant template version and the ten fields from
 * GetFieldCollectionStructure into one CLS_BookStructure.
 */
using System;
using System.Data;
using System.Xml.Schema;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eFactura.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eFactura.EntityObjects;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    public class CLS_OutBoxPaper_BAL
    {
        #region Declaraciones
        /// <summary>
        /// Created with the object, so it already exists when ConnectionString is first set or
        /// read.
        /// </summary>
        private CLS_OutBoxPaper_DAL m_OutBoxPaperDAL = new CLS_OutBoxPaper_DAL();
        
        /// <summary>
        /// Used as the book name, header table name and template description. As a public const,
        /// its value is compiled into any assembly that reads it.
        /// </summary>
        public const String BookName = "OutBoxIPaper";
        public const String TemplateVersion = "4.2.2.0";

        public String ConnectionString 
        {
            // Both accessors pass through to the DAL, so a value set here is exactly what the DAL
            // uses.
            get { return m_OutBoxPaperDAL.ConnectionString; }
            set { m_OutBoxPaperDAL.ConnectionString = value; }
        }
        #endregion

        #region Metodos
        public CLS_OutBoxPaper_Info GetEntityObject(System.Data.DataRow row)
        {
            // The DataRow is mapped to an entity by the DAL. Any failure comes back as a plain
            // Exception with only the message.
            try {  return m_OutBoxPaperDAL.GetEntityObject(row); }
            catch (Exception e){ throw new Exception(e.Message); }        
        }

        public int Insertar(DataRow Dr)
        {
            // A null row returns 0 without calling the DAL. Unlike Insert, this method has no
            // try/catch, so DAL errors keep their original type.
            if (Dr != null)
                return m_OutBoxPaperDAL.Insert(Dr);

            return 0;
        }

        public CLS_OutBoxPaper_Info GetEntityObject(int id)
        {
            try { return m_OutBoxPaperDAL.GetEntityObject(id); }
            catch (Exception e) { throw new Exception(e.Message); }        
        }

        public int Save(CLS_OutBoxPaper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    // An Id above 0 means an existing row. An Id of 0 or below is inserted; for
                    // example, Id -1 is inserted here, whereas the tax-line Save sends -1 to
                    // Update.
                    if (PaperInfo.Id > 0)
                        return m_OutBoxPaperDAL.Update(PaperInfo);
                    else
                        return m_OutBoxPaperDAL.Insert(PaperInfo);
                }
            }
            catch (Exception e) { throw new Exception(e.Message); }
            // Reached only when the argument is null.
            return 0;
        }

        public int Insert(CLS_OutBoxPaper_Info PaperInfo)
        {
            try { return m_OutBoxPaperDAL.Insert(PaperInfo); }
            catch (Exception e) { throw new Exception(e.Message); }        
        }

        /// <summary>
        /// A failure is thrown, as Insert does.
        /// </summary>
        public DataTable CargarBandeja()
        {
            try
            {
                return m_OutBoxPaperDAL.CargarBandeja();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// A failure is thrown, so it is not taken for deleting no rows.
        /// </summary>
        public int Eliminar(int id)
        {
            try
            {
                return m_OutBoxPaperDAL.Delete(id);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion

        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_Template_Fields column = new CLS_Template_Fields();

            // All ten fields sit in section 'E' at X 5. Their Y values step by 20 from 20 to 200,
            // with TabIndex 1 to 10 in the same order.
            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 20;
            // None of these fields sets isMandatory, so each keeps whatever a new
            // CLS_Template_Fields starts with.
            column.Description = "Remitente";
            column.Documentation = "";
            column.FieldName = "Remitente";
            column.FieldType = "TEXTO";
            column.Length = 100;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 1;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 40;
            column.Description = "Destinatario";
            column.Documentation = "";
            column.FieldName = "Destinatario";
            column.FieldType = "TEXTO";
            column.Length = 100;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 2;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 60;
            column.Description = "DestinatarioCC";
            column.Documentation = "";
            column.FieldName = "DestinatarioCC";
            column.FieldType = "TEXTO";
            column.Length = 200;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 3;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 80;
            column.Description = "Asunto";
            column.Documentation = "";
            column.FieldName = "Asunto";
            column.FieldType = "TEXTO";
            column.Length = 600;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 4;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 100;
            column.Description = "ContenidoMensaje";
            column.Documentation = "";
            column.FieldName = "ContenidoMensaje";
            column.FieldType = "TEXTO";
            // ContenidoMensaje allows the longest text, 4000. ErrorEnvio and Proveedor allow 2000,
            // Asunto 600, and the address fields 100 or 200.
            column.Length = 4000;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 5;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 120;
            column.Description = "FechaEnvio";
            column.Documentation = "";
            column.FieldName = "FechaEnvio";
            // FechaEnvio is the only FECHA field in this list, and EstatusEnvio below is the only
            // SINO field.
            column.FieldType = "FECHA";
            column.Length = 50;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 6;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 140;
            column.Description = "EstatusEnvio";
            // EstatusEnvio and RFCProveedorPaper set no Documentation and an empty Letter. The
            // other fields set an empty Documentation and leave Letter unset.
            column.FieldName = "EstatusEnvio";
            column.FieldType = "SINO";
            column.Length = 50;
            column.Letter = "";
            column.SectionType = 'E';
            column.TabIndex = 7;
            column.Width = 112;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 160;
            column.Description = "ErrorEnvio";
            column.Documentation = "";
            column.FieldName = "ErrorEnvio";
            column.FieldType = "TEXTO";
            column.Length = 2000;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 8;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 180;
            column.Description = "RFCProveedorPaper";
            column.FieldName = "RFCProveedorPaper";
            column.FieldType = "TEXTO";
            column.Length = 50;
            column.Letter = "";
            column.SectionType = 'E';
            column.TabIndex = 9;
            column.Width = 112;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 200;
            column.Description = "Proveedor";
            column.Documentation = "";
            column.FieldName = "Proveedor";
            column.FieldType = "TEXTO";
            column.Length = 2000;
            column.Width = 112;
            column.SectionType = 'E';
            column.TabIndex = 10;
            columns.Add(column);

            return columns;
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            String BookDescription = "Book para almacenar el historial de correos enviados por IPaper Auditanet.";
            CLS_BookInfo oBookInfo = new CLS_BookInfo();

            oBookInfo.ActualFolio = 1;
            oBookInfo.InitialFolio = 1;
            // LastUser comes from gUsuario.Login when the structure is built.
            oBookInfo.LastUser = gUsuario.Login;
            oBookInfo.Name = BookName;
            oBookInfo.Description = "Historial Correos enviados por IPaper.";
            oBookInfo.HeaderTableName = BookName;
            oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template oTemplateStructure = new CLS_Template();

            oTemplateStructure.Description = BookName;
            oTemplateStructure.Version = TemplateVersion;
            // The field list is rebuilt on each call, so every structure gets its own collection
            // of ten new field objects.
            oTemplateStructure.Fields = GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
        }
    }
}
