-- Loads the tables of the warehouse from the source.
INSERT INTO dbo.NewTable (Id, Name, InsertDate) SELECT Id, Name, getdate() FROM staging.NewTable
GO
