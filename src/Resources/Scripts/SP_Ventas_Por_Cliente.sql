CREATE PROCEDURE [dbo].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE]
	@FechaInicial DATETIME,
	@FechaFinal DATETIME
AS
SELECT e.ReceptorRFCSAT AS RFC, MAX(e.ReceptorRazonSocialSAT) AS RazonSocial, COUNT(*) AS Comprobantes,
	SUM(e.SubtotalSAT) AS Subtotal, SUM(e.TotalSAT) AS Total
FROM @ComprobanteENC e
JOIN gMaestraSAT m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.OrigenSAT = 'Clientes' AND m.TipoComprobanteSAT = 'ingreso' AND ISNULL(m.CanceladoSAT, 0) = 0
	AND e.FechaTimbradoSAT BETWEEN @FechaInicial AND @FechaFinal
GROUP BY e.ReceptorRFCSAT
ORDER BY Total DESC
