/*
 * Returns the list of billing series from the data layer and describes the eBook form that holds
 * series and folio data. GetSeries passes straight through to the DAL created in the constructor.
 * GetSeriesBookStructure builds book metadata flagged for a module and lays out fifteen fields,
 * nine in section 'E' and six in section 'D'. It wraps them with the constant template version
 * into one CLS_BookStructure. Any error while building is written to the console with the method
 * name, then rethrown as a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA_BAL.BusinessObjects;
using LORVAVEX.PROCNASA.GLOBAL.Logs;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de logica de negocio para obtención de series para facturación
    /// </summary>
    public class CLS_SerieBAL
    {
        private const String LorvavexRequestFoliosMail = "request@folios.example";
        #region Declaraciones
        /// <summary>
        /// Built in the constructor; within this class only GetSeries reads it.
        /// </summary>
        private CLS_SerieDAL m_SerieDAl;        
        public String BookName { get; set; }
        /// <summary>
        /// Because this is a public const, other assemblies compile its value into themselves and
        /// only see a new value after they are rebuilt.
        /// </summary>
        public const String TemplateVersion = "4.4.5.1";

        public String ConnectionString { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_SerieBAL()
        {
            m_SerieDAl = new CLS_SerieDAL();
            // Becomes the book name and header table name, and through oBookInfo.Name also the
            // template description.
            BookName = "Aud_Series";
        }
        #endregion

        public List<CLS_SerieInfo> GetSeries()
        {
            // Nothing is wrapped or filtered: the DAL's list and any exception it throws reach the
            // caller unchanged.
            return m_SerieDAl.GetSeries();
        }
        #region XMLStructures

        /// <summary>
        /// Obtiene la estrutura de la forma de Series
        /// </summary>
        /// <param name="_AssemblyName">Nombre del Ensamblado</param>
        /// <returns></returns>
        public CLS_BookStructure GetSeriesBookStructure(String _AssemblyName)
        {
            try
            {
                String BookDescription = "Book para almacenar los datos de las series y los folios.";
                CLS_BookInfo oBookInfo = new CLS_BookInfo();

                oBookInfo.ActualFolio = 1;
                oBookInfo.InitialFolio = 1;
                // Taken from gUsuario.Login at call time, so the structure records whoever is
                // logged in when it is built.
                oBookInfo.LastUser = gUsuario.Login;
                oBookInfo.Name = BookName;
                oBookInfo.Description = "Series/Folios";
                oBookInfo.HeaderTableName = BookName;
                oBookInfo.Status = CLS_BookInfo.eStatus.Activo;
                // Of the three book structures built in these classes, this one alone is flagged
                // IsForModule.
                oBookInfo.IsForModule = true;

                CLS_Template_Field_Collection columns = new CLS_Template_Field_Collection();
                CLS_Template_Fields column = new CLS_Template_Fields();

                // The section 'E' fields share one column at X 5, with Y rising by 20 from 5 to
                // 165 in the order they are added.
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 5;
                column.Description = "RFC";
                column.Documentation = "RFC usado para esta serie";
                column.FieldName = "RFC";
                column.FieldType = "TEXTO";
                column.isMandatory = true;
                column.Length = 20;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'E';
                // TabIndex 0 puts RFC first in tab order, ahead of every other field.
                column.TabIndex = 0;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 25;
                column.Description = "Tipo Operacion:";
                column.Documentation = "Tipo de operacion de la serie";
                column.FieldName = "OperationType";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Length = 20;
                // Letters A to H go, in order, to OperationType, NextFolio, Active, BookId,
                // ApprovalNumber, ApprovalYear, FirstFolio and LastFolio. The other fields get an
                // empty Letter or none at all.
                column.Letter = "A";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 5;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 45;
                column.Description = "Serie";
                column.Documentation = "Serie";
                column.FieldName = "Series";
                column.FieldType = "TEXTO";
                column.isMandatory = true;
                column.Length = 10;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 10;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 65;
                column.Description = "Sig. Folio";
                column.Documentation = "Siguente Folio a utilizar";
                // No Length is set here. The same is true of Active, BookId, IsRetencion,
                // ApprovalNumber, ApprovalYear, FirstFolio and LastFolio, so they keep whatever
                // Length a new CLS_Template_Fields starts with.
                column.FieldName = "NextFolio";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "B";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 15;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 85;
                column.Description = "Activo";
                column.Documentation = "Indica si la serie esta activa";
                column.FieldName = "Active";
                // Active, IsRetencion and OmitirFactura are SINO fields. TimbraFactura, further
                // down, is a TEXTO field of length 10.
                column.FieldType = "SINO";
                column.isMandatory = true;
                column.Letter = "C";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 20;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 105;
                column.Description = "BookId";
                column.Documentation = "Indica el numero de book asignado a la serie";
                column.FieldName = "BookId";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "D";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 25;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 125;
                column.Description = "Es para Retenciones";
                column.Documentation = "Indica si la serie será para retenciones";
                column.FieldName = "IsRetencion";
                column.FieldType = "SINO";
                column.isMandatory = true;
                column.Read_Only = false;
                column.SectionType = 'E';
                // TabIndex 29 breaks the step of 5 so that IsRetencion (29), TimbraFactura (30)
                // and OmitirFactura (31) all come after BookId (25), in that order.
                column.TabIndex = 29;
                column.Width = 112;
                columns.Add(column);

                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 145;
                column.Description = "Timbra Factura?";
                column.Documentation = "Indica si la factura será sellada";
                column.FieldName = "TimbraFactura";
                column.FieldType = "TEXTO";
                column.isMandatory = true;
                column.Length = 10;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 30;
                column.Width = 112;
                columns.Add(column);

                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 165;
                column.Description = "Omitir Factura?";
                column.Documentation = "Indica si la factura podra ser Omitida al generar factura";
                column.FieldName = "OmitirFactura";
                column.FieldType = "SINO";
                column.isMandatory = true;
                column.Length = 10;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'E';
                column.TabIndex = 31;
                // The default is the enum member's integer value written as text, so renumbering
                // MostrarOmitirFactura changes the default carried by templates built afterwards.
                // This field also sets no Width.
                column.DefaultValue = Convert.ToString((int)LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields.MostrarOmitirFactura.DISPLAY_OMITIR_NOALTA);
                columns.Add(column);

                // Section 'D' starts here. ApprovalNumber sits at X 20 and ApprovalYear at X 5,
                // both at Y 85. FirstFolio, LastFolio, SerialKey and XmlFolios then follow at X 5
                // and Y 105, 145, 165 and 185.
                column = new CLS_Template_Fields();
                column.Coord_X = 20;
                column.Coord_Y = 85;
                column.Description = "Numero Aprovacion";
                column.Documentation = "Numero de aprovacion SAT";
                column.FieldName = "ApprovalNumber";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "E";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 31;
                column.Width = 112;
                columns.Add(column);

                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 85;
                column.Description = "Año Aprobacion";
                column.Documentation = "Año de aporbacion de la serie";
                column.FieldName = "ApprovalYear";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "F";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 32;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 105;
                column.Description = "Folio Inicial";
                column.Documentation = "Indica el primer folio de la serie";
                column.FieldName = "FirstFolio";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "G";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 35;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 145;
                column.Description = "Folio Final";
                column.Documentation = "Indica el ultimo folio de la serie";
                column.FieldName = "LastFolio";
                column.FieldType = "NUMERO";
                column.isMandatory = true;
                column.Letter = "H";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 40;
                column.Width = 112;
                columns.Add(column);
                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 165;
                column.Description = "Serial Key";
                column.Documentation = "Llave de activacion de la serie";
                column.FieldName = "SerialKey";
                column.FieldType = "TEXTO";
                column.isMandatory = true;
                // SerialKey and XmlFolios are the two wide fields, at Width 400 instead of 112,
                // with Length 500 and 1000.
                column.Length = 500;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 45;
                column.Width = 400;
                columns.Add(column);

                column = new CLS_Template_Fields();
                column.Coord_X = 5;
                column.Coord_Y = 185;
                column.Description = "Archivo Folios";
                column.Documentation = "Archivo de Activacion de Folios";
                column.FieldName = "XmlFolios";
                column.FieldType = "TEXTO";
                column.isMandatory = true;
                column.Length = 1000;
                column.Letter = "";
                column.Read_Only = false;
                column.SectionType = 'D';
                column.TabIndex = 50;
                column.Width = 400;
                columns.Add(column);

                CLS_Template oTemplateStructure = new CLS_Template();

                // The template description comes from oBookInfo.Name, which was set from BookName
                // above, so book and template share the name.
                oTemplateStructure.Description = oBookInfo.Name;
                oTemplateStructure.Fields = columns;
                oTemplateStructure.Version = TemplateVersion;

                //Create the book structure
                return new CLS_BookStructure(_AssemblyName, oBookInfo, BookDescription, oTemplateStructure);
            }
            catch (Exception ex)
            {
                // The caller's message reads "GetSeriesBookStructure: " followed by the original
                // text. The original exception object is not attached to the new one.
                String msg = "GetSeriesBookStructure: " + ex.Message;
                // The message goes to standard output before the rethrow, so it is shown even if a
                // caller discards the exception.
                Console.WriteLine(msg);
                throw new Exception(msg);
            }

        }

        #endregion XMLStructures

    }
}
