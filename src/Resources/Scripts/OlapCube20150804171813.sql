<?xml version="1.0" encoding="utf-8"?>
<OlapCubeLayout Name="ResumenAnualClientSupplier" Report="GetResumenClientSuplier">
  <Rows>
    <Field Name="ORIGEN" />
    <Field Name="RAZONSOCIAL" />
  </Rows>
  <Columns>
    <Field Name="MES" />
  </Columns>
  <Data>
    <Field Name="SUBTOTAL" Summary="Sum" />
    <Field Name="IVA" Summary="Sum" />
    <Field Name="TOTAL" Summary="Sum" />
  </Data>
  <Filters>
    <Field Name="TIPOCOMPROBANTE" />
  </Filters>
</OlapCubeLayout>
