CREATE PROCEDURE [dbo].[SP_Audi_ReportesPaper]
	@FHAINI DATETIME,
	@FHAFIN DATETIME,
	@CampoFecha VARCHAR(50),
	@RFCBusqueda VARCHAR(20),
	@UUIDBusqueda VARCHAR(50),
	@NumRegistroBusqueda VARCHAR(50),
	@Tipo VARCHAR(10),
	@Usuario VARCHAR(100) = '',
	@TIPOUUID VARCHAR(10) = '',
	@TIPOREGBUS VARCHAR(10) = ''
AS
SELECT @Usuario AS Usuario, p.DocumentCode, p.CompanyRFC, p.CompanyName,
	CASE WHEN p.DocumentCode = 'AR' THEN p.CustomerRFC ELSE p.VendorRFC END AS RFC,
	CASE WHEN p.DocumentCode = 'AR' THEN p.CustomerName ELSE p.VendorName END AS Nombre,
	p.CfdiUUID, p.CfdiMontoTotal, p.CfdiMoneda, p.CfdiNumRegistroSAP, p.CfdiFechaRegistroSAP,
	p.PaymentUUID, p.PaymentMontoTotal, p.PaymentNumRegistroSAP, p.PaymentFechaRegistroSAP,
	s.TotalSAT, s.CanceladoSAT, d.ImpPagadoSAT, g.FechaPagoSAT
FROM TEMP_MaestraPaper p
LEFT JOIN gMaestraSAT s ON s.UUIDSAT = p.CfdiUUID AND s.NUM_DOC > 0
LEFT JOIN DocRel d ON d.IdDocumentoSAT = p.CfdiUUID AND d.NUM_DOC > 0
LEFT JOIN PagosPago g ON g.NUM_DOC = d.OperacionIdSAT
WHERE p.NUM_DOC > 0
	AND CASE @CampoFecha WHEN 'CfdiFechaRegistroSAP' THEN p.CfdiFechaRegistroSAP WHEN 'PaymentFechaRegistroSAP' THEN p.PaymentFechaRegistroSAP ELSE p.ReceptionDate END BETWEEN @FHAINI AND @FHAFIN
	AND (ISNULL(@Tipo, '') = '' OR p.DocumentCode = @Tipo)
	AND (ISNULL(@RFCBusqueda, '') = '' OR @RFCBusqueda IN (p.CustomerRFC, p.VendorRFC))
	AND (ISNULL(@UUIDBusqueda, '') = '' OR @UUIDBusqueda = CASE @TIPOUUID WHEN 'Pago' THEN p.PaymentUUID ELSE p.CfdiUUID END)
	AND (ISNULL(@NumRegistroBusqueda, '') = '' OR @NumRegistroBusqueda = CASE @TIPOREGBUS WHEN 'Pago' THEN p.PaymentNumRegistroSAP ELSE p.CfdiNumRegistroSAP END)
