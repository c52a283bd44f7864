CREATE PROCEDURE [dbo].[RPT_USP_GetDeduccionesAuditaNET]
	@gMaestraId INT
AS
SELECT d.Descripcion AS Concepto, d.DescuentoConcepto AS Importe
FROM gComprobanteSATENC e
JOIN gComprobanteSATDET d ON d.NUM_DOC = e.NUM_DOC
WHERE e.NUM_DOC > 0 AND e.IdgMaestraSAT = @gMaestraId AND d.DescuentoConcepto > 0
