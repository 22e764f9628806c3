-- Back end database (SQLite): the tables that the AJAX back end reads and writes, and their seed rows.
-- Quotes, depth, orders and trades stand in for what the market feed and the order gateway fill in production.
CREATE TABLE tblUser(nUserCode INTEGER PRIMARY KEY, sUserId TEXT, sGroupId TEXT, sPassword TEXT, sMobileNo TEXT, nBannedScripCheck INTEGER, nCipherValidity INTEGER);
INSERT INTO tblUser VALUES(1, 'DEMO', 'HO', 'UHi0vb0uFm4TxqSvrb5elA==$dp0hVQ3jFGn/5q6rBsRayJjzHjTqvvjGf5/40fvDPHE=', '9876543210', 1, 5);
INSERT INTO tblUser VALUES(2, 'OTHER', 'HO', 'VLOTnvTlqtOSd8EG+ss9/w==$aNgkUryRP54gqGTjsYL7Vcj6WEE/EOUO4nukWbuvIxk=', '9123456780', 0, 5);

CREATE TABLE tblMarketStatus(nStatusId INTEGER PRIMARY KEY, sStatus TEXT);
INSERT INTO tblMarketStatus VALUES(1, 'Open'), (2, 'Open'), (3, 'Open'), (4, 'Normal Market Open'), (5, 'Pre-open Closed'), (7, 'Open'),
  (9, 'Normal Market Open'), (11, ''), (13, 'Closed'), (15, ''), (16, 'Open'), (17, ''), (18, 'Closed'), (19, 'Open'), (20, ''),
  (21, 'Open'), (25, ''), (33, 'Call Auction Closed'), (100, '15:30:00');

CREATE TABLE tblScripMaster(nMarketSegmentId INTEGER, nToken INTEGER, sSymbol TEXT, sSecurityDesc TEXT, sISINCode TEXT, sInstrument TEXT,
  sExpiryDate TEXT, sOptionType TEXT, nStrikePrice REAL, nMSX INTEGER, nSPOS INTEGER, nPreOpen INTEGER, nBanned INTEGER);
INSERT INTO tblScripMaster VALUES(1, 22, 'ACC', 'ACC LIMITED', 'INE012A01025', 'EQUITY', '', '', 0, 1, 0, 1, 0),
  (1, 2885, 'RELIANCE', 'RELIANCE INDUSTRIES LTD', 'INE002A01018', 'EQUITY', '', '', 0, 0, 1, 0, 0),
  (1, 2031, 'M&M', 'MAHINDRA & MAHINDRA LTD', 'INE101A01026', 'EQUITY', '', '', 0, 1, 1, 1, 0),
  (2, 35001, 'NIFTY', 'NIFTY 31DEC2026 FUT', '', 'FUTIDX', '31DEC2026', 'XX', 0, 0, 0, 0, 0),
  (2, 35002, 'RELIANCE', 'RELIANCE 31DEC2026 CE 1300', '', 'OPTSTK', '31DEC2026', 'CE', 1300, 0, 0, 0, 1);

CREATE TABLE tblQuote(nMarketSegmentId INTEGER, nToken INTEGER, nLTP REAL, nOpen REAL, nHigh REAL, nLow REAL, nClose REAL, nVolume INTEGER);
INSERT INTO tblQuote VALUES(1, 22, 2250.5, 2240, 2262, 2231, 2249.5, 154300), (1, 2885, 1290.1, 1282, 1295.4, 1279, 1284.6, 8123400),
  (1, 2031, 3050.25, 3012, 3061, 3008.5, 3015.75, 912000), (2, 35001, 24380.4, 24300, 24410, 24250.1, 24288.5, 1250000),
  (2, 35002, 18.35, 16.4, 19.1, 15.95, 16.2, 440500);

CREATE TABLE tblBestFive(nMarketSegmentId INTEGER, nToken INTEGER, nLevel INTEGER, nBuyQty INTEGER, nBuyPrice REAL, nSellPrice REAL, nSellQty INTEGER);
WITH RECURSIVE lv(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM lv WHERE n < 5)
INSERT INTO tblBestFive SELECT nMarketSegmentId, nToken, n, 100 * n + nToken % 97, round(nLTP - 0.05 * n, 2), round(nLTP + 0.05 * n, 2), 150 * n + nToken % 89 FROM tblQuote, lv;

