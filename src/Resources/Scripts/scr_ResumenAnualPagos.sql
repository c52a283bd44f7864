SELECT @INICIALES AS Usuario, @ANIO AS Anio, m.OrigenSAT AS Origen,
       month(CASE WHEN @FECHAPAGO = 'FechaPago' THEN p.FechaPagoSAT WHEN c.TipoFecha = 'Fecha de Facturacion' THEN m.FechaFacturacionSAT ELSE m.FechaTimbradoSAT END) AS Mes,
       COUNT(DISTINCT m.NUM_DOC) AS Comprobantes, COUNT(*) AS Pagos, SUM(CAST(p.MontoSAT AS decimal(18, 2))) AS Monto
FROM gMaestraSAT m
INNER JOIN ComplementosPagosPagoSAT p ON p.OperacionIdSAT = m.NUM_DOC AND p.NUM_DOC > 0
CROSS JOIN (SELECT MAX(TipoFecha) AS TipoFecha FROM gGeneralConfigTableName WHERE NUM_DOC > 0) c
WHERE m.NUM_DOC > 0 AND m.OrigenSAT = @ORIGEN AND isnull(m.CanceladoSAT, 0) = 0
  AND year(CASE WHEN @FECHAPAGO = 'FechaPago' THEN p.FechaPagoSAT WHEN c.TipoFecha = 'Fecha de Facturacion' THEN m.FechaFacturacionSAT ELSE m.FechaTimbradoSAT END) = @ANIO
GROUP BY m.OrigenSAT, month(CASE WHEN @FECHAPAGO = 'FechaPago' THEN p.FechaPagoSAT WHEN c.TipoFecha = 'Fecha de Facturacion' THEN m.FechaFacturacionSAT ELSE m.FechaTimbradoSAT END)
ORDER BY Mes
