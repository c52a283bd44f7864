CREATE PROCEDURE [dbo].[GetgMaestra_Auditanet]
	@NUM_DOC INT
AS
SELECT m.*
FROM gMaestraSAT m
INNER JOIN gRecibosSAT r ON r.ClaveNominaSAT = m.ClaveNominaSAT
WHERE r.NUM_DOC = @NUM_DOC AND m.NUM_DOC > 0
