CREATE PROCEDURE [dbo].[usp_AUDITANET_GET_VENTAS_POR_PRODUCTO]
	@FechaInicial DATETIME,
	@FechaFinal DATETIME
AS
SELECT ISNULL(d.noIdentificacion, d.Descripcion) AS Producto, MAX(d.Descripcion) AS Descripcion,
	SUM(d.Cantidad) AS Cantidad, SUM(d.Importe) AS Importe
FROM gComprobanteSATDET d
JOIN gComprobanteSATENC e ON e.NUM_DOC = d.NUM_DOC
JOIN gMaestraSAT m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.OrigenSAT = 'Clientes' AND m.TipoComprobanteSAT = 'ingreso' AND ISNULL(m.CanceladoSAT, 0) = 0
	AND e.FechaTimbradoSAT BETWEEN @FechaInicial AND @FechaFinal
GROUP BY ISNULL(d.noIdentificacion, d.Descripcion)
ORDER BY Importe DESC
