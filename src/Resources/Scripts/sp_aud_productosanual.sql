CREATE PROCEDURE [dbo].[SP_AUD_RESUMENPRODUCTOSANUAL]
	@ORIGEN VARCHAR(50),
	@ANIO INT
AS
SELECT ISNULL(d.noIdentificacion, d.Descripcion) AS Producto, MAX(d.Descripcion) AS Descripcion, m.MesSAT AS Mes,
	SUM(d.Cantidad) AS Cantidad, SUM(d.Importe) AS Importe
FROM gComprobanteSATDET d
JOIN gComprobanteSATENC e ON e.NUM_DOC = d.NUM_DOC
JOIN gMaestraSAT m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.OrigenSAT = @ORIGEN AND m.AnioSAT = @ANIO AND m.TipoComprobanteSAT = 'ingreso' AND ISNULL(m.CanceladoSAT, 0) = 0
GROUP BY ISNULL(d.noIdentificacion, d.Descripcion), m.MesSAT
ORDER BY Producto, MIN(m.FechaTimbradoSAT)
