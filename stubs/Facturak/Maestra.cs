// Stand-in for the sister satellite Facturak: the master-record business and data classes that the
// plug-in subclasses (CLS_gMaestraBAL, CLS_gMaestraDAL), the CFDI reader base (CLS_IoXMLBAL) and the
// file reader (CLS_ImportCFDBAL). A record is stored in the DAL's book, each property in the column
// that the DAL's FieldName gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.Facturak.Data;
using LORVAVEX.MINETRA.Satelites.Facturak.Entity;
using LORVAVEX.PROCNASA.DataAccess;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Facturak.EntityObjects.cfdv3_3;

namespace LORVAVEX.PROCNASA.DataAccess
{
    /// <summary>A command that runs inside a caller's transaction.</summary>
    public class CLS_SqlCommandWithTransaction { }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.Data
{
    /// <summary>The master book: a record per imported CFDI.</summary>
    public class CLS_gMaestraDAL
    {
        public string ConnectionString { get; set; } = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        public virtual string BookName { get { return "gMaestra"; } }
        public virtual CLS_gMaestraInfo.FieldNames FieldName { get { return new CLS_gMaestraInfo.FieldNames(); } }

        protected string HeaderTableName()
        {
            return new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
        }

        /// <summary>Each property of the record that has a column, with its column.</summary>
        static IEnumerable<KeyValuePair<PropertyInfo, string>> Columns(CLS_gMaestraInfo.FieldNames names)
        {
            foreach (PropertyInfo name in names.GetType().GetProperties())
            {
                PropertyInfo property = typeof(CLS_gMaestraInfo).GetProperty(name.Name);
                if (property != null && property.Name != "ID")
                    yield return new KeyValuePair<PropertyInfo, string>(property, (string)name.GetValue(names, null));
            }
        }

        static List<CLS_FieldValues> Values(CLS_gMaestraInfo info, CLS_gMaestraInfo.FieldNames names)
        {
            List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
            foreach (KeyValuePair<PropertyInfo, string> column in Columns(names))
            {
                object value = column.Key.GetValue(info, null);
                if (value is DateTime)
                    fields.Add(new CLS_FieldValues(column.Value, (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToString("s"), ModEnums.FieldType.DateTime));
                else if (value is bool)
                    fields.Add(new CLS_FieldValues(column.Value, (bool)value ? "1" : "0", ModEnums.FieldType.Integer));
                else if (value is string || value == null)
                    fields.Add(new CLS_FieldValues(column.Value, (string)value, ModEnums.FieldType.Caracteres));
                else
                    fields.Add(new CLS_FieldValues(column.Value, Convert.ToString(value, CultureInfo.CurrentCulture), ModEnums.FieldType.Moneda));
            }
            return fields;
        }

        public virtual int Insert(CLS_gMaestraInfo info, CLS_gMaestraInfo.FieldNames names)
        {
            return Functions.InsertinBook(BookName, Values(info, names), null, ConnectionString);
        }

        public virtual int Update(CLS_gMaestraInfo info, CLS_gMaestraInfo.FieldNames names)
        {
            return Functions.UpdateinBook(BookName, Values(info, names), null, info.ID, ConnectionString);
        }

        public virtual int Update(CLS_gMaestraInfo info)
        {
            return Update(info, FieldName);
        }

        /// <summary>Soft delete: NUM_DOC is negated. Returns the rows changed.</summary>
        public virtual int Delete(int id)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE [" + HeaderTableName() + "] SET NUM_DOC = -NUM_DOC WHERE NUM_DOC = @Id", ConnectionString, new Hashtable { { "@Id", id } });
        }

        public virtual bool ExistComprobante(string uuid)
        {
            DataTable table = SqlHelper.ExecuteDatatable("SELECT NUM_DOC FROM [" + HeaderTableName() + "] WHERE NUM_DOC > 0 AND [" + FieldName.uuid + "] = @UUID", ConnectionString, new Hashtable { { "@UUID", uuid } });
            return table.Rows.Count > 0;
        }

