-- Tables the batch-close form and its filter lookups read. Plain SQL for SQL Server and SQLite:
-- GUIDs as lowercase text, dates as 'yyyy-MM-ddTHH:mm:ss.fff', BIT as 0/1. On SQL Server run the view as its own batch.
CREATE TABLE Projects (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, ProjectCode NVARCHAR(50), Description NVARCHAR(100));
CREATE TABLE Purchasers (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, StaffCode NVARCHAR(50), Name NVARCHAR(100));
CREATE TABLE Areas (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, AreaCode NVARCHAR(50), Description NVARCHAR(100),
    IsActive BIT NOT NULL DEFAULT 1, AreaType INT NOT NULL DEFAULT 0);
CREATE TABLE Categories (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, CategoryCode NVARCHAR(50), Description NVARCHAR(100));
CREATE TABLE GLAccounts (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, GLAccountCode NVARCHAR(50), Description NVARCHAR(100),
    AccountType NVARCHAR(20));
CREATE TABLE Creditors (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, CompanyCode NVARCHAR(50), CompanyName NVARCHAR(100),
    AreaCode NVARCHAR(50), CategoryCode NVARCHAR(50), ControlAccountCode NVARCHAR(50));
CREATE TABLE PurchaseRequisitions (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, PurchaseRequisitionCode NVARCHAR(50),
    PurchaseRequisitionDate DATETIME, CreditorId UNIQUEIDENTIFIER, CreditorName NVARCHAR(100), ProjectId UNIQUEIDENTIFIER,
    PurchaserId UNIQUEIDENTIFIER, IsClosed BIT NOT NULL DEFAULT 0);
CREATE TABLE PurchaseOrders (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, PurchaseOrderCode NVARCHAR(50),
    PurchaseOrderDate DATETIME, CreditorId UNIQUEIDENTIFIER, CreditorName NVARCHAR(100), ProjectId UNIQUEIDENTIFIER,
    PurchaserId UNIQUEIDENTIFIER, IsClosed BIT NOT NULL DEFAULT 0);
CREATE TABLE GoodsReceivedNotes (Id UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, GoodsReceivedNoteCode NVARCHAR(50),
    GoodsReceivedNoteDate DATETIME, CreditorId UNIQUEIDENTIFIER, CreditorName NVARCHAR(100), ProjectId UNIQUEIDENTIFIER,
    PurchaserId UNIQUEIDENTIFIER, IsClosed BIT NOT NULL DEFAULT 0);
CREATE VIEW VW_Creditors AS
SELECT Id, CompanyCode, CompanyName, AreaCode, CategoryCode, ControlAccountCode FROM Creditors;
