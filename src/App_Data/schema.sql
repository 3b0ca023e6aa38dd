CREATE TABLE codPlanCode (plnYear INTEGER, plnPlanCode TEXT, plnPlanName TEXT, plnLevel INTEGER, plnLevelEnd INTEGER, PRIMARY KEY (plnYear, plnPlanCode));
CREATE TABLE codActPayeeKind (pekCode TEXT PRIMARY KEY, pekName TEXT);
CREATE TABLE codOutlayCode (oulYear INTEGER, oulOutlayCode TEXT, oulOutlayName TEXT, PRIMARY KEY (oulYear, oulOutlayCode));
CREATE TABLE OTData (otdCode TEXT PRIMARY KEY, otdDate TEXT, otdPayCode TEXT, otdPayName TEXT, otdAmount NUMERIC);
CREATE TABLE ZTempActPayeeDtl (aceYear INTEGER, aceNo INTEGER, nodNo INTEGER, plnPlanCode TEXT, oulOutlayCode TEXT, pekCode TEXT, otdCode TEXT, otdPayCode TEXT, otdPayName TEXT, otdAmount NUMERIC, PRIMARY KEY (aceYear, aceNo, nodNo));
