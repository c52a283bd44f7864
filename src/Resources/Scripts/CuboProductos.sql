<?xml version="1.0" encoding="utf-8"?>
<OlapCubeLayout Name="ResumenAnualProductos" Report="GetProductosAnual">
  <Rows>
    <Field Name="Producto" />
  </Rows>
  <Columns>
    <Field Name="Mes" />
  </Columns>
  <Data>
    <Field Name="Cantidad" Summary="Sum" />
    <Field Name="Importe" Summary="Sum" />
  </Data>
  <Filters>
    <Field Name="RazonSocial" />
  </Filters>
</OlapCubeLayout>
