CREATE PROCEDURE [dbo].[usp_RPT_GET_FACTURABYPAGOSSAT]
	@gMaestraId INT
AS
SELECT d.IdDocumentoSAT AS UUID, f.SerieSAT, f.FolioSAT, f.FechaTimbradoSAT, f.TotalSAT,
	d.NumParcialidadSAT, d.ImpPagadoSAT, d.ImpSaldoInsolutoSAT
FROM PAGPAGSAT p
JOIN PAGDOCRELSAT d ON d.OperacionIdSAT = p.NUM_DOC AND d.NUM_DOC > 0
LEFT JOIN GMAESTRASAT f ON f.UUIDSAT = d.IdDocumentoSAT AND f.NUM_DOC > 0
WHERE p.NUM_DOC > 0 AND p.OperacionIdSAT = @gMaestraId
