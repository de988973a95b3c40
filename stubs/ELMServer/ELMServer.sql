-- Stand-in for the ELM server's database: the tables and views the ELM parts' queries use, in
-- SQLite. Dates are kept as text yyyy-MM-dd HH:mm:ss (date columns carry no type, so a number
-- written to one stays a number until its trigger turns it into a date, as SQL Server does with a
-- float written to a datetime: days from 1900-01-01). Text compares without case, as SQL Server's
-- default collation does.

CREATE TABLE PELVAVIOComputers (
    PELVAVIOComputerIdx INTEGER PRIMARY KEY,
    PELVAVIOComputer TEXT NOT NULL COLLATE NOCASE UNIQUE
);

CREATE VIEW TNTComputers AS
    SELECT PELVAVIOComputerIdx AS TNTComputerIdx, PELVAVIOComputer FROM PELVAVIOComputers;

CREATE TABLE PELVAVIOInventory (
    PELVAVIOInventoryIdx INTEGER PRIMARY KEY,
    PELVAVIOComputerIdx INTEGER NOT NULL REFERENCES PELVAVIOComputers,
    PELVAVIOProductName TEXT COLLATE NOCASE,
    PELVAVIOProductPublisher TEXT COLLATE NOCASE,
    PELVAVIOProductVersion TEXT COLLATE NOCASE,
    PELVAVIOProductInstallDate,
    PELVAVIOProductUninstallDate,
    PELVAVIOIsOS INTEGER NOT NULL DEFAULT 0,
    TNTIsOS INTEGER GENERATED ALWAYS AS (PELVAVIOIsOS)
);

CREATE TABLE PELVAVIOOutage (
    PELVAVIOOutageIdx INTEGER PRIMARY KEY,
    PELVAVIOInventoryIdx INTEGER NOT NULL REFERENCES PELVAVIOInventory,
    PELVAVIOStartTime,
    PELVAVIOStopTime,
    PELVAVIODuration INTEGER,
    PELVAVIOReason TEXT COLLATE NOCASE
);

-- Type: E error, W warning, I information, S success audit, F failure audit.
CREATE TABLE PELVAVIOEvents (
    PELVAVIOIndex TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    PELVAVIOType TEXT COLLATE NOCASE,
    PELVAVIOTimeGenerated,
    PELVAVIOTimeReceived,
    PELVAVIOComputer TEXT COLLATE NOCASE,
    PELVAVIOLog TEXT COLLATE NOCASE,
    PELVAVIOSource TEXT COLLATE NOCASE,
    PELVAVIOCategory TEXT COLLATE NOCASE,
    PELVAVIOEventId INTEGER,
    PELVAVIOUserName TEXT COLLATE NOCASE,
    PELVAVIOMessage TEXT COLLATE NOCASE
);

CREATE VIEW PELVAVIOEventsView AS SELECT * FROM PELVAVIOEvents;

-- Status: 0 open, 1 closed.
CREATE TABLE PELVAVIOAlerts (
    PELVAVIOIndex TEXT PRIMARY KEY COLLATE NOCASE DEFAULT (lower(hex(randomblob(16)))),
    PELVAVIOType TEXT COLLATE NOCASE,
    PELVAVIOTimeGenerated,
    PELVAVIOTimeReceived,
    PELVAVIOComputer TEXT COLLATE NOCASE,
    PELVAVIOLog TEXT COLLATE NOCASE,
    PELVAVIOSource TEXT COLLATE NOCASE,
    PELVAVIOCategory TEXT COLLATE NOCASE,
    PELVAVIOEventId INTEGER,
    PELVAVIOUserName TEXT COLLATE NOCASE,
    PELVAVIOMessage TEXT COLLATE NOCASE,
    PELVAVIOStatus INTEGER NOT NULL DEFAULT 0
);

CREATE VIEW PELVAVIOAlertsView AS SELECT * FROM PELVAVIOAlerts;

CREATE VIEW TNTAlerts AS SELECT * FROM PELVAVIOAlerts;

CREATE TABLE PELVAVIOPerformance (
    PELVAVIOPerfServer TEXT COLLATE NOCASE,
    PELVAVIOPerfObject TEXT COLLATE NOCASE,
    PELVAVIOPerfCounter TEXT COLLATE NOCASE,
    PELVAVIOPerfInstance TEXT COLLATE NOCASE,
    PELVAVIOPerfValue REAL,
    PELVAVIOPerfDateTime
);

-- IsFolder: Y or N.
CREATE TABLE PELVAVIOReportDefinitions (
    PELVAVIOReportIdx TEXT PRIMARY KEY COLLATE NOCASE,
    PELVAVIOReportName TEXT COLLATE NOCASE,
    PELVAVIOParentFolder TEXT COLLATE NOCASE,
    PELVAVIOReportType TEXT COLLATE NOCASE,
    PELVAVIOIsFolder TEXT COLLATE NOCASE,
    PELVAVIOReportDefinition TEXT
);

CREATE TABLE PELVAVIOItemLocking (
    PELVAVIOIndex TEXT COLLATE NOCASE,
    PELVAVIOIpAddress TEXT COLLATE NOCASE,
    PELVAVIOUserName TEXT COLLATE NOCASE,
    PELVAVIOStartEditTime
);

CREATE TABLE PELVAVIOReportSchedules (
    PELVAVIOScheduleIdx TEXT COLLATE NOCASE,
    PELVAVIOReportIdx TEXT COLLATE NOCASE,
    PELVAVIOScheduleAt,
    PELVAVIOScheduleStatus TEXT COLLATE NOCASE,
    PELVAVIOScheduleDefinition TEXT,
    PELVAVIOScheduleResult TEXT,
    PELVAVIOLastScheduleFailed INTEGER NOT NULL DEFAULT 0,
    PELVAVIOOutputFilePath TEXT
);

CREATE TRIGGER PELVAVIOReportSchedules_Insert AFTER INSERT ON PELVAVIOReportSchedules
    WHEN typeof(NEW.PELVAVIOScheduleAt) IN ('integer', 'real')
BEGIN
    UPDATE PELVAVIOReportSchedules SET PELVAVIOScheduleAt = datetime(NEW.PELVAVIOScheduleAt + 2415020.5)
        WHERE rowid = NEW.rowid;
END;

CREATE TRIGGER PELVAVIOReportSchedules_Update AFTER UPDATE OF PELVAVIOScheduleAt ON PELVAVIOReportSchedules
    WHEN typeof(NEW.PELVAVIOScheduleAt) IN ('integer', 'real')
BEGIN
    UPDATE PELVAVIOReportSchedules SET PELVAVIOScheduleAt = datetime(NEW.PELVAVIOScheduleAt + 2415020.5)
        WHERE rowid = NEW.rowid;
END;
