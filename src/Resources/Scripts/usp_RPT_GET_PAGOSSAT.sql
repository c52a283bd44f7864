CREATE PROCEDURE [dbo].[usp_RPT_GET_PAGOSSAT]
	@gMaestraId INT
AS
SELECT m.UUIDSAT AS UUID, p.FechaPagoSAT, p.FormaDePagoPSAT, p.MonedaPSAT, p.MontoSAT, p.NumOperacionSAT,
	d.IdDocumentoSAT, d.SerieSAT, d.FolioSAT, d.NumParcialidadSAT, d.ImpSaldoAntSAT, d.ImpPagadoSAT, d.ImpSaldoInsolutoSAT
FROM gMaestraSAT m
JOIN PAGPAGSAT p ON p.OperacionIdSAT = m.NUM_DOC AND p.NUM_DOC > 0
JOIN PAGDOCRELSAT d ON d.OperacionIdSAT = p.NUM_DOC AND d.NUM_DOC > 0
WHERE m.NUM_DOC = @gMaestraId
