// Stand-in for the framework's business helpers (Ixlelin.Framework.Business), written for this
// screen only: rights, settings, defaults, numbers, captions and list queries are rows in the
// tables of schema.sql. See ../shared/FRAMEWORK.md and README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
    }

    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx) : base(logistic)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
        public string Name { get; }
        public string Logistic { get; }
        public string Refx { get; }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
        public static bool IsNullOrEmpty(decimal value) { return value == 0; }
    }

    /// <summary>A field of a form; the Web* components of Ixlelin.Framework.UI derive from it.</summary>
    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public int Index { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public bool Compulsory { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
    }

    /// <summary>Stored column defaults of a screen; they fill only an empty value.</summary>
    public class ZZDefault : BLogic
    {
        public string UID_CODE { get; set; } = "";

        private string Stored(string column)
        {
            VContexts row = Trans.Query("SELECT default_value FROM zz_default WHERE uid_code = @p0 AND column_name = @p1", UID_CODE, column).FirstOrDefault();
            return row == null ? null : row["default_value"];
        }
        public string getDefault(string column, string value)
        {
            return Util.IsNullOrEmpty(value) ? Stored(column) ?? value : value;
        }
        public decimal getDefault(string column, decimal value)
        {
            return Util.IsNullOrEmpty(value) ? new XConvert().ToDecimal(Stored(column)) : value;
        }
    }

    /// <summary>A user's data rights on a table: the rows they reach carry their security codes.</summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        public void DataAccessRight()
        {
            ACCESS_AUTH = Trans.Query("SELECT security_code1, security_code2, security_code3, security_code4, security_code5, security_code6, security_right "
                + "FROM zz_data_permission WHERE logon_id = @p0 AND table_name = @p1", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
        }
        public void AccessCondition(Condition condition) { Restrict(condition); }
        public void UpdateCondition(Condition condition) { Restrict(condition); }
        public void DeleteCondition(Condition condition) { Restrict(condition); }

        private void Restrict(Condition condition)
        {
            for (int i = 1; i <= 6; i++)
            {
                string code = ACCESS_AUTH["SECURITY_CODE" + i];
                if (code != "") condition.Equals("ZSECURITY_CODE" + i, code);
            }
        }
    }

    /// <summary>Document rights: ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE per screen and user.</summary>
    public class ZZDocsPermission
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";

        public bool AccessRight(string uid, string user, string right)
        {
            return Trans.Query("SELECT 1 FROM zz_docs_permission WHERE uid_code = @p0 AND logon_id = @p1 AND access_right = @p2", uid, user, right).Count > 0;
        }
    }

    public class ZZSetting
    {
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; } = "";

        /// <summary>The stored value, else the default, read as YES/NO.</summary>
        public bool getBoolean(string name, string byDefault)
        {
            VContexts row = Trans.Query("SELECT setting_value FROM zz_setting WHERE setting_code = @p0", name).FirstOrDefault();
            return (row == null ? byDefault : row["setting_value"]).Trim().ToUpperInvariant() == "YES";
        }
    }

    /// <summary>The running numbers of a prefix, zero-padded to 15 so that text order is number order.</summary>
    public class ZZHDKeyLib
    {
        public StreamContext Trans { get; set; }
        public string PREFIX_CODE { get; set; } = "";
        public string DT_NO { get; private set; } = "";

        public void Process()
        {
            VContexts row = Trans.Query("INSERT INTO zz_hdkey (prefix_code, last_no) VALUES (@p0, 1) "
                + "ON CONFLICT (prefix_code) DO UPDATE SET last_no = zz_hdkey.last_no + 1 RETURNING last_no", PREFIX_CODE)[0];
            DT_NO = long.Parse(row["last_no"]).ToString("D15");
        }
    }

    /// <summary>Column facts from the database catalog.</summary>
    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column.ToLowerInvariant());
        }
    }

    /// <summary>Builds a list query from its stored column list (zz_query_column).</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string code)
        {
            oZZQLite = new ZZQLite(Trans, Restrict);
            foreach (VContexts row in Trans.Query("SELECT table_name, column_name FROM zz_query_column WHERE usql_code = @p0 ORDER BY ordinal", code))
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = row["table_name"], ColumnName = row["column_name"], Name = row["column_name"] });
        }
    }

    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly int _Restrict;
        private readonly List<string> _Where = new List<string>();
        private readonly List<object> _Values = new List<object>();

        internal ZZQLite(StreamContext trans, int restrict)
        {
            _Trans = trans;
            _Restrict = restrict;
        }

        public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
        public string SQLStatement { get; private set; } = "";

        /// <summary>"column contains text"; mode ZZLOOKUP_ANY_COLUMN: any of the ';'-separated columns.</summary>
        public void AddXWhereClause(string mode, string columns, string text)
        {
            List<string> names = (mode == "ZZLOOKUP_ANY_COLUMN" ? (columns ?? "").Split(';') : new[] { columns })
                .Select(Column).Where(c => c != null).ToList();
            if (string.IsNullOrEmpty(text) || names.Count == 0) return;
            string parameter = Parameter(text);
            _Where.Add("(" + string.Join(" OR ", names.Select(c => "strpos(lower(" + c + "::text), lower(" + parameter + ")) > 0")) + ")");
        }

        internal void AddEquals(string column, string value)
        {
            string name = Column(column);
            if (name == null || string.IsNullOrEmpty(value)) return;
            _Where.Add(name + " = " + Parameter(value));
        }

        private string Parameter(object value)
        {
            _Values.Add(value);
            return "@p" + (_Values.Count - 1);
        }

        // A column of the query, named with or without its table; else null.
        private string Column(string name)
        {
            AttributeMapping m = AttributeMapping.Find(AttributeMappings, name);
            return m == null ? null : m.TableName + "." + m.ColumnName;
        }

        public void Make()
        {
            SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(m => m.TableName + "." + m.ColumnName))
                + " FROM " + string.Join(", ", AttributeMappings.Select(m => m.TableName).Distinct())
                + (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where))
                + " ORDER BY " + string.Join(", ", AttributeMappings.Select((m, i) => (i + 1).ToString()))
                + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
            _Trans.Parameters = _Values;
        }
    }

    /// <summary>A grid of rows, each with its key as PK_DATA.</summary>
    public class Wxf
    {
        private Dictionary<string, object> _Row;

        public List<string> Columns { get; } = new List<string>();
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();

        public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
        public void XDeclare(AttributeMapping column) { Columns.Add(column.Name); }
        public void XDeclareFinal() { }
        public void AddNew() { _Row = new Dictionary<string, object>(); }
        public void Update() { Rows.Add(_Row); }

        public object this[string column]
        {
            get { return _Row[column]; }
            set { _Row[column] = value; }
        }
        public string PK_DATA
        {
            get { return (string)_Row["PK_DATA"]; }
            set { _Row["PK_DATA"] = value; }
        }
    }

    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();
        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            _Captions = new StreamContext(DbName).Query("SELECT uid_code, label_id, caption FROM zz_caption")
                .ToDictionary(r => r["uid_code"] + "|" + r["label_id"], r => r["caption"]);
        }
        /// <summary>The stored text, else the label id.</summary>
        public string Caption(string uid, string label)
        {
            string text;
            return _Captions.TryGetValue(uid + "|" + label, out text) ? text : label;
        }
    }

    /// <summary>The extra fields defined for a screen.</summary>
    public class ZZCDF
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; } = "";
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = Trans.Query("SELECT * FROM zz_cdf WHERE uid_code = @p0 ORDER BY ordinal", UID_CODE);
        }
    }
}
