SELECT @INICIALES AS Usuario, AnioSAT AS Anio, CASE MesSAT WHEN 'Enero' THEN 1 WHEN 'Febrero' THEN 2 WHEN 'Marzo' THEN 3 WHEN 'Abril' THEN 4 WHEN 'Mayo' THEN 5 WHEN 'Junio' THEN 6 WHEN 'Julio' THEN 7 WHEN 'Agosto' THEN 8 WHEN 'Septiembre' THEN 9 WHEN 'Octubre' THEN 10 WHEN 'Noviembre' THEN 11 WHEN 'Diciembre' THEN 12 END AS NumMes, MesSAT AS Mes,
       COUNT(*) AS Comprobantes, SUM(SubtotalSAT) AS Subtotal, SUM(DescuentoSAT) AS Descuento, SUM(IvaSAT) AS IVA, SUM(TotalSAT) AS Total
FROM gMaestraSAT
WHERE NUM_DOC > 0 AND AnioSAT = @ANIO AND OrigenSAT = @ORIGEN AND isnull(CanceladoSAT, 0) = 0
GROUP BY AnioSAT, MesSAT
ORDER BY NumMes
