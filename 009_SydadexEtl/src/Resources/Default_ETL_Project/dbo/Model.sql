CREATE TABLE dbo.DimCustomer (CustomerId int NOT NULL PRIMARY KEY, Name nvarchar(100), City nvarchar(100), InsertDate datetime, UpdateDate datetime)
GO
CREATE TABLE dbo.FactSales (SaleId int NOT NULL PRIMARY KEY, CustomerId int REFERENCES dbo.DimCustomer (CustomerId), SaleDate date, Amount decimal(18, 2), InsertDate datetime)
GO
CREATE VIEW dbo.SalesByCity AS SELECT c.City, sum(s.Amount) AS Amount FROM dbo.FactSales s INNER JOIN dbo.DimCustomer c ON c.CustomerId = s.CustomerId GROUP BY c.City
GO
