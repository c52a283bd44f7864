/*
 * Stores and describes result records for SAT processes, through a data-access object for reads
 * and writes. Lookups by document number or session id return a record only when its Id is
 * positive. Save chooses insert or update by Id, and SaveFomSATProcess copies a process
 * configuration into a new result row linked by SessionId. The remaining methods build the
 * definitions around these records: an HTML e-mail template with @ tokens, the book structure and
 * field layout, and a read-only subset that lists the records. GetOrCreateDefaultSubset needs the
 * book to exist already, so GetBookStructure's output must be registered before the subset can be
 * created.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.AccessEntity;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// Instance members share one data-access object made in the constructor. The static members
    /// create their own data-access object or call the data-access class directly, so they need no
    /// instance.
    /// </summary>
    public class CLS_ResultSATProcess_BAL
    {
        /// <summary>
        /// Code under which the listing subset is stored. GetOrCreateDefaultSubset looks it up
        /// first, so an existing subset with this code is returned instead of a new one being
        /// created.
        /// </summary>
        public const string SubSetName = "SubSet-ResultSATProcess";

        /// <summary>
        /// Assigned once in the constructor and used by GetEntityObject, GetEntityObjectBySessionId
        /// and Save.
        /// </summary>
        private CLS_ResultSATProcess_DAL ResultSATProcess_DAL;

      

        /// <summary>
        /// Written into the template built by GetBookStructure as its Version.
        /// </summary>
        private string TemplateVersion = "4.4.0.9";

        /// <summary>
        /// Backing field for BookName. The constructor sets it before any method reads it.
        /// </summary>
        private string _BookName;
        public string BookName
        {
            get { return _BookName; }
            set { _BookName = value; }
        }

        private string _ConnectionString;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        
        /// <summary>
        /// Class constructor.
        /// </summary>
        public CLS_ResultSATProcess_BAL()
        {
            // Must run before any lookup or Save, because those methods call this object without a
            // null check.
            ResultSATProcess_DAL = new CLS_ResultSATProcess_DAL();
            // GetBookStructure uses this name for both the book and its template description.
            // GetOrCreateDefaultSubset looks the book up by the same text written as a literal, so
            // changing one without the other makes that lookup find no book.
            BookName = "ResultSATProcessENC";
        }


        /// <summary>
        /// Returns the record for a document number, or null when the data layer returns nothing or
        /// a record whose Id is zero or negative. For example, a row with Id 0 is reported as not
        /// found.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObject(int num_doc)
        {
            try
            {
                CLS_ResultSATProcess_Info ResultSATProcess_Info = ResultSATProcess_DAL.GetEntityObject(num_doc);
                if (ResultSATProcess_Info != null &&
                    ResultSATProcess_Info.Id > 0)
                {
                    return ResultSATProcess_Info;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception Exc)
            {
                // Only the message of a failure is carried into the new exception, so callers see
                // the data layer's text without its exception type.
                throw new Exception(Exc.Message);
            }
        }

        /// <summary>
        /// Same positive-Id rule as GetEntityObject, applied to the record tied to a process
        /// session.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            try
            {
                CLS_ResultSATProcess_Info ResultSATProcess_Info = ResultSATProcess_DAL.GetEntityObjectBySessionId(SessionId);
                // A null result and a result with Id 0 both come back as null, so callers need
                // only test for null.
                if (ResultSATProcess_Info != null && ResultSATProcess_Info.Id > 0) return ResultSATProcess_Info;
                return null;
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
        }

        /// <summary>
        /// Método para Insertar o Actualizar en la tabla ResultSATProcess
        /// </summary>
        /// <param name="ResultSATProcess_Info"></param>
        public int Save(CLS_ResultSATProcess_Info ResultSATProcess_Info)
        {
            try
            {
                if (ResultSATProcess_Info != null)
                {
                    // Only an Id of exactly 0 means a new row. Any other value, negative ones
                    // included, goes to Update.
                    if (ResultSATProcess_Info.Id == 0)
                    {
                        return ResultSATProcess_DAL.Insert(ResultSATProcess_Info);
                    }
                    else
                    {
                        return ResultSATProcess_DAL.Update(ResultSATProcess_Info);
                    }
                }
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
            // Reached only when the argument is null. Both branches above return directly.
            return 0;
        }

        /// <summary>
        /// Creates a new result row from a process configuration and never updates an existing one.
        /// Calling it twice for the same process inserts two rows with the same SessionId.
        /// </summary>
        public static void SaveFomSATProcess(CLS_SATProcess_Info SATProcessInfo)
        {
            try
            {
                // The search, download and import flags, the amounts, the cancellation counts, the
                // duration and the estimate fields are not copied here, so the new row keeps
                // whatever defaults the info class gives them.
                var Result = new CLS_ResultSATProcess_Info
                    {
                        ProcessUser = SATProcessInfo.ProcessUser,
                        InitialDate = SATProcessInfo.InitialDate,
                        FinalDate = SATProcessInfo.FinalDate,
                        SaveInvoice = SATProcessInfo.SaveInvoice,
                        SaveReceived = SATProcessInfo.SaveReceived,
                        Complement = SATProcessInfo.Complement,
                        StartOn = SATProcessInfo.StartOn ,
                        EndOn  = SATProcessInfo.EndOn ,
                        Overwrite  = SATProcessInfo.Overwrite ,
                        ImportClients  = SATProcessInfo.ImportClients ,
                        ImportSuppliers    = SATProcessInfo.ImportSuppliers  ,
                        ImportProducts  = SATProcessInfo.ImportProducts  ,
                        ImportEmployes   = SATProcessInfo.ImportEmployes   ,
                        ImportSuplierProduct   = SATProcessInfo.ImportSuplierProduct   ,
                        ImportEmployesProduct    = SATProcessInfo.ImportEmployesProduct    ,
                        Comments     = SATProcessInfo.Comments     ,
                        KeepFiles = SATProcessInfo.KeepFiles,
                        RetryImport = SATProcessInfo.RetryImport,
                        RetryImportReceived = SATProcessInfo.RetryImportReceived,
                        SessionId = SATProcessInfo.Id,
                    };
                

                var dal = new CLS_ResultSATProcess_DAL();
                dal.Insert(Result);
            }
            catch (Exception)
            { 
                //ignore
            }
        }

        /// <summary>
        /// Delegates straight to a static data-access call for one session. How the amounts are
        /// computed is decided there, not here.
        /// </summary>
        public static void UpdateAmounts(int SessionId)
        {
            CLS_ResultSATProcess_DAL.UpdateAmounts(SessionId);
        }

        public string GetEmailBodyResult01()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Each line goes through AppendFormat with {0} as the line break, so any text added
            // here must double literal braces. A lone { or } in the HTML or CSS would make the
            // format call throw.
            sb.AppendFormat("<!DOCTYPE html>{0}", Environment.NewLine);
            sb.AppendFormat("<html>{0}", Environment.NewLine);
            sb.AppendFormat("<head>{0}", Environment.NewLine);
            sb.AppendFormat("<meta charset=utf-8 />{0}", Environment.NewLine);
            sb.AppendFormat("<title>ResultSATProcess</title>{0}", Environment.NewLine);
            sb.AppendFormat("</head>{0}", Environment.NewLine);
            sb.AppendFormat("<body>{0}", Environment.NewLine);
            sb.AppendFormat("  <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);
            sb.AppendFormat("    <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("    <td align=\"center\" valign=\"center\"> {0}", Environment.NewLine);
            sb.AppendFormat("      <p>{0}", Environment.NewLine);
            // @RFC and @EMPRESA sit in one bold run separated by a hyphen, so the text that
            // replaces them must keep both tokens distinct.
            sb.AppendFormat("        <b><FONT COLOR=\"gray\">Empresa: </FONT></b><b>@RFC - @EMPRESA</b>{0}", Environment.NewLine);
            sb.AppendFormat("      </p> {0}", Environment.NewLine);
            sb.AppendFormat("      <p>{0}", Environment.NewLine);
            sb.AppendFormat("        <FONT COLOR=\"gray\">Usuario: </FONT> <b>@USER</b><br>  {0}", Environment.NewLine);
            sb.AppendFormat("      </p><br>{0}", Environment.NewLine);
            sb.AppendFormat("    </td>{0}", Environment.NewLine);
            sb.AppendFormat("  </tr>{0}", Environment.NewLine);
            sb.AppendFormat("  </table>{0}", Environment.NewLine);//ENCAB
            sb.AppendFormat("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);//AMBOS
            sb.AppendFormat("  <!-- Nueva fila -->{0}", Environment.NewLine);
            sb.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("    <td> {0}", Environment.NewLine);
            sb.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);//PROCESO
            sb.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);//PROCESO_1
            sb.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Datos del Proceso</b></FONT></P>{0}", Environment.NewLine);
            sb.AppendFormat("            <p>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Folio: </FONT><b>@FOLIO</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Fecha Inicial: </FONT><b>@FHAINI</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Fecha Final: </FONT><b>@FHAFIN</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Comienza en: </FONT><b>@INIPROCESS</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Termina en: </FONT><b>@FINPROCESS</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Duración: </FONT><b>@DURACION</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("            </p><br>{0}", Environment.NewLine);   //END PROCESO_1
            sb.AppendFormat("          </td>{0}", Environment.NewLine);
            sb.AppendFormat("        </tr> {0}", Environment.NewLine);                
            sb.AppendFormat("      </table>{0}", Environment.NewLine);// END PROCESO
            sb.AppendFormat("    </td>{0}", Environment.NewLine);
            sb.AppendFormat("  </tr>{0}", Environment.NewLine);
            sb.AppendFormat("  <!-- Nueva fila --> {0}", Environment.NewLine);
            sb.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("    <td>{0}", Environment.NewLine);
            sb.AppendFormat("      <br>{0}", Environment.NewLine);
            sb.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);//Resultados
            sb.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);// RESULTADOS_1
            sb.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Resultados</b></FONT></P>{0}", Environment.NewLine);
            sb.AppendFormat("            <p>{0}", Environment.NewLine);
            // The result tokens appear in the same order as the AmountFind, CancIssued,
            // CancReceived, AmountDownload and AmountImport fields of the template, but nothing in
            // this method ties them together.
            sb.AppendFormat("              <FONT COLOR=\"gray\">Encontrados: </FONT><b>@FINDED</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Canc. Emitidos: </FONT><b>@CANC_ISSUED</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Canc. Recibidos: </FONT><b>@CANC_RECEIVED</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Descargados: </FONT><b>@DOWNLOADED</b><br> {0}", Environment.NewLine);     
            sb.AppendFormat("              <FONT COLOR=\"gray\">Importados: </FONT><b>@IMPORTED</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("            </p><br>{0}", Environment.NewLine);               
            sb.AppendFormat("          </td> {0}", Environment.NewLine);
            sb.AppendFormat("        </tr> {0}", Environment.NewLine);
            sb.AppendFormat("      </table>{0}", Environment.NewLine);// RESULTADOS
            sb.AppendFormat("    </td>{0}", Environment.NewLine);
            sb.AppendFormat("  </tr>{0}", Environment.NewLine);
            sb.AppendFormat("  <!-- Nueva fila -->{0}", Environment.NewLine);
            sb.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("    <td>{0}", Environment.NewLine);
            sb.AppendFormat("      <br>{0}", Environment.NewLine);
            sb.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);// Estadisticos Estimados
            sb.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            sb.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);// Estadisticos Estimados_2
            sb.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Estadísticos estimados</b></FONT></P>{0}", Environment.NewLine);
            sb.AppendFormat("            <p>{0}", Environment.NewLine);
            // All three estimate lines share the label "Aprox:". The units come only from whatever
            // replaces @DAY, @HOUR and @MINUTE.
            sb.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@DAY</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@HOUR</b><br>{0}", Environment.NewLine);
            sb.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@MINUTE</b><br> {0}", Environment.NewLine);
            sb.AppendFormat("            </p><br>{0}", Environment.NewLine);                
            sb.AppendFormat("          </td> {0}", Environment.NewLine);
            sb.AppendFormat("        </tr> {0}", Environment.NewLine);
            sb.AppendFormat("      </table> {0}", Environment.NewLine);
            sb.AppendFormat("    </td>{0}", Environment.NewLine);
            sb.AppendFormat("  </tr>{0}", Environment.NewLine);
            sb.AppendFormat("  <tr>{0}", Environment.NewLine);
            sb.AppendFormat("    <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            sb.AppendFormat("      <br>{0}", Environment.NewLine);
            // @COMMENTS sits in its own centered row below the three tables, outside any bordered
            // box.
            sb.AppendFormat("      <b><FONT COLOR=\"black\">@COMMENTS</FONT></b>{0}", Environment.NewLine);
            sb.AppendFormat("    </td>{0}", Environment.NewLine);
            sb.AppendFormat("  </tr>{0}", Environment.NewLine);
            sb.AppendFormat("</table>{0}", Environment.NewLine);//AMBOS
            sb.AppendFormat("</body>{0}", Environment.NewLine);
            sb.AppendFormat("</html>{0}", Environment.NewLine);

            return sb.ToString();
        }

        /// <summary>
        /// Looks up the template by name and builds it only when the lookup returns null. Save runs
        /// in both cases, so an existing template is saved back as it was loaded, and its body is
        /// not regenerated.
        /// </summary>
        public void CreateMailTemplate()
        {
            var elbal = new CLS_EmailTemplate();
            var emailtemplate = new CLS_EmailTemplateInfo();
            // The object made on the line above is replaced by this lookup result.
            emailtemplate = elbal.GetEmailTemplate("ResultSATProcessTemplate");
            
            if (emailtemplate == null)
            {
                emailtemplate = new CLS_EmailTemplateInfo();
                emailtemplate.Name = "ResultSATProcessTemplate";
                emailtemplate.DisplayName = "Informe de descarga";

                // Only a newly created template receives the generated HTML. Changes to
                // GetEmailBodyResult01 therefore do not reach a template that already exists.
                emailtemplate.Body = GetEmailBodyResult01();
                emailtemplate.EmailSender = "notificaciones@mail.example";
                emailtemplate.Subject = String.Format("{0}", "Informe de resultados de la descarga");
            }
            elbal.Save(emailtemplate);
        }

        /// <summary>
        /// Wraps BookName, the field layout and TemplateVersion into one structure for the given
        /// assembly. The book is marked as belonging to a module.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                var Book_Info = new CLS_BookInfo();

                Book_Info.Description = "ResultSATProcess";
                Book_Info.IsForModule = true;
                Book_Info.Name = this.BookName;
                var Template = new CLS_Template();
                Template.Description = this.BookName;
                Template.Fields = this.GetTemplateFieldCollection();
                Template.Version = this.TemplateVersion;
                

                // The third argument is the fixed text "ResultSATProcess", not BookName, so the
                // two can differ.
                var obj = new CLS_BookStructure(AssemblyName, Book_Info, "ResultSATProcess", Template);
                return obj;
            }
            catch (Exception x)
            {
                // Prefixes the method name to the message. Only the message text of the cause is
                // kept.
                throw new Exception(string.Format("GetBookStructure: {0}",x.Message));
            }
        }

        /// <summary>
        /// Builds the form layout from comma-separated descriptors in the form name, description,
        /// type, length, base field, section. Each of the 34 entries becomes one field, in list
        /// order.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {

            var TemplateFieldColl = new CLS_Template_Field_Collection();

            var Field_List = new List<string>();
            // Length is passed as the string "50". Numeric-only fields pass 0, which formats to
            // "0" and is skipped below.
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ProcessUser", "ProcessUser","Texto", "50",0,"E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "InitialDate", "InitialDate", "Fecha", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "FinalDate", "FinalDate", "Fecha", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "SaveInvoice", "SaveInvoice", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "SaveReceived", "SaveReceived", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "Complement", "Complement","Texto", "50", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "StartOn", "StartOn", "Fecha", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "EndOn", "EndOn", "Fecha", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "SearchFinished", "SearchFinished", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "DownloadFinished", "DownloadFinished", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportFinished", "ImportFinished", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AmountFind", "AmountFind", "Numero", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AmountDownload", "AmountDownload", "Numero", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AmountImport", "AmountImport", "Numero", 0, 0, "E"));
            
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "Overwrite", "Overwrite", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportClients", "ImportClients", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportSuppliers", "ImportSuppliers", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportProducts", "ImportProducts", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportEmployes", "ImportEmployes", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportSuplierProduct", "ImportSuplierProduct", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportEmployesProduct", "ImportEmployesProduct", "SINO", 0, 0, "E"));
            
            // The largest length in the layout. It only takes effect because the value is not "0".
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "Cookie", "Cookie", "Texto", "4000", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "Comments", "Comments", "Texto", "500", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "ImportFinished2", "ImportFinished2", "SINO", 0, 0, "E"));
            
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "CancIssued", "CancIssued", "Numero", 0, 0, "E")); 
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "CancReceived", "CancReceived", "Numero", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "Duracion", "Duracion","Texto", "100", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AproxD", "AproxD", "Texto", "100", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AproxH", "AproxH", "Texto", "100", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "AproxM", "AproxM", "Texto", "100", 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "KeepFiles", "KeepFiles", "SINO", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "RetryImport", "RetryImport", "Numero", 0, 0, "E"));
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "RetryImportReceived", "RetryImportReceived", "Numero", 0, 0, "E"));

            // Holds the link back to the process record that SaveFomSATProcess writes.
            Field_List.Add(string.Format("{0},{1},{2},{3},{4},{5}", "SessionId", "SessionId", "Numero", 0, 0, "E"));

            // Starting values for the layout. Each field moves down 20 units and its tab index
            // rises by 5 before it is placed.
            Int32 Coord_Y_P1 = 5;
            Int32 Coord_Y_P2 = 20;
            Int32 TabIndex = 0;
            Int32 TabIndex2 = 5;

            // Split on commas means no descriptor part may contain a comma. Otherwise the indexes
            // shift and the type, length and section are read from the wrong parts.
            foreach (var item in Field_List)
            {
                var templatefield = new CLS_Template_Fields();

                var ms_strings = item.Split(',');

                // The increment comes before the assignment, so the first field sits at Y 25 with
                // tab index 5, the second at 45 and 10, and the 34th at 5 + 34 × 20 = 685 with tab
                // index 170.
                Coord_Y_P1 = Coord_Y_P1 + Coord_Y_P2;
                TabIndex = TabIndex + TabIndex2;

                // Every field is placed in one column at X 5, with the same width, editable and
                // optional.
                templatefield.Coord_X = 5;
                templatefield.Coord_Y = Coord_Y_P1;
                templatefield.TabIndex = TabIndex;
                templatefield.Hide = false;
                templatefield.isMandatory = false;

                templatefield.FieldName = ms_strings[0];
                templatefield.Description = ms_strings[1];
                // Maps the descriptor type to the upper-case stored type. A type not listed here
                // leaves FieldType at whatever default the field class has.
                switch (ms_strings[2])
                {
                    case "Texto":
                        templatefield.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        templatefield.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        templatefield.FieldType = "NUMERO";
                        // Only numeric fields have Letter reset to an empty string.
                        templatefield.Letter = "";
                        break;
                    case "Fecha":
                        templatefield.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        templatefield.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        templatefield.FieldType = "SINO";
                        break;
                }

                // A length of "0" leaves Length unset. Any other value goes through
                // Convert.ToInt32, which throws on non-numeric text such as "5O".
                if (ms_strings[3] != "0")
                {
                    templatefield.Length = Convert.ToInt32(ms_strings[3]);
                }
                // Treated the same way as length. Every entry here passes 0, so BaseField is never
                // set by this list.
                if (ms_strings[4] != "0")
                {
                    templatefield.BaseField = Convert.ToInt32(ms_strings[4]);
                }


                templatefield.Width = 112;

                templatefield.Read_Only = false;
                templatefield.DefaultValue = "";

                // Only "E" and "D" set the section and ActualizaChecka. Any other letter leaves
                // both at their defaults. Every entry in this list uses "E".
                if (ms_strings[5] == "E")
                {
                    templatefield.SectionType = 'E';
                    templatefield.ActualizaChecka = true;
                }
                else if (ms_strings[5] == "D")
                {
                    templatefield.SectionType = 'D';
                    templatefield.ActualizaChecka = true;
                }
                TemplateFieldColl.Add(templatefield);
            }
            return TemplateFieldColl;
        }

        /// <summary>
        /// Returns the stored subset when one exists under SubSetName. Otherwise it creates one,
        /// but only when the ResultSATProcessENC book already exists. With no book it returns null
        /// and saves nothing.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateDefaultSubset()
        {
            var subsetBal = new CLS_SubSet();
            CLS_SubsetInfo subsetInfo = subsetBal.GetSubSetConfiguration(SubSetName);
            if (subsetInfo != null)
                return subsetInfo;

            var bookbal = new CLS_Book();
            // The book is found by the literal name, not BookName, so the book must have been
            // created from GetBookStructure's output under this same name first.
            int bookId = bookbal.GetId("ResultSATProcessENC");
            // Zero or a negative id counts as not found.
            if (bookId <= 0)
                return null;

            subsetInfo = new CLS_SubsetInfo();
            // The listing is view-only, with no new or edit. Excel export and preview stay
            // available and the e-mail button is hidden.
            subsetInfo.AllowEdit = false;
            subsetInfo.AllowNew = false;
            subsetInfo.ReadOnly = true;
            subsetInfo.Code = SubSetName;
            subsetInfo.DisplayEmailButton = false;
            subsetInfo.DisplayExcelButton = true;
            subsetInfo.DisplayPreviewButton = true;
            subsetInfo.SourceId = bookId;
            // The book id is used as the source of a query-type subset.
            subsetInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Query;
            subsetInfo.Title = "Registro de Descargas";
            // Both processes launch the same executable. They differ only in the third token of
            // the parameter string. The &-prefixed tokens are written as-is for the subset engine
            // to handle.
            var process1 = new CLS_SubsetProcessInfo
            {
                ProcessName = "Ver resumen",
                FullPath = "AuditaNET.exe",
                Visible = true,
                UpdateAfterExecution = false,
                Parameters =
                    "&USR &PWD ANBZ &NUM_DOC"

            };




            var process2 = new CLS_SubsetProcessInfo
            {
                ProcessName = "Recuperar Importación",
                FullPath = "AuditaNET.exe",
                Visible = true,
                UpdateAfterExecution = false,
                Parameters =
                    "&USR &PWD ANCF &NUM_DOC"

            };

            // Order in the list is process1, then process2.
            subsetInfo.Processes = new List<CLS_SubsetProcessInfo>()
                                       {
                                           process1,
                                           process2
                                       };
            // The id returned by Save is written back, so the returned object matches what a later
            // GetSubSetConfiguration call finds, and later calls return it instead of creating
            // another.
            subsetInfo.Id = subsetBal.Save(subsetInfo);
            return subsetInfo;
        }
    }
}
