SELECT s.UUIDSAT AS UUID, s.OrigenSAT AS Origen, s.TipoComprobanteSAT AS TipoComprobante, s.SerieSAT AS Serie, s.FolioSAT AS Folio,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RFCEmisorSAT ELSE s.RFCReceptorSAT END AS RFC,
       CASE WHEN s.OrigenSAT = 'Proveedores' THEN s.RazonSocialEmisorSAT ELSE s.RazonSocialReceptorSAT END AS RazonSocial,
       CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END AS Fecha,
       s.TotalSAT AS TotalSAT, g.Total AS TotalSistema, s.TotalSAT - isnull(g.Total, 0) AS Diferencia,
       isnull(s.CanceladoSAT, 0) AS CanceladoSAT, g.Cancelado AS CanceladoSistema,
       CASE WHEN g.NUM_DOC IS NULL THEN 'No registrado' WHEN isnull(s.CanceladoSAT, 0) <> isnull(g.Cancelado, 0) THEN 'Estatus diferente'
            WHEN s.TotalSAT <> g.Total THEN 'Importe diferente' ELSE 'Correcto' END AS Estatus
FROM @gMaestraSAT@ s
LEFT OUTER JOIN @gMaestra@ g ON g.UUID = s.UUIDSAT AND g.NUM_DOC > 0
WHERE s.NUM_DOC > 0 AND s.OrigenSAT = @ORIGEN
  AND year(CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END) = @ANIO
  AND month(CASE WHEN @PORFECHATIMBRADO = 1 THEN s.FechaTimbradoSAT ELSE s.FechaFacturacionSAT END) = @MES
ORDER BY Fecha, UUID
