CREATE PROCEDURE [dbo].[usp_TruncateTable]
	@TableName NVARCHAR(128)
AS
EXEC ('TRUNCATE TABLE [dbo].[' + @TableName + ']')
