CREATE PROCEDURE [dbo].[SP_RPT_AuditaNET_Comprobantes]
	@gMaestraId INT
AS
SELECT e.*, m.TipoComprobanteSAT AS TipoComprobante, m.OrigenSAT AS Origen, m.MonedaSAT AS Moneda,
	m.MetodoDePagoSAT AS MetodoDePago, m.LugarExpedicionSAT AS LugarExpedicion, m.VersionSAT AS Version
FROM gComp e
JOIN gMSA m ON m.NUM_DOC = e.IdgMaestraSAT
WHERE e.NUM_DOC > 0 AND m.NUM_DOC = @gMaestraId
