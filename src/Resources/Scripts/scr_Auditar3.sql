SELECT s.UUIDSAT AS UUID, s.OrigenSAT AS Origen, s.TipoComprobanteSAT AS TipoComprobante, s.SerieSAT AS Serie, s.FolioSAT AS Folio,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RFCEmisorSAT ELSE s.RFCReceptorSAT END AS RFC,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RazonSocialEmisorSAT ELSE s.RazonSocialReceptorSAT END AS RazonSocial,
       CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END AS Fecha,
       s.TotalSAT AS TotalSAT, cs.TotalSAT AS TotalComprobanteSAT, g.Total AS TotalSistema, c.Total AS TotalComprobanteSistema,
       rs.NumEmpleadoSAT AS NumEmpleadoSAT, r.NumEmpleado AS NumEmpleadoSistema,
       CASE WHEN g.NUM_DOC IS NULL THEN 'No registrado' WHEN c.NUM_DOC IS NULL THEN 'Sin comprobante en el sistema'
            WHEN rs.NUM_DOC IS NOT NULL AND r.NUM_DOC IS NULL THEN 'Sin recibo de nomina en el sistema'
            WHEN isnull(s.CanceladoSAT, 0) <> isnull(g.Cancelado, 0) THEN 'Estatus diferente'
            WHEN s.TotalSAT <> g.Total OR cs.TotalSAT <> c.Total THEN 'Importe diferente' ELSE 'Correcto' END AS Estatus
FROM @gMaestraSAT@ s
LEFT OUTER JOIN @gComprobanteSATENC@ cs ON cs.IdgMaestraSAT = s.NUM_DOC AND cs.NUM_DOC > 0
LEFT OUTER JOIN @gRecibosSAT@ rs ON rs.ComprobanteIdSAT = cs.NUM_DOC AND rs.NUM_DOC > 0
LEFT OUTER JOIN @gMaestra@ g ON g.UUID = s.UUIDSAT AND g.NUM_DOC > 0
LEFT OUTER JOIN @gComprobanteENC@ c ON c.IdgMaestra = g.NUM_DOC AND c.NUM_DOC > 0
LEFT OUTER JOIN @gRecibos@ r ON r.ComprobanteId = c.NUM_DOC AND r.NUM_DOC > 0
WHERE s.NUM_DOC > 0 AND s.OrigenSAT = @ORIGEN
  AND year(CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END) = @ANIO
  AND month(CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END) = @MES
ORDER BY Fecha, UUID
