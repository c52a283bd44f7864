CREATE PROCEDURE [dbo].[usp_AUDITANET_GET_VENTAS_TOTALES]
	@ANIO INT
AS
SELECT m.MesSAT AS Mes, COUNT(*) AS Comprobantes, SUM(e.SubtotalSAT) AS Subtotal, SUM(e.TotalSAT) AS Total
FROM @ComprobanteENC e
JOIN gMaestraSAT m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.OrigenSAT = 'Clientes' AND m.TipoComprobanteSAT = 'ingreso' AND ISNULL(m.CanceladoSAT, 0) = 0
	AND m.AnioSAT = @ANIO
GROUP BY m.MesSAT
ORDER BY MIN(m.FechaTimbradoSAT)
