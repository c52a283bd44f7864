SELECT c.rfc AS RFC,
       MAX(CASE WHEN m.RFCEmisorSAT = c.rfc THEN m.RazonSocialEmisorSAT ELSE m.RazonSocialReceptorSAT END) AS RazonSocial,
       'clientes' AS Tipo,
       SUM(CASE WHEN e.FechaTimbradoSAT >= @pInit1 AND e.FechaTimbradoSAT <= @pFin1 THEN e.TotalSAT ELSE 0 END) AS TotalPeriodo1,
       SUM(CASE WHEN e.FechaTimbradoSAT >= @pInit2 AND e.FechaTimbradoSAT <= @pFin2 THEN e.TotalSAT ELSE 0 END) AS TotalPeriodo2,
       SUM(CASE WHEN e.FechaTimbradoSAT >= @pInit2 AND e.FechaTimbradoSAT <= @pFin2 THEN e.TotalSAT ELSE 0 END)
     - SUM(CASE WHEN e.FechaTimbradoSAT >= @pInit1 AND e.FechaTimbradoSAT <= @pFin1 THEN e.TotalSAT ELSE 0 END) AS Diferencia
FROM eclient c
INNER JOIN gMaestraSAT m ON m.rfcreceptorsat = c.rfc AND m.NUM_DOC > 0
INNER JOIN @ComprobanteENC e ON e.IdgMaestraSAT = m.NUM_DOC AND e.NUM_DOC > 0
WHERE c.NUM_DOC > 0 AND lower(m.OrigenSAT) = 'clientes' AND isnull(m.CanceladoSAT, 0) = 0
  AND ((e.FechaTimbradoSAT >= @pInit1 AND e.FechaTimbradoSAT <= @pFin1) OR (e.FechaTimbradoSAT >= @pInit2 AND e.FechaTimbradoSAT <= @pFin2))
GROUP BY c.rfc
ORDER BY TotalPeriodo2 DESC
