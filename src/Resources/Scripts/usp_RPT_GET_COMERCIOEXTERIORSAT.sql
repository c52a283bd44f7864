CREATE PROCEDURE [dbo].[usp_RPT_GET_COMERCIOEXTERIORSAT]
	@gMaestraId INT
AS
SELECT c.TipoOperacionSAT, c.ClaveDePedimentoSAT, c.IncotermSAT, c.TipoCambioUSDSAT, c.TotalUSDSAT,
	g.NoIdentificacionSAT, g.FraccionArancelariaSAT, g.CantidadAduanaSAT, g.UnidadAduanaSAT, g.ValorUnitarioAduanaSAT, g.ValorDolaresSAT
FROM dbCOMEXT c
LEFT JOIN dbMERC g ON g.OperacionIdSAT = c.NUM_DOC AND g.NUM_DOC > 0
WHERE c.NUM_DOC > 0 AND c.OperacionIdSAT = @gMaestraId
