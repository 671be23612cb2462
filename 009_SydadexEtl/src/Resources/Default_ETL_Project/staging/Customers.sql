CREATE TABLE staging.Customers (CustomerId int NOT NULL, Name nvarchar(100), City nvarchar(100))
GO
CREATE TABLE staging.Sales (SaleId int NOT NULL, CustomerId int, SaleDate date, Amount decimal(18, 2))
GO
