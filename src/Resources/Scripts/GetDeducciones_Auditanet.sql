CREATE PROCEDURE [dbo].[GetDeducciones_Auditanet]
	@NUM_DOC INT
AS
SELECT d.Descripcion AS Concepto, d.DescuentoConcepto AS Importe
FROM gComprobanteSATDET d
INNER JOIN gRecibosSAT r ON r.ComprobanteIdSAT = d.NUM_DOC
WHERE r.NUM_DOC = @NUM_DOC AND d.DescuentoConcepto > 0
ORDER BY d.CONT_DET
