-- Creates the tables of the warehouse.
CREATE TABLE dbo.NewTable (Id int NOT NULL PRIMARY KEY, Name nvarchar(100), InsertDate datetime, UpdateDate datetime)
GO
