SELECT @INICIALES AS Usuario, AnioSAT AS Anio, MesSAT AS Mes, OrigenSAT AS Origen, UUIDSAT AS UUID, SerieSAT AS Serie, FolioSAT AS Folio,
       RFCEmisorSAT AS RFCEmisor, RazonSocialEmisorSAT AS RazonSocialEmisor, RFCReceptorSAT AS RFCReceptor, RazonSocialReceptorSAT AS RazonSocialReceptor,
       FechaTimbradoSAT AS FechaTimbrado, FechaCancelacionSAT AS FechaCancelacion, TotalSAT AS Total
FROM gMaestraSAT
WHERE NUM_DOC > 0 AND AnioSAT = @ANIO AND CASE MesSAT WHEN 'Enero' THEN 1 WHEN 'Febrero' THEN 2 WHEN 'Marzo' THEN 3 WHEN 'Abril' THEN 4 WHEN 'Mayo' THEN 5 WHEN 'Junio' THEN 6 WHEN 'Julio' THEN 7 WHEN 'Agosto' THEN 8 WHEN 'Septiembre' THEN 9 WHEN 'Octubre' THEN 10 WHEN 'Noviembre' THEN 11 WHEN 'Diciembre' THEN 12 END = @MES AND OrigenSAT = @ORIGEN AND CanceladoSAT = 1
ORDER BY FechaCancelacionSAT, UUIDSAT
