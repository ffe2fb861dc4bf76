-- Stand-in sign-in data for trying the page: live block DEMO is user DEMO, who holds every right
-- on screen UID02803C and security code HQ on table SORMITM.
INSERT INTO zz_live_block (live_block, logon_id, logon_lang) VALUES ('DEMO', 'DEMO', 'en');
INSERT INTO zz_docs_permission (uid_code, logon_id, access_right) VALUES
    ('UID02803C', 'DEMO', 'ACCESS'), ('UID02803C', 'DEMO', 'ADDNEW'), ('UID02803C', 'DEMO', 'UPDATE'),
    ('UID02803C', 'DEMO', 'DELETE'), ('UID02803C', 'DEMO', 'SECURITY_CODE');
INSERT INTO zz_data_permission (logon_id, table_name, security_code1) VALUES ('DEMO', 'SORMITM', 'HQ');
