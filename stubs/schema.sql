-- Stand-in for the framework's own tables (see ../shared/FRAMEWORK.md and README.md).
-- Loading this file resets them.
DROP TABLE IF EXISTS zz_live_block, zz_docs_permission, zz_data_permission, zz_setting, zz_default,
    zz_cdf, zz_caption, zz_query_column, zz_hdkey;

-- The signed-in sessions.
CREATE TABLE zz_live_block (live_block varchar(40) PRIMARY KEY, logon_id varchar(20) NOT NULL, logon_lang varchar(10) NOT NULL DEFAULT '');
-- One row for each right (ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE) a user holds on a screen.
CREATE TABLE zz_docs_permission (uid_code varchar(20), logon_id varchar(20), access_right varchar(20), PRIMARY KEY (uid_code, logon_id, access_right));
-- A user's security codes on a table: the rows the user reaches carry each code the user holds.
CREATE TABLE zz_data_permission (logon_id varchar(20), table_name varchar(30),
    security_code1 varchar(20) NOT NULL DEFAULT '', security_code2 varchar(20) NOT NULL DEFAULT '', security_code3 varchar(20) NOT NULL DEFAULT '',
    security_code4 varchar(20) NOT NULL DEFAULT '', security_code5 varchar(20) NOT NULL DEFAULT '', security_code6 varchar(20) NOT NULL DEFAULT '',
    security_right int NOT NULL DEFAULT 0, PRIMARY KEY (logon_id, table_name));
-- Settings, read as YES/NO.
CREATE TABLE zz_setting (setting_code varchar(40) PRIMARY KEY, setting_value varchar(40) NOT NULL);
-- Column defaults of a screen.
CREATE TABLE zz_default (uid_code varchar(20), column_name varchar(30), default_value varchar(100) NOT NULL, PRIMARY KEY (uid_code, column_name));
-- Extra fields of a screen.
CREATE TABLE zz_cdf (uid_code varchar(20), cdf_code varchar(20), cdf_tp_code varchar(1) NOT NULL DEFAULT 'C', cdf_length int NOT NULL DEFAULT 30,
    decimal_point int NOT NULL DEFAULT 0, status_code varchar(40) NOT NULL DEFAULT 'ADDNEW,UPDATE', column_nullable varchar(3) NOT NULL DEFAULT 'YES',
    label_id varchar(40) NOT NULL DEFAULT '', cdf_name01 varchar(60) NOT NULL DEFAULT '', ordinal int NOT NULL DEFAULT 0, PRIMARY KEY (uid_code, cdf_code));
-- Caption texts by label id.
CREATE TABLE zz_caption (uid_code varchar(20), label_id varchar(40), caption varchar(100) NOT NULL, PRIMARY KEY (uid_code, label_id));
-- The column list of each list query.
CREATE TABLE zz_query_column (usql_code varchar(20), ordinal int, table_name varchar(30) NOT NULL, column_name varchar(30) NOT NULL, PRIMARY KEY (usql_code, ordinal));
-- Running numbers by prefix.
CREATE TABLE zz_hdkey (prefix_code varchar(20) PRIMARY KEY, last_no bigint NOT NULL);
