/*
 * Business logic for SORMITM table rows keyed by SO_DMI. It checks and fills in entity fields,
 * runs a paged grid query, steps through records by key, and adds, updates and deletes rows.
 * Initialize copies the base class's ZZLiveBlock, Trans and ZZLOGON_ID into the helper objects the
 * other methods call, so it has to run before they do. Search, Retrieves, AddNew, Update and
 * Delete each start with a document permission check against code UID02803C. Failures are reported
 * by adding LogisticException entries to the entity's Exceptions list rather than by throwing, and
 * the same entity is returned with results and audit fields copied into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Dot.StreamObject;
using Dot.StreamObject.Shared;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    //#################################################################
    // 商品明細檔( DataTimeActivity )
    //
    // Version : 0.0.0.0
    //#################################################################
    public class UID02803CM : BLogic
    {
        //#################################################################
        // Main Members ...
        //#################################################################
        private const string ZFILE_NAME = "UID02803CM";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Update and Delete create a fresh criteria object here on each call. Retrieves declares a
        /// local with the same name, so it leaves this field untouched.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Shared by Retrieves, Update and Delete. Each of them replaces it with a new condition
        /// from its own criteria object before adding terms, so no terms carry over between calls.
        /// </summary>
        private Condition objCondition;

        /// <summary>
        /// Holds UID_CODE from the constructor and the transaction context from Initialize. Default
        /// asks it for each field's value.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        /// <summary>
        /// Only the screen code is set here. Everything that needs the transaction or logon id
        /// waits for Initialize.
        /// </summary>
        public UID02803CM()
        {
            //#################################################################
            // PreDefine Variables...
            //#################################################################
            objDefault.UID_CODE = "UID02803C";
        }

        /// <summary>
        /// Wires the same transaction, live block and logon id into every helper. DataAccessRight
        /// is run for SORMITM here, and AddNew runs it again before reading ACCESS_AUTH.
        /// </summary>
        public void Initialize()
        {
            //#################################################################
            // Initialize...
            //#################################################################
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;
            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            _DataPermission.TABLE_NAME = "SORMITM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();
            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }

        //===============================================================
        // 資料基本檢查
        //===============================================================
        public UID02803CE Verify(UID02803CE _Entity)
        {
            //#################################################################
            // Data verification ...
            //#################################################################

            _Entity.SO_DMI = _Entity.SO_DMI.Trim();

            // Only MITEM_NAME01 and MITEM_AMT are required here. Each missing field adds its own
            // DataMiss entry and checking goes on, so a caller missing both sees two exceptions.
            if (Util.IsNullOrEmpty(_Entity.MITEM_NAME01))
            {
                _Entity.Exceptions.Add(new LogisticException("MITEM_NAME01", "DataMiss", ""));
            }
            if (Util.IsNullOrEmpty(_Entity.MITEM_AMT))
            {
                _Entity.Exceptions.Add(new LogisticException("MITEM_AMT", "DataMiss", ""));
            }          

            return _Entity;

        }
        /// <summary>
        /// Builds a new list holding the same entity objects in input order after each is checked.
        /// An empty input gives an empty list.
        /// </summary>
        public List<UID02803CE> Verify(List<UID02803CE> _Entitys)
        {
            List<UID02803CE> rEntitys = new List<UID02803CE>();
            foreach (UID02803CE lEntity in _Entitys)
            {
                rEntitys.Add(this.Verify(lEntity));
            }
            return rEntitys;
        }

        //===============================================================
        // 設定預設值
        //===============================================================      
        public UID02803CE Default(UID02803CE _Entity)
        {
            //#################################################################
            // Data Default ...
            //#################################################################
            _Entity.SO_DMI = objDefault.getDefault("SO_DMI", _Entity.SO_DMI);
            // Each field is passed with its current value, and whatever objDefault returns
            // replaces it. The same pattern applies to the other three fields.
            _Entity.MITEM_NAME01 = objDefault.getDefault("MITEM_NAME01", _Entity.MITEM_NAME01);
            _Entity.MITEM_NAME02 = objDefault.getDefault("MITEM_NAME02", _Entity.MITEM_NAME02);     
            _Entity.MITEM_AMT = objDefault.getDefault("MITEM_AMT", _Entity.MITEM_AMT);
            return _Entity;
        }
        /// <summary>
        /// Same shape as the list form of Verify: a new list, the same entities, the same order.
        /// </summary>
        public List<UID02803CE> Default(List<UID02803CE> _Entitys)
        {
            List<UID02803CE> rEntitys = new List<UID02803CE>();
            foreach (UID02803CE lEntity in _Entitys)
            {
                rEntitys.Add(this.Default(lEntity));
            }
            return rEntitys;
        }

        //===============================================================
        // 查詢交易物件
        //===============================================================   
        public UID02803CE Search(XEventArgs objEventArgs, UID02803CE _Entity)
        {
            // Searching needs the ACCESS right. Without it the entity comes back with
            // NotAccessRight and no grid data.
            if (!_DocsPermission.AccessRight("UID02803C", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02803C", "NotAccessRight", ""));
                return _Entity;
            }
            //#################################################################
            // Process The Query SQLStatement ...
            //#################################################################
            ZZSQLStatement stmt = new ZZSQLStatement();
            stmt.Trans = this.Trans;
            stmt.UID_CODE = "UID02803C";
            stmt.ZZLiveBlock = this.ZZLiveBlock;
            // One row more than the page size is requested: with Top 20, up to 21 rows are read.
            stmt.Restrict = objEventArgs.Top + 1;
            // Process loads the statement named QID02803C and exposes it as oZZQLite for the
            // filter steps below.
            stmt.Process("QID02803C");

            //#################################################################
            // Get The Query SQLStatement Object ...
            //#################################################################
            ZZQLite oSelect = stmt.oZZQLite;

            // Three type/value pairs from the event data, T1/V1 through T3/V3, are added as where
            // clauses on the statement.
            oSelect.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            oSelect.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            oSelect.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            // Make builds the SQLStatement text that the reader runs next, so the where clauses
            // must be added before this call.
            oSelect.Make();

            QueryRows objValue = new QueryRows(this.Trans);
            objValue.CommandText = oSelect.SQLStatement;
            // The reader takes the same Top + 1 rows as the Restrict value set on the statement above.
            objValue.Top = objEventArgs.Top + 1;
            objValue.Open();

            // The grid's columns are declared from the attribute mappings in the order the
            // statement lists them. The row loop relies on that same order when it reads reader
            // column i into mapping i.
            Wxf objWxf = new Wxf();
            objWxf.XDeclareStart();
            string lsPK_DATA;
            foreach (AttributeMapping oCol in oSelect.AttributeMappings)
            {
                objWxf.XDeclare(oCol);
            }
            objWxf.XDeclareFinal();

            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = this.Trans;
            while (!objValue.EOF)
            {
                // PK_DATA is rebuilt for every row, starting empty.
                lsPK_DATA = "";
                objWxf.AddNew();

                int i = 0;
                foreach (AttributeMapping oCol in oSelect.AttributeMappings)
                {
                    object oData = objValue[i];
                    objWxf[oCol.Name] = oData;

                    // Column metadata is looked up for each mapped column. Only key columns
                    // contribute to PK_DATA.
                    objColumn.getDefault(oCol.TableName, oCol.ColumnName);
                    if (objColumn.PK_COLUMN_BIT)
                    {
                        if (lsPK_DATA != "") lsPK_DATA += "|";
                        // Each key column becomes Base64 of "name=value", with pipes between them.
                        // Key columns A=1 and B=x give Base64("A=1")|Base64("B=x").
                        lsPK_DATA += ZZGeneral.Base64Encoder(oCol.ColumnName + "=" + oData);
                    }

                    i++;
                }

                objWxf.PK_DATA = lsPK_DATA;
                // Update commits the row started by AddNew, including its PK_DATA, before the
                // reader moves on.
                objWxf.Update();

                objValue.MoveNext();
            }
            objValue.Close();
            // The filled grid is handed back on the entity. No exception is added when the query
            // returns no rows.
            _Entity.Wxf = objWxf;

            return _Entity;
        }

        //===============================================================
        // 查詢資料
        //===============================================================
        public UID02803CE Retrieves(XEventArgs objEventArgs, UID02803CE _Entity)
        {
            // Record navigation needs the same ACCESS right as Search.
            if (!_DocsPermission.AccessRight("UID02803C", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02803C", "NotAccessRight", ""));
                return _Entity;
            }
            //#################################################################
            // Initialize...
            //#################################################################
            List<UID02803CE> rEntitys = new List<UID02803CE>();
            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(SORMITMEntity));
            // Only tEntitys[0] is used further down, so Top limits the fetch but still one record
            // is loaded into the entity.
            objRetrieveEntity.Top = objEventArgs.Top;

            objCondition = objRetrieveEntity.NewCondition();
            // The sort direction comes from the ZZOrderByAsc setting and drives every case below.
            // Each case either uses it as is or reverses it.
            bool ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            //#################################################################
            // Control the QueryRequest ...
            //#################################################################
            switch (objEventArgs.UDEF_CODE)
            {
                // FIRST sorts in the configured direction, so row 0 is the first key in that
                // order. LAST reverses it, so row 0 is the last key.
                case "FIRST":
                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);
                    break;
                case "LAST":
                    objRetrieveEntity.OrderBy("SO_DMI", !(ZZOrderByAsc));
                    break;
                // NEXT uses P_DATA as the anchor key when it is not empty, and otherwise the
                // current SO_DMI. With keys A, B, C, ascending order and current B, the filter is
                // greater than B, sorted ascending, giving C.
                case "NEXT":
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc == true)
                        { objCondition.GreaterThan("SO_DMI", _Entity.SO_DMI); }
                        else
                        { objCondition.LessThan("SO_DMI", _Entity.SO_DMI); }
                    }
                    else
                    {
                        if (ZZOrderByAsc == true)
                        { objCondition.GreaterThan("SO_DMI", _Entity.P_DATA); }
                        else 
                        { objCondition.LessThan("SO_DMI", _Entity.P_DATA); }
                    }
                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);
                    break;
                // PREV filters to the other side of the current key and reverses the sort, so the
                // nearest key comes first. With keys A, B, C, ascending order and current B, the
                // filter is less than B, sorted descending, giving A.
                case "PREV":
                    if (ZZOrderByAsc == true)
                    { objCondition.LessThan("SO_DMI", _Entity.SO_DMI); }
                    else
                    { objCondition.GreaterThan("SO_DMI", _Entity.SO_DMI); }
                    objRetrieveEntity.OrderBy("SO_DMI", !(ZZOrderByAsc));
                    break;
                case "CANCEL":
                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string zColumn = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string lookUpData = objEventArgs.Data["LOOKUP_DATA"];
                    // A trailing semicolon is appended before splitting. "A;B" becomes "A;B;",
                    // which splits into A, B and an empty last entry, and every entry is passed to
                    // Expression with the same lookup data.
                    zColumn += ";";
                    string[] zColumns = zColumn.Split(';');
                    
                    for (int i = 0; i < zColumns.Length; i++)
                    {
                        string lColumn = zColumns[i];
                        // When the event data has more than one entry, each column gets its own
                        // nested condition. Otherwise the expression goes straight onto the main
                        // condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition zCondition = objCondition.NewCondition();
                            zCondition.Expression(lColumn, lookUpData);
                        }
                        else
                        {
                            objCondition.Expression(lColumn, lookUpData);
                        }

                    }

                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);

                    break;
                case "ACTIVETAB":
                    // ACTIVETAB and every unlisted mode match the current SO_DMI exactly when it
                    // is not empty. With an empty SO_DMI they just return the first row in sort
                    // order.
                    if (_Entity.SO_DMI != "") objCondition.Equals("SO_DMI", _Entity.SO_DMI);
                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);
                    break;
                default:
                    if (_Entity.SO_DMI != "") objCondition.Equals("SO_DMI", _Entity.SO_DMI);
                    objRetrieveEntity.OrderBy("SO_DMI", ZZOrderByAsc);
                    break;
            }
            //#################################################################
            // Set Data Permission ...
            //#################################################################
            _DataPermission.AccessCondition(objCondition);

            //#################################################################
            // Others Condition ...
            //#################################################################
            if (!Util.IsNullOrEmpty(_Entity.SO_NO)) objCondition.Equals("SO_NO", _Entity.SO_NO);

           
            //#################################################################
            // Finally Query the Data ...
            //#################################################################
            List<SORMITMEntity> tEntitys = Trans.RetrieveEntitys<SORMITMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + tEntitys.Count);
            // With no rows, each mode reports differently. NEXT reports DataEOF, PREV reports
            // DataBOF, FIRST and LAST report DataBlank, and LOOKUP and ACTIVETAB return without an
            // exception.
            if (tEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (tEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (tEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (tEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
                return _Entity;
            }
            else if (tEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                return _Entity;
            }
            else if (tEntitys.Count == 0)
            {
                // CANCEL with no matching row still marks the entity Verified, while other modes
                // leave the status unchanged.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                return _Entity;
            }

            // The first row in sort order is copied into the entity. For NEXT and PREV this is the
            // neighbour of the anchor key.
            SORMITMEntity tEntity = tEntitys[0];
            ZZTrace.IXLELIN_DEBUG_LOG = true;
            _Entity.SO_NO = tEntity.SO_NO;
            _Entity.SO_DMI = tEntity.SO_DMI;
            _Entity.MITEM_NAME01 = tEntity.MITEM_NAME01;
            _Entity.MITEM_NAME02 = tEntity.MITEM_NAME02;
            _Entity.MITEM_AMT = tEntity.MITEM_AMT;

            // Audit dates are turned into strings through _Convert, and the six security codes are
            // copied across as they are.
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(tEntity.ZADD_DATE);
            _Entity.UZADD_USER = tEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(tEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = tEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = tEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = tEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = tEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = tEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = tEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = tEntity.ZSECURITY_CODE6;
            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;
        }

        //===============================================================
        // 新增
        //===============================================================
        public UID02803CE AddNew(UID02803CE _Entity)
        {
            // Adding needs the ADDNEW right, which is checked before any field checks.
            if (!_DocsPermission.AccessRight("UID02803C", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02803C", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";
            // Verify runs before the key is generated. Any recorded exception, including one
            // passed in by the caller, stops the add with nothing written.
            _Entity = this.Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) return _Entity;


            //#################################################################
            // Initialize Done...
            // Start Add New Entity ...
            //#################################################################
            EntityObject oEntity = new SORMITMEntity();
            SORMITMEntity rEntity = (SORMITMEntity)oEntity;
            ZZHDKeyLib objHDKey = new ZZHDKeyLib();

            // The key generator is driven by the UID02803C prefix. Its DT_NO replaces any SO_DMI
            // the caller sent.
            objHDKey.Trans = this.Trans;
            objHDKey.PREFIX_CODE = "UID02803C";
            objHDKey.Process();
            _Entity.SO_DMI = objHDKey.DT_NO;
            rEntity.SO_DMI = _Entity.SO_DMI;

            //檢查資料庫是否已有資料存在,若有則Exception
            Trans.RetrieveEntity(oEntity);
            if (oEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataExist", _Entity.SO_DMI));
                return _Entity;
            }

            //#################################################################
            // Create Data of Entity ...
            rEntity.ZADD_DATE = DateTime.Now;
            rEntity.ZADD_USER = this.ZZLOGON_ID;
            // Data access rights are re-read for SORMITM just before ACCESS_AUTH supplies the
            // security codes and SECURITY_RIGHT for the new row.
            _DataPermission.TABLE_NAME = "SORMITM";
            _DataPermission.DataAccessRight();
            rEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            rEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            rEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            rEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            rEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            rEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            rEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(rEntity.ZADD_DATE);
            _Entity.UZADD_USER = rEntity.ZADD_USER;
            // ZCHG_DATE and ZCHG_USER are not set on a new row, so the change fields echoed back
            // are whatever the new entity holds.
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(rEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = rEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = rEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = rEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = rEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = rEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = rEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = rEntity.ZSECURITY_CODE6;

            //#################################################################
            // Others Columns ...
            rEntity.SO_NO = _Entity.SO_NO;
            // SO_DMI is assigned again with the generated key already set above, so the saved row
            // keeps that key.
            rEntity.SO_DMI = _Entity.SO_DMI;
            rEntity.MITEM_NAME01 = _Entity.MITEM_NAME01;
            rEntity.MITEM_NAME02 = _Entity.MITEM_NAME02;
            rEntity.MITEM_AMT = _Entity.MITEM_AMT;

            //#################################################################
            // Finally Insert Into Database ...
            Trans.SaveChanges(oEntity);
            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;
        }

        //===============================================================
        // 更新
        //===============================================================
        public UID02803CE Update(UID02803CE _Entity)
        {
            // Updating needs the UPDATE right.
            if (!_DocsPermission.AccessRight("UID02803C", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02803C", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";
            // A missing key is recorded, but Verify still runs so that every problem is reported
            // in one pass before the early return.
            if (_Entity.SO_DMI == "")
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataMiss", ""));
            }
            _Entity = this.Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) return _Entity;


            //#################################################################
            // Initialize Done...
            // Start Update Entity ...
            //#################################################################
            objRetrieveEntity = new CriteriaRetrieve(typeof(SORMITMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("SO_DMI", _Entity.SO_DMI);

            //#################################################################
            // Set Data Permission ...
            //#################################################################
            _DataPermission.UpdateCondition(objCondition);


            
            EntityObject oEntity = Trans.RetrieveEntity(objRetrieveEntity);
            // A null result and a result that is not Verified both produce DataNotFd, and nothing
            // is written.
            if (oEntity != null)
            {
                SORMITMEntity rEntity = (SORMITMEntity)oEntity;

                if (oEntity.Verified)
                {
                    //#################################################################
                    // Create Data of Entity ...
                    rEntity.ZCHG_DATE = DateTime.Now;
                    rEntity.ZCHG_USER = this.ZZLOGON_ID;
                    rEntity.SO_NO = _Entity.SO_NO;
                    rEntity.SO_DMI = _Entity.SO_DMI;
                    rEntity.MITEM_NAME01 = _Entity.MITEM_NAME01;
                    rEntity.MITEM_NAME02 = _Entity.MITEM_NAME02;
                    rEntity.MITEM_AMT = _Entity.MITEM_AMT;
                    
                    //#################################################################
                    // Finally Update Into Database ...
                    Trans.SaveChanges(oEntity);
                    // After saving, the stored audit and security fields are copied back so the
                    // caller sees the row's full state.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(rEntity.ZADD_DATE);
                    _Entity.UZADD_USER = rEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(rEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = rEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = rEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = rEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = rEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = rEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = rEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = rEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataNotFd", ""));
            }

            return _Entity;
        }

        //===============================================================
        // 刪除
        //===============================================================
        public UID02803CE Delete(UID02803CE _Entity)
        {
            // Deleting needs the DELETE right.
            if (!_DocsPermission.AccessRight("UID02803C", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02803C", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";
            // Unlike Update, a missing key returns at once, and Verify is not run, so MITEM fields
            // are not required for a delete.
            if (_Entity.SO_DMI == "")
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataMiss", ""));
                return _Entity;
            }
            
            //#################################################################
            // Initialize Done...
            // Start Delete Entity ...
            //#################################################################
            objRetrieveEntity = new CriteriaRetrieve(typeof(SORMITMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("SO_DMI", _Entity.SO_DMI);

            //#################################################################
            // Set Data Permission ...
            //#################################################################
            _DataPermission.DeleteCondition(objCondition);

            
            EntityObject oEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (oEntity != null)
            {
                // Only a Verified row is deleted. On success DATA_STATUS_CODE is left as it was
                // passed in.
                if (oEntity.Verified)
                {
                    //#################################################################
                    // Finally Delete Into Database ...
                    Trans.DeleteEntity(oEntity);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("SO_DMI", "DataNotFd", ""));
            }

            return _Entity;
        }

        //#################################################################
        // Additional MehtodName[rColName]...(if you need)
        //#################################################################
        #region Additional CriteriaRetrieve
        public UID02803CE UserDefine(XEventArgs cMethod, UID02803CE _Entity)
        {

            return _Entity;
        }
        #endregion

    }
}
