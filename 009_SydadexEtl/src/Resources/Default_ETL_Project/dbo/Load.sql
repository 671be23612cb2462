INSERT INTO dbo.DimCustomer (CustomerId, Name, City, InsertDate) SELECT CustomerId, Name, City, getdate() FROM {SourceDatabase}.staging.Customers
GO
INSERT INTO dbo.FactSales (SaleId, CustomerId, SaleDate, Amount, InsertDate) SELECT SaleId, CustomerId, SaleDate, Amount, getdate() FROM staging.Sales
GO
