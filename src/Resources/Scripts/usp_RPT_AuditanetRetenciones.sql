CREATE PROCEDURE [dbo].[usp_RPT_AuditanetRetenciones]
	@gMaestraId INT
AS
SELECT impuesto AS Impuesto, importe AS Importe FROM Aud_IR WHERE NUM_DOC > 0 AND IdComprobante = @gMaestraId
