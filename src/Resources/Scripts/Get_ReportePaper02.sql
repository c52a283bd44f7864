CREATE PROCEDURE [dbo].[SP_Aud_PaperComparativo02]
	@FHAINI DATETIME,
	@FHAFIN DATETIME,
	@STATUS VARCHAR(10),
	@TIPO VARCHAR(10),
	@CampoFecha VARCHAR(50)
AS
SELECT p.DocumentCode, p.CompanyRFC, p.CfdiUUID, p.CfdiMontoTotal, p.CfdiNumRegistroSAP, p.PaymentUUID, p.PaymentMontoTotal,
	s.UUIDSAT, s.TotalSAT, sp.UUIDSAT AS PagoUUIDSAT,
	CASE WHEN s.NUM_DOC IS NULL OR s.TotalSAT <> p.CfdiMontoTotal THEN 2 ELSE 1 END AS Estatus
FROM MaestraSAP p
LEFT JOIN gMaestraSAT s ON s.UUIDSAT = p.CfdiUUID AND s.NUM_DOC > 0
LEFT JOIN gMaestraSAT sp ON sp.UUIDSAT = p.PaymentUUID AND sp.NUM_DOC > 0
WHERE p.NUM_DOC > 0
	AND CASE @CampoFecha WHEN 'CfdiFechaRegistroSAP' THEN p.CfdiFechaRegistroSAP WHEN 'PaymentFechaRegistroSAP' THEN p.PaymentFechaRegistroSAP ELSE p.ReceptionDate END BETWEEN @FHAINI AND @FHAFIN
	AND (ISNULL(@TIPO, '') = '' OR p.DocumentCode = @TIPO)
	AND CAST(@STATUS AS INT) IN (0, CASE WHEN s.NUM_DOC IS NULL OR s.TotalSAT <> p.CfdiMontoTotal THEN 2 ELSE 1 END)
