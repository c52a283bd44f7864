CREATE PROCEDURE [dbo].[GetPercepciones_Auditanet]
	@NUM_DOC INT
AS
SELECT d.Descripcion AS Concepto, d.Importe
FROM gComprobanteSATDET d
INNER JOIN gRecibosSAT r ON r.ComprobanteIdSAT = d.NUM_DOC
WHERE r.NUM_DOC = @NUM_DOC
ORDER BY d.CONT_DET
