SELECT s.UUIDSAT AS UUID, s.OrigenSAT AS Origen, s.TipoComprobanteSAT AS TipoComprobante, s.SerieSAT AS Serie, s.FolioSAT AS Folio,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RFCEmisorSAT ELSE s.RFCReceptorSAT END AS RFC,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RazonSocialEmisorSAT ELSE s.RazonSocialReceptorSAT END AS RazonSocial,
       CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END AS Fecha,
       s.TotalSAT AS TotalSAT, g.Total AS TotalSistema, s.TotalSAT - isnull(g.Total, 0) AS Diferencia,
       CASE WHEN g.NUM_DOC IS NULL THEN 'No registrado en el sistema' WHEN isnull(s.CanceladoSAT, 0) <> isnull(g.Cancelado, 0) THEN 'Estatus diferente'
            WHEN s.TotalSAT <> g.Total THEN 'Importe diferente' ELSE 'Correcto' END AS Estatus
FROM @gMaestraSAT@ s
LEFT OUTER JOIN @gMaestra@ g ON g.UUID = s.UUIDSAT AND g.NUM_DOC > 0
WHERE s.NUM_DOC > 0 AND s.OrigenSAT = @ORIGEN
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END >= @FINI
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END <= @FFIN
UNION ALL
SELECT g.UUID, g.Origen, g.TipoComprobante, g.Serie, g.Folio,
       CASE WHEN g.Origen = 'Proveedores' THEN g.RFCEmisor ELSE g.RFCReceptor END,
       CASE WHEN g.Origen = 'Proveedores' THEN g.RazonSocialEmisor ELSE g.RazonSocialReceptor END,
       CASE WHEN @PORFECHATIMBRADO = 1 THEN g.FechaTimbrado ELSE g.FechaFacturacion END,
       NULL, g.Total, 0 - g.Total, 'No descargado del SAT'
FROM @gMaestra@ g
WHERE g.NUM_DOC > 0 AND g.Origen = @ORIGEN
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN g.FechaTimbrado ELSE g.FechaFacturacion END >= @FINI
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN g.FechaTimbrado ELSE g.FechaFacturacion END <= @FFIN
  AND NOT EXISTS (SELECT 1 FROM @gMaestraSAT@ s WHERE s.UUIDSAT = g.UUID AND s.NUM_DOC > 0)
ORDER BY Fecha, UUID
