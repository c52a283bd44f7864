SELECT @INICIALES AS Usuario, AnioSAT AS Anio, MesSAT AS Mes, OrigenSAT AS Origen,
       CASE WHEN OrigenSAT = 'Proveedores' THEN RFCEmisorSAT ELSE RFCReceptorSAT END AS RFC,
       CASE WHEN OrigenSAT = 'Proveedores' THEN RazonSocialEmisorSAT ELSE RazonSocialReceptorSAT END AS RazonSocial,
       COUNT(*) AS Comprobantes, SUM(CASE WHEN isnull(CanceladoSAT, 0) = 0 THEN 0 ELSE 1 END) AS Cancelados,
       SUM(SubtotalSAT) AS Subtotal, SUM(DescuentoSAT) AS Descuento, SUM(IvaSAT) AS IVA, SUM(TotalSAT) AS Total
FROM gMaestraSAT
WHERE NUM_DOC > 0 AND AnioSAT = @ANIO AND CASE MesSAT WHEN 'Enero' THEN 1 WHEN 'Febrero' THEN 2 WHEN 'Marzo' THEN 3 WHEN 'Abril' THEN 4 WHEN 'Mayo' THEN 5 WHEN 'Junio' THEN 6 WHEN 'Julio' THEN 7 WHEN 'Agosto' THEN 8 WHEN 'Septiembre' THEN 9 WHEN 'Octubre' THEN 10 WHEN 'Noviembre' THEN 11 WHEN 'Diciembre' THEN 12 END = @MES AND OrigenSAT = @ORIGEN
  AND (@CANCELADOS = 1 OR isnull(CanceladoSAT, 0) = 0)
GROUP BY AnioSAT, MesSAT, OrigenSAT,
         CASE WHEN OrigenSAT = 'Proveedores' THEN RFCEmisorSAT ELSE RFCReceptorSAT END,
         CASE WHEN OrigenSAT = 'Proveedores' THEN RazonSocialEmisorSAT ELSE RazonSocialReceptorSAT END
ORDER BY Total DESC
