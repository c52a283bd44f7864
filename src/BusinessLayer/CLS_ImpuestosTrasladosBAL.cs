/*
 * Manages rows that hold a tax name, rate, amount and factor type for a comprobante id, and
 * describes the eBook form that stores them. Reads and saves go through a DAL created in the
 * constructor, with a check on the result or on the Id; deletes pass straight through.
 * GetBookStructure combines book metadata, the fixed template version and the field list from
 * GetFieldCollectionStructure into one CLS_BookStructure. BookName is used as the book name, its
 * header table name and the template description.
 */
using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

using LORVAVEX.PROCNASA.GLOBAL;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_ImpuestosTrasladosBAL
    {
        /// <summary>
        /// Created once in the constructor and used by GetEntityObject, Save, Delete and
        /// DeleteAllFromComprobante.
        /// </summary>
        CLS_ImpuestosTrasladosDAL TrasladosDAL;
        public String BookName { get; set; }
        public String ConnectionString { get; set; }
        /// <summary>
        /// Copied into the template's Version on every GetBookStructure call, so each structure
        /// built afterwards carries this value.
        /// </summary>
        private String TemplateVersion = "4.4.0.6";
        
        public CLS_ImpuestosTrasladosBAL()
        {
            TrasladosDAL = new CLS_ImpuestosTrasladosDAL();
            // GetBookStructure reads this value at call time, so setting BookName after
            // construction renames the book, its header table and the template description
            // together.
            BookName = "Aud_ImpuestosTraslados";
        }

        public CLS_ImpuestosTrasladosInfo GetEntityObject(int num_doc)
        {
            try
            {
                CLS_ImpuestosTrasladosInfo gTrasladosInfo = TrasladosDAL.GetEntityObject(num_doc);
                // A record counts as found only when the DAL returns an object with a positive Id.
                // A null result and an Id of 0 or less both give null, so callers test for null
                // rather than for the Id.
                if (gTrasladosInfo != null && gTrasladosInfo.Id > 0)
                {
                    return gTrasladosInfo;
                    
                }
                return null;
            }
            catch (Exception e)
            {
                // Only the message is kept: callers get a plain Exception with this throw's stack
                // trace and no inner exception, not the DAL's original error type.
                throw new Exception(e.Message);
            }
        }

        public int Save(CLS_ImpuestosTrasladosInfo gTrasladosInfo)
        {
            try
            {
                
                // A null argument skips the DAL and falls through to return 0.
                if (gTrasladosInfo != null)
                {
                    // Only Id 0 counts as new. Every other Id goes to Update, negatives included;
                    // for example, Id -1 is sent to Update, not Insert.
                    if (gTrasladosInfo.Id == 0)
                    {
                        return TrasladosDAL.Insert(gTrasladosInfo);
                    }
                    else
                    {
                        return TrasladosDAL.Update(gTrasladosInfo);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return 0;
        }

        public int Delete(int id)
        {
            // There is no try/catch here, unlike GetEntityObject and Save, so DAL exceptions reach
            // the caller with their own type.
            return TrasladosDAL.Delete(id);
        }

        public int DeleteAllFromComprobante(int idComprobante)
        {
            // One DAL call covers every row for the given comprobante id. The returned int is
            // whatever the DAL reports.
            return TrasladosDAL.DeleteAllFromComprobante(idComprobante);
        }

        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            String BookDescription = "Book para almacenar la información de los impuestos retenidos.";
            CLS_BookInfo oBookInfo = new CLS_BookInfo();

            // Both folio counters start at 1 for a newly described book.
            oBookInfo.ActualFolio = 1;
            oBookInfo.InitialFolio = 1;
            // LastUser is read from gUsuario.Login when the structure is built, so it reflects the
            // login current at that moment.
            oBookInfo.LastUser = gUsuario.Login;
            oBookInfo.Name = BookName;
            oBookInfo.Description = "Impuestos Traslados.";
            oBookInfo.HeaderTableName = BookName;
            oBookInfo.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template oTemplateStructure = new CLS_Template();

            oTemplateStructure.Description = BookName;
            oTemplateStructure.Version = TemplateVersion;
            // The field list is rebuilt on each call, so every structure gets its own collection.
            oTemplateStructure.Fields = GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
        }

        /// <summary>
        /// Five header fields at X 5 with Y 5, 26, 47, 68, 88, tabbed in that order.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
            CLS_Template_Fields column = new CLS_Template_Fields();

            // Each field gets a fresh instance before it is filled and added, so no two entries in
            // the collection are the same object.
            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 5;
            column.Description = "Id de Comprobante";
            column.Documentation = "Id de Comprobante";
            column.FieldName = "IdComprobante";
            column.FieldType = "NUMERO";
            column.isMandatory = true;
            column.Length = 50;
            column.SectionType = 'E';
            // TabIndex rises by 5 from 5 to 25, so a new field can take an index in between
            // without renumbering the others.
            column.TabIndex = 5;
            // Only the numeric fields IdComprobante, tasa and importe get letters (A, B and C).
            // The text fields impuesto and tipoFactor leave Letter unset.
            column.Letter = "A";
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 26;
            column.Description = "Impuesto";
            column.Documentation = "Nombre de Impuesto";
            column.FieldName = "impuesto";
            column.FieldType = "TEXTO";
            column.isMandatory = true;
            // Text fields here allow length 250, and numeric fields allow 50.
            column.Length = 250;
            column.SectionType = 'E';
            column.TabIndex = 10;
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 47;
            column.Description = "Tasa";
            column.Documentation = "Tasa de Impuesto";
            column.FieldName = "tasa";
            column.FieldType = "NUMERO";
            column.isMandatory = true;
            column.Length = 50;
            column.SectionType = 'E';
            column.TabIndex = 15;
            column.Letter = "B";
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 68;
            column.Description = "Importe";
            column.Documentation = "Importe de Impuesto";
            column.FieldName = "importe";
            column.FieldType = "NUMERO";
            column.isMandatory = true;
            column.Length = 50;
            column.SectionType = 'E';
            column.TabIndex = 20;
            column.Letter = "C";
            columns.Add(column);

            column = new CLS_Template_Fields();
            column.Coord_X = 5;
            column.Coord_Y = 88;
            column.Description = "TipoFactor";
            column.Documentation = "TipoFactor";
            column.FieldName = "tipoFactor";
            column.FieldType = "TEXTO";
            column.isMandatory = true;
            column.Length = 250;
            column.SectionType = 'E';
            column.TabIndex = 25;
            columns.Add(column);

            return columns;
        }
    }
}
