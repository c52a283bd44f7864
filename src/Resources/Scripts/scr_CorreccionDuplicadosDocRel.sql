UPDATE DocRel SET NUM_DOC = NUM_DOC * -1
WHERE NUM_DOC > 0 AND EXISTS (SELECT 1 FROM DocRel d
    INNER JOIN PagosPago p ON p.NUM_DOC = d.OperacionIdSAT
    INNER JOIN PagosPago pp ON pp.OperacionIdSAT = p.OperacionIdSAT
    WHERE d.NUM_DOC > 0 AND pp.NUM_DOC = DocRel.OperacionIdSAT AND d.NUM_DOC < DocRel.NUM_DOC
      AND d.IdDocumentoSAT = DocRel.IdDocumentoSAT AND isnull(d.NumParcialidadSAT, '') = isnull(DocRel.NumParcialidadSAT, '')
      AND d.ImpPagadoSAT = DocRel.ImpPagadoSAT)
