CREATE PROCEDURE [dbo].[usp_AUDITANET_GET_COMPRAS_POR_PROVEEDOR]
	@FechaInicial DATETIME,
	@FechaFinal DATETIME
AS
SELECT e.EmisorRFCSAT AS RFC, MAX(e.EmisorRazonSocialSAT) AS RazonSocial, COUNT(*) AS Comprobantes,
	SUM(e.SubtotalSAT) AS Subtotal, SUM(e.TotalSAT) AS Total
FROM @ComprobanteENC e
JOIN gMaestraSAT m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.OrigenSAT = 'Proveedores' AND m.TipoComprobanteSAT = 'ingreso' AND ISNULL(m.CanceladoSAT, 0) = 0
	AND e.FechaTimbradoSAT BETWEEN @FechaInicial AND @FechaFinal
GROUP BY e.EmisorRFCSAT
ORDER BY Total DESC
