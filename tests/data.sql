CREATE TEMP TABLE d AS SELECT strftime('%Y', 'now', 'localtime') - 1911 AS y, strftime('/%m/%d', 'now', 'localtime') AS md;
INSERT INTO codPlanCode VALUES (0, 'A01', '總務', 2, 99), (0, 'A', '行政', 1, 1), (-1, 'A02', '舊', 2, 99);
INSERT INTO codActPayeeKind VALUES ('02', '值班費'), ('01', '加班費');
INSERT INTO codOutlayCode VALUES (0, '0249001', '其他'), (0, '0300001', '旅費'), (0, '0131001', '加班費'), (-1, '0131002', '舊');
INSERT INTO OTData VALUES ('O1', '', 'P1', '王大明', 100), ('O2', '', 'P2', '李小華', 200), ('O3', '', 'P1', '王小明', 300),
    ('O4', '100/01/01', 'P1', '王大明', 400), ('O5', '', 'P3', '張三', 500);
INSERT INTO ZTempActPayeeDtl VALUES (115, 1, 5, 'A01', '0131001', '01', 'O3', 'P1', '王小明', 300), (115, 3, 2, 'A01', '0131001', '01', 'O3', 'P1', '王小明', 300);
UPDATE codPlanCode SET plnYear = plnYear + (SELECT y FROM d);
UPDATE codOutlayCode SET oulYear = oulYear + (SELECT y FROM d);
UPDATE OTData SET otdDate = (SELECT y || md FROM d) WHERE otdDate = '';