        /// <summary>Clears the accounting-entry mark of the records with these ids.</summary>
        public virtual bool DesmarcarPoliza(List<string> ids)
        {
            foreach (string id in ids)
                SqlHelper.ExecuteNonQuery("UPDATE [" + HeaderTableName() + "] SET [" + FieldName.CanceladoContabilizado + "] = 0 WHERE NUM_DOC = @Id", ConnectionString, new Hashtable { { "@Id", Convert.ToInt32(id) } });
            return true;
        }

        public virtual List<CLS_gMaestraInfo> GetEntityObjects()
        {
            return Read("NUM_DOC > 0", new Hashtable());
        }

        public virtual CLS_gMaestraInfo GetEntityObjects(int id)
        {
            return Read("NUM_DOC = @Id", new Hashtable { { "@Id", id } }).FirstOrDefault();
        }

        /// <summary>The live cancelled records whose cancellation is not yet accounted for.</summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return Read("NUM_DOC > 0 AND [" + FieldName.Cancelado + "] = 1 AND ifnull([" + FieldName.CanceladoContabilizado + "], 0) = 0", new Hashtable());
        }

        List<CLS_gMaestraInfo> Read(string where, Hashtable parameters)
        {
            List<CLS_gMaestraInfo> list = new List<CLS_gMaestraInfo>();
            DataTable table = SqlHelper.ExecuteDatatable("SELECT * FROM [" + HeaderTableName() + "] WHERE " + where + " ORDER BY NUM_DOC", ConnectionString, parameters);
            foreach (DataRow row in table.Rows)
            {
                CLS_gMaestraInfo info = new CLS_gMaestraInfo { ID = Convert.ToInt32(row["NUM_DOC"]) };
                foreach (KeyValuePair<PropertyInfo, string> column in Columns(FieldName))
                {
                    if (!table.Columns.Contains(column.Value) || row[column.Value] == DBNull.Value) continue;
                    object value = row[column.Value];
                    Type type = column.Key.PropertyType;
                    column.Key.SetValue(info, type == typeof(bool) ? Convert.ToInt32(value) != 0
                        : type == typeof(DateTime) ? LORVAVEX.Stubs.TSql.ToDate(value)
                        : Convert.ChangeType(value, type, CultureInfo.InvariantCulture), null);
                }
                list.Add(info);
            }
            return list;
        }

        /// <summary>Adds the book's columns that an older install lacks (the book install already does it here).</summary>
        public virtual void AltergMaestra() { }

        public virtual bool CreateAnioMesOrigenIndex()
        {
            string table = HeaderTableName();
            SqlHelper.ExecuteNonQuery(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_AnioMesOrigen') create index [idx_{0}_AnioMesOrigen] ON [{0}] ([{1}], [{2}], [{3}])",
                table, FieldName.Año, FieldName.Mes, FieldName.Origen), ConnectionString);
            return true;
        }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Facturak.Business
{
    /// <summary>The master record's business layer.</summary>
    public partial class CLS_gMaestraBAL
    {
        public CLS_gMaestraDAL gMaestraDAL;
        public string ConnectionString { get; set; } = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

        public CLS_gMaestraBAL()
        {
            gMaestraDAL = new CLS_gMaestraDAL();
        }

        public virtual void AltergMaestra() { gMaestraDAL.AltergMaestra(); }
        public virtual int Delete(int Id) { return gMaestraDAL.Delete(Id); }
        public virtual bool DesmarcarPoliza(List<string> Ids) { return gMaestraDAL.DesmarcarPoliza(Ids); }
        public virtual bool ExistComprobante(string UUID) { return gMaestraDAL.ExistComprobante(UUID); }
        public virtual List<CLS_gMaestraInfo> GetEntityObjects() { return gMaestraDAL.GetEntityObjects(); }
        public virtual CLS_gMaestraInfo GetEntityObjects(int Id) { return gMaestraDAL.GetEntityObjects(Id); }
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas() { return gMaestraDAL.GetEntityObjectsNoContablilizadas(); }
        public virtual bool CreateAnioMesOrigenIndex() { return gMaestraDAL.CreateAnioMesOrigenIndex(); }

        public virtual int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
        {
            return gMaestraInfo.ID > 0 ? gMaestraDAL.Update(gMaestraInfo) : gMaestraDAL.Insert(gMaestraInfo, gMaestraDAL.FieldName);
        }

        /// <summary>The monthly summaries are the SAT subclass's; this satellite has none of its own.</summary>
        public virtual DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen) { throw new NotSupportedException("GetResumenMensual"); }
        public virtual DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte) { throw new NotSupportedException("GetResumenMensualCancelados"); }

