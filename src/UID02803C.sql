-- Schema of screen UID02803C: the extra charge lines of a sales order, and the column list of
-- its list query QID02803C. Load after stubs/schema.sql; loading it resets the table.
DROP TABLE IF EXISTS SORMITM;
CREATE TABLE SORMITM (
    SO_NO varchar(12),
    SO_DMI varchar(15) PRIMARY KEY,
    MITEM_NAME01 varchar(30),
    MITEM_NAME02 varchar(30),
    MITEM_AMT numeric(18,2),
    ZADD_DATE timestamp,
    ZADD_USER varchar(20),
    ZCHG_DATE timestamp,
    ZCHG_USER varchar(20),
    ZSECURITY_CODE1 varchar(20),
    ZSECURITY_CODE2 varchar(20),
    ZSECURITY_CODE3 varchar(20),
    ZSECURITY_CODE4 varchar(20),
    ZSECURITY_CODE5 varchar(20),
    ZSECURITY_CODE6 varchar(20),
    ZSECURITY_RIGHT int
);

DELETE FROM zz_query_column WHERE usql_code = 'QID02803C';
INSERT INTO zz_query_column (usql_code, ordinal, table_name, column_name) VALUES
    ('QID02803C', 1, 'SORMITM', 'SO_NO'),
    ('QID02803C', 2, 'SORMITM', 'SO_DMI'),
    ('QID02803C', 3, 'SORMITM', 'MITEM_NAME01'),
    ('QID02803C', 4, 'SORMITM', 'MITEM_NAME02'),
    ('QID02803C', 5, 'SORMITM', 'MITEM_AMT');
