SELECT E.NUM_DOC, M.SerieSAT, M.FolioSAT, M.UUIDSAT, M.FechaFacturacionSAT, M.FechaTimbradoSAT, M.RazonSocialReceptorSAT,
       M.SubtotalSAT, M.IvaSAT, M.TotalSAT, M.MonedaSAT
FROM @COMPROBANTEENC E
INNER JOIN gMaestraSAT M ON M.NUM_DOC = E.IdgMaestraSAT
WHERE M.RFCReceptorSAT = @RFC AND M.OrigenSAT = 'Clientes' AND isnull(M.CanceladoSAT, 0) = 0
ORDER BY M.FechaFacturacionSAT