        /// <summary>A field for each column of the DAL's FieldName, typed by its property.</summary>
        public virtual CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();
            CLS_gMaestraInfo.FieldNames names = gMaestraDAL.FieldName;
            foreach (PropertyInfo name in names.GetType().GetProperties().Where(p => p.Name != "ID"))
            {
                Type type = typeof(CLS_gMaestraInfo).GetProperty(name.Name).PropertyType;
                string column = (string)name.GetValue(names, null);
                fields.Add(new CLS_Template_Fields
                {
                    FieldName = column, Description = column, SectionType = 'E', Coord_X = 5, Coord_Y = 5 + fields.Count * 20, TabIndex = fields.Count * 5,
                    FieldType = type == typeof(string) ? "TEXTO" : type == typeof(DateTime) ? "FECHA" : "NUMERO", Length = 500, Width = 400
                });
            }
            return fields;
        }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookInfo book = new CLS_BookInfo { Name = gMaestraDAL.BookName, HeaderTableName = gMaestraDAL.BookName, Description = "Tabla maestra", Status = CLS_BookInfo.eStatus.Activo, ActualFolio = 1, InitialFolio = 1 };
            CLS_Template template = new CLS_Template { Description = gMaestraDAL.BookName, Fields = GetTemplateFieldCollection(), Version = "1.0" };
            return new CLS_BookStructure(AssemblyName, book, "Tabla maestra", template);
        }
    }

    /// <summary>Reads a CFDI file: the file as a DataSet, the voucher's origin for the company, and the voucher object.</summary>
    public class CLS_IoXMLBAL
    {
        public string ConnectionString { get; set; } = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        public DataSet ActualDataSet { get; set; }
        public CLS_CompaniaInfo FacturakInfo { get; set; }
        public bool IsWebImporting { get; set; }

        /// <summary>Loads the file into ActualDataSet; true when it is a stamped CFDI (a Comprobante with its TimbreFiscalDigital UUID).</summary>
        public bool IsValid(string path)
        {
            try
            {
                ActualDataSet = new DataSet();
                ActualDataSet.ReadXml(path);
                return ActualDataSet.Tables.Contains("Comprobante") && ActualDataSet.Tables.Contains("TimbreFiscalDigital")
                    && ActualDataSet.Tables["TimbreFiscalDigital"].Columns.Contains("UUID");
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetMonthName(DateTime fecha)
        {
            return new[] { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" }[fecha.Month - 1];
        }

        /// <summary>Payroll vouchers are "Recibos de Nómina"; the company's own issues are "Clientes", what it receives "Proveedores".</summary>
        string Origen(bool nomina, string emisor, string receptor)
        {
            string rfc = FacturakInfo == null ? null : FacturakInfo.RFC;
            if (nomina) return "Recibos de Nómina";
            if (string.Equals(emisor, rfc, StringComparison.OrdinalIgnoreCase)) return "Clientes";
            if (string.Equals(receptor, rfc, StringComparison.OrdinalIgnoreCase)) return "Proveedores";
            return string.Empty;
        }

        static bool HasNomina(List<XmlElement> any)
        {
            return any != null && any.Any(e => e.LocalName == "Nomina");
        }

        public string GetComprobanteOrigen(cfdv3_2.Comprobante comprobante)
        {
            return Origen(HasNomina(comprobante.Complemento.Any), comprobante.Emisor.rfc, comprobante.Receptor.rfc);
        }

        public string GetComprobanteOrigen3_3(cfdv3_3.Comprobante comprobante)
        {
            return Origen(comprobante.TipoDeComprobante == "N" || HasNomina(comprobante.Complemento.Any), comprobante.Emisor.Rfc, comprobante.Receptor.Rfc);
        }

        /// <summary>The lodging tax (ISH) of the local-taxes complement: its rate and amount.</summary>
        public void SetImpuestoISH(ref CLS_gMaestraInfo gMaestraInfo, cfdv3_2.Comprobante comprobante)
        {
            foreach (XmlElement local in comprobante.Complemento.Any.Where(e => e.LocalName == "ImpuestosLocales"))
                foreach (XmlElement traslado in local.GetElementsByTagName("implocal:TrasladosLocales"))
                    if (traslado.GetAttribute("ImpLocTrasladado") == "ISH")
                    {
                        gMaestraInfo.ISHPorcentaje = Convert.ToDouble(traslado.GetAttribute("TasadeTraslado"), CultureInfo.InvariantCulture);
                        gMaestraInfo.ISHImporte = Convert.ToDouble(traslado.GetAttribute("Importe"), CultureInfo.InvariantCulture);
                    }
        }

        /// <summary>The voucher's header from the master record.</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo comprobanteInfo, CLS_gMaestraInfo gMaestraInfo, int id)
        {
            CLS_gComprobanteInfo info = comprobanteInfo ?? new CLS_gComprobanteInfo();
            info.Id = id;
            info.UUID = gMaestraInfo.uuid;
            info.Serie = gMaestraInfo.Serie;
            info.Folio = gMaestraInfo.Folio;
            info.FechaTimbrado = gMaestraInfo.FechaTimbrado;
            info.EmisorRFC = gMaestraInfo.RFCEmisor;
            info.EmisorRazonSocial = gMaestraInfo.RazonSocialEmisor;
            info.ReceptorRFC = gMaestraInfo.RFCReceptor;
            info.ReceptorRazonSocial = gMaestraInfo.RazonSocialReceptor;
            info.Subtotal = (decimal)gMaestraInfo.Subtotal;
            info.Descuento = (decimal)gMaestraInfo.Descuento;
            info.Iva = (decimal)gMaestraInfo.Iva;
            info.Total = (decimal)gMaestraInfo.Total;
            return info;
        }

        /// <summary>The voucher from a CFDI 3.2 document; the stamp's seals are read from the file.</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo comprobanteInfo, cfdv3_2.Comprobante comprobante, string path)
        {
            CLS_gComprobanteInfo info = comprobanteInfo ?? new CLS_gComprobanteInfo();
            info.Serie = comprobante.serie;
            info.Folio = comprobante.folio;
            info.EmisorRFC = comprobante.Emisor.rfc;
            info.EmisorRazonSocial = comprobante.Emisor.nombre;
            info.ReceptorRFC = comprobante.Receptor.rfc;
            info.ReceptorRazonSocial = comprobante.Receptor.nombre;
            if (comprobante.Receptor.Domicilio != null)
            {
                info.ReceptorCalle = comprobante.Receptor.Domicilio.calle;
                info.ReceptorNoExterior = comprobante.Receptor.Domicilio.noExterior;
                info.ReceptorColonia = comprobante.Receptor.Domicilio.colonia;
                info.ReceptorMunicipio = comprobante.Receptor.Domicilio.municipio;
                info.ReceptorEstado = comprobante.Receptor.Domicilio.estado;
                info.ReceptorPais = comprobante.Receptor.Domicilio.pais;
                info.ReceptorCodigoPostal = comprobante.Receptor.Domicilio.codigoPostal;
            }
            info.FormaDePago = comprobante.formaDePago;
            info.CondicionesDePago = comprobante.condicionesDePago;
            info.Subtotal = comprobante.subTotal;
            info.Descuento = comprobante.descuento;
            info.Total = comprobante.total;
            info.Iva = comprobante.Impuestos.Traslados.Where(t => t.impuesto == cfdv3_2.ComprobanteImpuestosTrasladoImpuesto.IVA).Sum(t => t.importe);
            info.Detalle = comprobante.Conceptos.Select(c => new CLS_gComprobanteDetalleInfo
            {
                Cantidad = c.cantidad, Unidad = c.unidad, NoIdentificacion = c.noIdentificacion, Descripcion = c.descripcion, valorUnitario = c.valorUnitario, Importe = c.importe
            }).ToList();
            return Stamp(info, path);
        }

        /// <summary>The voucher from a CFDI 3.3 document; the stamp's seals are read from the file.</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject3_3(CLS_gComprobanteInfo comprobanteInfo, cfdv3_3.Comprobante comprobante, string path)
        {
            CLS_gComprobanteInfo info = comprobanteInfo ?? new CLS_gComprobanteInfo();
            info.Serie = comprobante.Serie;
            info.Folio = comprobante.Folio;
            info.EmisorRFC = comprobante.Emisor.Rfc;
            info.EmisorRazonSocial = comprobante.Emisor.Nombre;
            info.ReceptorRFC = comprobante.Receptor.Rfc;
            info.ReceptorRazonSocial = comprobante.Receptor.Nombre;
            info.ReceptorUsoCFDI = comprobante.Receptor.UsoCFDI;
            if (comprobante.CfdiRelacionados != null)
            {
                info.CfdiRelacionadoTipoRelacion = comprobante.CfdiRelacionados.TipoRelacion;
                info.CfdiRelacionadoUUID = string.Join(",", comprobante.CfdiRelacionados.CfdiRelacionado.Select(r => r.UUID));
            }
            info.FormaDePago = comprobante.FormaPago;
            info.CondicionesDePago = comprobante.CondicionesDePago;
            info.Subtotal = comprobante.SubTotal;
            info.Descuento = comprobante.Descuento;
            info.Total = comprobante.Total;
            info.Iva = comprobante.Impuestos.Traslados.Where(t => t.Impuesto == "002").Sum(t => t.Importe);
            info.Detalle = comprobante.Conceptos.Select(c => new CLS_gComprobanteDetalleInfo
            {
                ClaveProdServ = c.ClaveProdServ, Cantidad = c.Cantidad, ClaveUnidad = c.ClaveUnidad, NoIdentificacion = c.NoIdentificacion, Descripcion = c.Descripcion, valorUnitario = c.ValorUnitario,
                Importe = c.Importe, DescuentoC = c.Descuento
            }).ToList();
            return Stamp(info, path);
        }

        static CLS_gComprobanteInfo Stamp(CLS_gComprobanteInfo info, string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlElement comprobante = document.DocumentElement;
            XmlElement timbre = document.GetElementsByTagName("tfd:TimbreFiscalDigital").OfType<XmlElement>().FirstOrDefault();
            info.SelloCFD = comprobante.GetAttribute(comprobante.HasAttribute("Sello") ? "Sello" : "sello");
            if (timbre != null)
            {
                info.UUID = timbre.GetAttribute("UUID");
                info.FechaTimbrado = DateTime.Parse(timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture);
                info.SelloSAT = timbre.GetAttribute(timbre.HasAttribute("SelloSAT") ? "SelloSAT" : "selloSAT");
                info.NoCertificadoSAT = timbre.GetAttribute(timbre.HasAttribute("NoCertificadoSAT") ? "NoCertificadoSAT" : "noCertificadoSAT");
            }
            return info;
        }
    }

    public class CLS_ImportCFDBAL
    {
        /// <summary>The whole text of the file, in the encoding given (UTF-8 when null).</summary>
        public static string ReadTextFile(string path, Encoding encoding)
        {
            return File.ReadAllText(path, encoding ?? Encoding.UTF8);
        }
    }
}
