CREATE PROCEDURE [dbo].[SP_AUD_GETIMPUESTOSXCOMPROBANTE]
	@gMaestraId INT
AS
SELECT 'Traslado' AS Tipo, impuesto AS Impuesto, importe AS Importe FROM Aud_ImpuestosTraslados WHERE NUM_DOC > 0 AND IdComprobante = @gMaestraId
UNION ALL
SELECT 'Retencion', impuesto, importe FROM Aud_ImpuestosRetenciones WHERE NUM_DOC > 0 AND IdComprobante = @gMaestraId