CREATE VIEW vwMarketWatch AS SELECT s.nMarketSegmentId AS "1", s.nToken AS "7", s.sInstrument AS "29", s.sSymbol AS "31", s.sExpiryDate AS "33",
  s.sOptionType AS "34", s.nStrikePrice AS "35", s.sSecurityDesc AS "1001", b.nBuyQty AS "2", b.nBuyPrice AS "3", b.nSellPrice AS "5", b.nSellQty AS "6",
  q.nLTP AS "8", q.nOpen AS "73", q.nHigh AS "74", q.nLow AS "75", q.nClose AS "76", q.nVolume AS "79"
  FROM tblScripMaster s LEFT JOIN tblQuote q ON q.nMarketSegmentId = s.nMarketSegmentId AND q.nToken = s.nToken
  LEFT JOIN tblBestFive b ON b.nMarketSegmentId = s.nMarketSegmentId AND b.nToken = s.nToken AND b.nLevel = 1;

CREATE TABLE tblReferenceRate(nMarketSegmentId INTEGER, nToken INTEGER, nReferenceRate REAL);
INSERT INTO tblReferenceRate VALUES(1, 22, 2248), (1, 2885, 1288.4), (2, 35001, 24390);

CREATE TABLE tblIndex(nToken INTEGER, sIndexName TEXT, nIndexValue REAL, nPrevClose REAL);
INSERT INTO tblIndex VALUES(26000, 'NIFTY 50', 24350.55, 24210.1), (26009, 'NIFTY BANK', 52100.3, 52500), (26017, 'INDIA VIX', 14.25, 14.8), (1, 'SENSEX', 80200.1, 80010);
CREATE TABLE tblUserIndices(nUserCode INTEGER, nSequence INTEGER, sIndexName TEXT, nToken INTEGER);
INSERT INTO tblUserIndices VALUES(1, 1, 'NIFTY 50', 26000), (1, 2, 'NIFTY BANK', 26009);

CREATE TABLE tblBhavCopy(nMarketSegmentId INTEGER, nToken INTEGER, sTradeDate TEXT, nOpen REAL, nHigh REAL, nLow REAL, nClose REAL, nPrevClose REAL, nVolume INTEGER);
INSERT INTO tblBhavCopy VALUES(1, 22, '2026-12-10', 2231, 2255, 2220.5, 2249.5, 2230, 132000), (1, 2885, '2026-12-10', 1280, 1289, 1271.2, 1284.6, 1279.9, 7650000),
  (2, 35001, '2026-12-10', 24200, 24320, 24150, 24288.5, 24190, 1100000);

CREATE TABLE tblMarginPlus(nMarketSegmentId INTEGER, sProductType TEXT, nMarginPercent REAL, nTriggerPercent REAL);
INSERT INTO tblMarginPlus VALUES(1, 'MP', 20, 2), (2, 'MP', 10, 1);

CREATE TABLE tblChart(nMarketSegmentId INTEGER, nToken INTEGER, sTime TEXT, nPrice REAL, nVolume INTEGER);
INSERT INTO tblChart VALUES(1, 22, '09:15', 2241, 1200), (1, 22, '09:30', 2246.5, 800), (1, 2885, '09:15', 1285, 5000), (1, 2885, '09:30', 1287.2, 3000);

CREATE TABLE tblTemplate(nTemplateId INTEGER PRIMARY KEY, sTemplateName TEXT, sColumnIds TEXT, sColumnNames TEXT, nSortColumnId INTEGER);
INSERT INTO tblTemplate VALUES(100, 'Default', '31,1001,8,2,3,5,6,73,74,75,76,79', 'Symbol,Name,LTP,Buy Qty,Buy Price,Sell Price,Sell Qty,Open,High,Low,Close,Volume', 31),
  (101, 'Compact', '31,33,8,79', 'Symbol,Expiry,LTP,Volume', 8);
