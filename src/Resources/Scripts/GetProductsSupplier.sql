SELECT D.noIdentificacion, D.ClaveProdServ, D.Descripcion, D.unidad, SUM(D.Cantidad) AS Cantidad, SUM(D.Importe) AS Importe
FROM gComprobanteSATENC E
INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = E.NUM_DOC
INNER JOIN gMaestraSAT M ON M.NUM_DOC = E.IdgMaestraSAT
WHERE M.RFCEmisorSAT = @RFC AND M.OrigenSAT = 'Proveedores' AND M.TipoComprobanteSAT = 'ingreso' AND isnull(M.CanceladoSAT, 0) = 0
GROUP BY D.noIdentificacion, D.ClaveProdServ, D.Descripcion, D.unidad
ORDER BY SUM(D.Importe) DESC
