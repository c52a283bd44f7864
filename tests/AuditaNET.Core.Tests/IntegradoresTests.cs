using System;
using System.Collections;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The client and supplier screens (subsets on reports, view, filters, buttons) over the SAT books.</summary>
    [Collection("database")]
    public class IntegradoresTests
    {
        static DataTable Rows(string sql, object value)
        {
            return SqlHelper.ExecuteDatatable(sql, CONFIG.SystemConnectionString, new Hashtable { { "@RFC", value }, { "@Id", value } });
        }

        /// <summary>The rows of the report for the RFC.</summary>
        static DataTable Report(string name, string rfc)
        {
            // Runs the report's stored SQL directly, with the RFC bound as @RFC.
            return Rows(new CLS_ReportBAL().GetReport(name).SQLStatement, rfc);
        }

        /// <summary>How many buttons carry their icon; deletes the icon files the buttons wrote.</summary>
        static int Buttons()
        {
            // length(Icon) is null for a button without an icon, and Select("Size > 0") leaves
            // those out.
            DataTable buttons = Rows("select IconPath, length(Icon) as Size from __CLS_ButtonInfo", null);
            foreach (DataRow button in buttons.Rows)
                File.Delete((string)button[0]);
            return buttons.Select("Size > 0").Length;
        }

        /// <summary>The first product of the report for the RFC: description, quantity, amount.</summary>
        static object[] Product(string name, string rfc)
        {
            DataRow product = Report(name, rfc).Rows[0];
            return new object[] { product["Descripcion"], Convert.ToDouble(product["Cantidad"]), Convert.ToDouble(product["Importe"]) };
        }

        [Fact]
        public void ClientInvoiceSubsetIsOneOnItsReport()
        {
            using (ImportTests.Install())
            {
                ImportTests.Import("cfdi32_ingreso.xml");
                ImportTests.Import("cfdi33_ingreso.xml");
                CLS_Clientes_BAL bal = new CLS_Clientes_BAL();
                // Calling it twice must give the same subset, and only one subset row.
                int id = bal.createDefaultSubset().Id;
                CLS_SubsetInfo subset = bal.createDefaultSubset();

                Assert.Equal(new object[] { id, 1, new CLS_ReportBAL().GetReport("eFacturasCliente").Id },
                    new object[] { subset.Id, Rows("select count(*) from __CLS_SubsetInfo", null).Rows[0][0], subset.SourceId });
                // Two invoices are imported, but only one belongs to this RFC.
                DataRow invoice = (DataRow)Assert.Single(Report("eFacturasCliente", "CCC030303CC3").Rows);
                // IVA 480 on a 3000 subtotal is 16%, and 3000 + 480 = 3480.
                Assert.Equal(new object[] { "215", 480.0, 3480.0 }, new object[] { invoice["FolioSAT"], Convert.ToDouble(invoice["IvaSAT"]), Convert.ToDouble(invoice["TotalSAT"]) });
            }
        }

        [Fact]
        public void SupplierViewHidesAndOrdersTheInvoiceFields()
        {
            using (ImportTests.Install())
            {
                CLS_Proveedores_BAL bal = new CLS_Proveedores_BAL();
                int id = bal.getOrCreateDefaultView();

                // The second call finds the view and does not make another template.
                Assert.Equal(id, bal.getOrCreateDefaultView());
                Assert.Equal(1, Rows("select count(*) from __CLS_Template where Description = 'FacturasProveedor'", null).Rows[0][0]);
                // Each entry is FieldName, Hide and TabIndex, ordered by TabIndex. For example,
                // UUIDSAT is hidden at tab 12.
                Assert.Equal("SerieSAT 0 4, UUIDSAT 1 12, RazonSocialEmisorSAT 1 24, SubtotalSAT 0 28, MonedaSAT 0 40", Rows("select group_concat(FieldName || ' ' || Hide || ' ' || TabIndex, ', ') from (select * from __CLS_Template_Fields where ViewId = @Id" +
                    " and FieldName in ('SerieSAT', 'UUIDSAT', 'RazonSocialEmisorSAT', 'SubtotalSAT', 'MonedaSAT') order by TabIndex)", id).Rows[0][0]);
            }
        }

        [Fact]
        public void SupplierFiltersAreMadeOnce()
        {
            using (ImportTests.Install())
            {
                CLS_Proveedores_BAL bal = new CLS_Proveedores_BAL();
                int id = bal.getOrCreateDefaultFilter();

                // The default filter is made once and holds the single field RFCEmisorSAT.
                Assert.Equal(id, bal.getOrCreateDefaultFilter());
                Assert.Equal("RFCEmisorSAT", ((DataRow)Assert.Single(Rows("select FieldName from __CLS_TemplateFilters_Detail where FilterId = @Id", id).Rows))[0]);
                // The product filter resolves to the same id as the default filter.
                Assert.Equal(id, bal.getOrCreateProductSuppliertFilter());
            }
        }

        [Fact]
        public void ClientButtonsAreAddedOnce()
        {
            using (ImportTests.Install())
            {
                ImportTests.Import("cfdi32_ingreso.xml");
                ImportTests.Import("cfdi33_pago.xml");
                CLS_Clientes_BAL bal = new CLS_Clientes_BAL();
                int integrador = new CLS_IntegradorConfigBAL().Save(new CLS_IntegradorConfigInfo { Clave = "eClient" });
                // Every add runs twice, so the count below checks that the repeats add no buttons.
                for (int i = 0; i < 2; i++)
                {
                    bal.addButontoSubset(bal.createDefaultSubset().Id);
                    bal.addButon2Integrador(integrador);
                    bal.addButon2IntegradorDetalle(integrador);
                    bal.addProductsClientButon2Integrador(integrador);
                    bal.addProductsClientButon2IntegradorDetalle(integrador);
                }

                // Six buttons with icons after two rounds. The icon files they wrote are deleted
                // while counting.
                Assert.Equal(6, Buttons());
                // Quantity 2 for 3000 is 1500 each.
                Assert.Equal(new object[] { "Silla de oficina", 2.0, 3000.0 }, Product("GetProductsClient", "CCC030303CC3"));
                // The product report is filtered by @RFC, and this RFC has no rows.
                Assert.Empty(Report("GetProductsClient", "BBB020202BB2").Rows);
            }
        }

        [Fact]
        public void SupplierButtonsAreAddedOnce()
        {
            using (ImportTests.Install())
            {
                ImportTests.Import("cfdi33_ingreso.xml");
                CLS_Proveedores_BAL bal = new CLS_Proveedores_BAL();
                int integrador = new CLS_IntegradorConfigBAL().Save(new CLS_IntegradorConfigInfo { Clave = "eSupplier" });
                for (int i = 0; i < 2; i++)
                {
                    bal.addButontoSubset(bal.createDefaultSubset().Id);
                    bal.addButon2Integrador(integrador);
                    bal.addButon2IntegradorDetalle(integrador);
                    bal.addProductsSupplierButon2Integrador(integrador);
                    bal.addProductsSupplierButon2IntegradorDetalle(integrador);
                }

                Assert.Equal(6, Buttons());
                // 10000 in fees, plus 1600 IVA moved, minus 1000 ISR withheld, gives 10600.
                Assert.Equal(10600.0, Convert.ToDouble(((DataRow)Assert.Single(Report("eFacturasSupplier", "GOMA800101AB1").Rows))["TotalSAT"]));
                Assert.Equal(new object[] { "Honorarios por asesoría contable, marzo 2019", 1.0, 10000.0 }, Product("GetProductsSupplier", "GOMA800101AB1"));
            }
        }
    }
}
