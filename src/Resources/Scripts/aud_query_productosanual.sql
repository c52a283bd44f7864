SELECT m.AnioSAT AS Anio, m.MesSAT AS Mes, m.OrigenSAT AS Origen,
       CASE WHEN m.OrigenSAT = 'Proveedores' THEN m.RFCEmisorSAT ELSE m.RFCReceptorSAT END AS RFC,
       CASE WHEN m.OrigenSAT = 'Proveedores' THEN m.RazonSocialEmisorSAT ELSE m.RazonSocialReceptorSAT END AS RazonSocial,
       isnull(d.ClaveProducto, d.noIdentificacion) AS Clave, d.Descripcion AS Producto, d.unidad AS Unidad,
       d.Cantidad AS Cantidad, d.Importe AS Importe
FROM gMaestraSAT m
INNER JOIN gComprobanteSATENC e ON e.IdgMaestraSAT = m.NUM_DOC AND e.NUM_DOC > 0
INNER JOIN gComprobanteSATDET d ON d.NUM_DOC = e.NUM_DOC
WHERE m.NUM_DOC > 0 AND m.AnioSAT = @ANIO AND m.OrigenSAT = @ORIGEN AND m.TipoComprobanteSAT = 'ingreso' AND isnull(m.CanceladoSAT, 0) = 0
