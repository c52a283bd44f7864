CREATE PROCEDURE [dbo].[RPT_USP_GetReciboAuditaNET]
	@gMaestraId INT
AS
SELECT m.UUIDSAT AS UUID, m.RFCEmisorSAT AS RFCEmisor, m.RazonSocialEmisorSAT AS RazonSocialEmisor, m.FechaTimbradoSAT AS FechaTimbrado,
	m.SubtotalSAT AS TotalPercepciones, m.DescuentoSAT AS TotalDeducciones, m.TotalSAT AS NetoPagado, r.*
FROM gMaestraSAT m
JOIN gRecibosSAT r ON r.ClaveNominaSAT = m.ClaveNominaSAT AND r.NUM_DOC > 0
WHERE m.NUM_DOC = @gMaestraId
