CREATE PROCEDURE [dbo].[GetComprobante_Auditanet]
	@NUM_DOC INT
AS
SELECT e.*
FROM gComprobanteSATENC e
INNER JOIN gRecibosSAT r ON r.ComprobanteIdSAT = e.NUM_DOC
WHERE r.NUM_DOC = @NUM_DOC