CREATE TABLE tblProfile(nProfileId INTEGER PRIMARY KEY, nUserCode INTEGER, sProfileName TEXT, nTemplateId INTEGER, nSequence INTEGER, nDefault INTEGER);
INSERT INTO tblProfile VALUES(1, 1, 'Equity', 100, 1, 1), (2, 1, 'Derivatives', 101, 2, 0), (3, 1, 'Watch', 100, 3, 0), (4, 2, 'Other', 100, 1, 1);
CREATE TABLE tblProfileScrip(nProfileId INTEGER, nSequence INTEGER, nMarketSegmentId INTEGER, nToken INTEGER);
INSERT INTO tblProfileScrip VALUES(1, 1, 1, 22), (1, 2, 1, 2885), (2, 1, 2, 35001), (2, 2, 2, 35002), (3, 1, 1, 2031), (4, 1, 1, 22);

CREATE TABLE tblOrder(nOrderNo INTEGER, nUserCode INTEGER, sSymbol TEXT, sBuySell TEXT, nQuantity INTEGER, nPrice REAL, sStatus TEXT);
INSERT INTO tblOrder VALUES(1001, 1, 'ACC', 'B', 10, 2250.5, 'Pending'), (1002, 1, 'RELIANCE', 'S', 5, 1290, 'Executed'),
  (1003, 1, 'M&M', 'B', 2, 3050, 'Cancelled'), (1004, 2, 'NIFTY', 'B', 50, 24380, 'Executed');
CREATE TABLE tblTrade(nTradeNo INTEGER, nOrderNo INTEGER, nUserCode INTEGER, sSymbol TEXT, sBuySell TEXT, nQuantity INTEGER, nPrice REAL);
INSERT INTO tblTrade VALUES(5001, 1002, 1, 'RELIANCE', 'S', 5, 1290), (5002, 1004, 2, 'NIFTY', 'B', 50, 24380);

CREATE TABLE tblSOR(nMarketSegmentId INTEGER, nToken INTEGER, sExpiryDate TEXT, sScripDetails TEXT, sScripDescription TEXT);
INSERT INTO tblSOR VALUES(1, 22, '', 'NSE:22;BSE:500410', 'ACC LIMITED EQ'), (1, 2885, '', 'NSE:2885;BSE:500325', 'RELIANCE INDUSTRIES LTD EQ');
CREATE TABLE tblSOROrder(nUserCode INTEGER, nSOROrderNo INTEGER);
INSERT INTO tblSOROrder VALUES(1, 7001), (1, 7005), (2, 7100);

CREATE TABLE tblDPMaster(sDPId TEXT, sDPName TEXT, nStatus INTEGER);
INSERT INTO tblDPMaster VALUES('IN300126', 'HDFC BANK LTD', 1), ('IN300214', 'ICICI BANK LTD', 1), ('12010600', 'ANGEL ONE LTD', 1), ('IN300999', 'HDFC SECURITIES OLD', 0);

CREATE TABLE tblAlert(nAlertId INTEGER PRIMARY KEY, sUserId TEXT, nParameterId INTEGER, nOperatorId INTEGER, nValueParameterId INTEGER, nNumber REAL,
  nMarketSegmentId INTEGER, nToken INTEGER, nPredefinedId INTEGER);
INSERT INTO tblAlert VALUES(7, 'DEMO', 1, 1, 0, 2300, 1, 22, 0), (8, 'DEMO', 1, 1, 3, 5, 1, 2885, 1);
CREATE TABLE tblPredefinedAlert(nPredefinedId INTEGER PRIMARY KEY, nParameterId INTEGER, nValueParameterId INTEGER, nOperatorId INTEGER);
INSERT INTO tblPredefinedAlert VALUES(1, 1, 3, 1);

CREATE TABLE tblNoticeStatus(sUserId TEXT, sGroupId TEXT, nNoticeId INTEGER, nStatus INTEGER, sClientIP TEXT, nFromProduct INTEGER, sCreatedOn TEXT);
