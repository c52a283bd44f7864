CREATE PROCEDURE [dbo].[RPT_USP_GetQRCode]
	@gMaestraId INT
AS
SELECT q.*
FROM dbQRCode q
JOIN gMaestraSAT m ON m.UUIDSAT = q.UUID
WHERE m.NUM_DOC = @gMaestraId
