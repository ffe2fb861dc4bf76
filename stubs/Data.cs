// Stand-in for the framework's entity/database layer (Dot.StreamObject), written for this
// screen only: it maps entities by [AttributeMapping] and does the real work on PostgreSQL
// through Npgsql. See ../shared/FRAMEWORK.md and README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Npgsql;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
        internal PropertyInfo Property;

        // The mapping of a column named with or without its table ("SORMITM.SO_NO" or "SO_NO"); else null.
        internal static AttributeMapping Find(IEnumerable<AttributeMapping> maps, string name)
        {
            return maps.FirstOrDefault(a => string.Equals(a.ColumnName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(a.TableName + "." + a.ColumnName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static readonly Dictionary<Type, List<AttributeMapping>> _Maps = new Dictionary<Type, List<AttributeMapping>>();

        // The mapped properties of an entity type, each with its column.
        internal static List<AttributeMapping> Of(Type type)
        {
            lock (_Maps)
            {
                List<AttributeMapping> maps;
                if (!_Maps.TryGetValue(type, out maps))
                {
                    maps = new List<AttributeMapping>();
                    foreach (PropertyInfo p in type.GetProperties())
                    {
                        AttributeMapping m = p.GetCustomAttribute<AttributeMapping>();
                        if (m == null) continue;
                        m.Property = p;
                        m.Name = m.ColumnName;
                        maps.Add(m);
                    }
                    _Maps[type] = maps;
                }
                return maps;
            }
        }
    }

    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    /// <summary>Terms ANDed together, with the sub-conditions from NewCondition as one OR group.</summary>
    public class Condition
    {
        private readonly CriteriaRetrieve _Criteria;
        private readonly List<string> _Terms = new List<string>();
        private readonly List<Condition> _Group = new List<Condition>();

        internal Condition(CriteriaRetrieve criteria) { _Criteria = criteria; }

        public Condition NewCondition()
        {
            Condition c = new Condition(_Criteria);
            _Group.Add(c);
            return c;
        }
        public void Equals(string column, object value) { Add(column, "{0} = {1}", value); }
        public void GreaterThan(string column, object value) { Add(column, "{0} > {1}", value); }
        public void LessThan(string column, object value) { Add(column, "{0} < {1}", value); }
        /// <summary>The column contains the text, case-insensitive.</summary>
        public void Expression(string column, string text) { Add(column, "strpos(lower({0}::text), lower({1})) > 0", text); }

        private void Add(string column, string format, object value)
        {
            string name = _Criteria.Column(column);
            if (name == null) return;
            _Terms.Add(string.Format(format, name, _Criteria.Parameter(value)));
        }

        internal string Sql()
        {
            List<string> terms = new List<string>(_Terms);
            List<string> group = _Group.Select(c => c.Sql()).Where(s => s != "").ToList();
            if (group.Count > 0) terms.Add("(" + string.Join(" OR ", group) + ")");
            return terms.Count == 0 ? "" : "(" + string.Join(" AND ", terms) + ")";
        }
    }

    public class CriteriaRetrieve
    {
        internal readonly Type EntityType;
        internal readonly List<object> Values = new List<object>();
        private readonly List<Condition> _Conditions = new List<Condition>();
        private readonly List<string> _Order = new List<string>();

        public CriteriaRetrieve(Type entityType) { EntityType = entityType; }

        public int Top { get; set; }

        public Condition NewCondition()
        {
            Condition c = new Condition(this);
            _Conditions.Add(c);
            return c;
        }

        public void OrderBy(string column, bool ascending)
        {
            string name = Column(column);
            if (name != null) _Order.Add(name + (ascending ? " ASC" : " DESC"));
        }

        // A column of the entity's table, named with or without its table; else null.
        internal string Column(string column)
        {
            AttributeMapping m = AttributeMapping.Find(AttributeMapping.Of(EntityType), column);
            return m == null ? null : m.ColumnName;
        }

        internal string Parameter(object value)
        {
            Values.Add(value);
            return "@p" + (Values.Count - 1);
        }

        internal string Where()
        {
            List<string> terms = _Conditions.Select(c => c.Sql()).Where(s => s != "").ToList();
            return (terms.Count == 0 ? "" : " WHERE " + string.Join(" AND ", terms))
                + (_Order.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Order))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// A connection to the database named in the config file. Writeable holds one connection and
    /// transaction until Close; otherwise each call runs on a connection of its own.
    /// </summary>
    public class StreamContext
    {
        private static readonly Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();
        private readonly string _ConnectionString;
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;

        /// <summary>The values of the statement that ZZQLite.Make built last, for QueryRows.</summary>
        internal List<object> Parameters = new List<object>();

        public StreamContext(string name)
        {
            _ConnectionString = ZZGeneral.ConnectionString(name);
        }

        public bool Writeable
        {
            get { return _Connection != null; }
            set
            {
                if (value && _Connection == null)
                {
                    _Connection = new NpgsqlConnection(_ConnectionString);
                    _Connection.Open();
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }

        public void Commit()
        {
            if (_Transaction == null) return;
            _Transaction.Commit();
            _Transaction = _Connection.BeginTransaction();
        }

        public void RollBack()
        {
            if (_Transaction == null) return;
            _Transaction.Rollback();
            _Transaction = _Connection.BeginTransaction();
        }

        public void Close()
        {
            if (_Connection == null) return;
            _Transaction.Rollback();
            _Connection.Dispose();
            _Connection = null;
            _Transaction = null;
        }

        internal T Run<T>(string sql, IList<object> values, Func<NpgsqlDataReader, T> read)
        {
            NpgsqlConnection connection = _Connection ?? new NpgsqlConnection(_ConnectionString);
            try
            {
                if (_Connection == null) connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, _Transaction))
                {
                    for (int i = 0; i < values.Count; i++)
                        command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    using (NpgsqlDataReader reader = command.ExecuteReader()) return read(reader);
                }
            }
            finally
            {
                if (_Connection == null) connection.Dispose();
            }
        }

        /// <summary>Rows as text by column name (NULL reads as "").</summary>
        internal List<VContexts> Query(string sql, params object[] values)
        {
            return Run(sql, values, reader =>
            {
                List<VContexts> rows = new List<VContexts>();
                while (reader.Read())
                {
                    VContexts row = new VContexts();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                    rows.Add(row);
                }
                return rows;
            });
        }

        /// <summary>The primary key columns of a table, read from the catalog (lower case).</summary>
        internal List<string> KeyColumns(string table)
        {
            lock (_Keys)
            {
                List<string> keys;
                if (!_Keys.TryGetValue(table.ToLowerInvariant(), out keys))
                {
                    keys = Query("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) "
                        + "WHERE i.indisprimary AND i.indrelid = to_regclass(lower(@p0))", table).Select(r => r["attname"]).ToList();
                    _Keys[table.ToLowerInvariant()] = keys;
                }
                return keys;
            }
        }

        // Adds "key column = its value" for each key column of the entity, and returns those columns.
        private List<AttributeMapping> KeyCondition(EntityObject entity, CriteriaRetrieve criteria)
        {
            List<AttributeMapping> maps = AttributeMapping.Of(entity.GetType());
            List<string> keys = KeyColumns(maps[0].TableName);
            List<AttributeMapping> keyMaps = maps.Where(m => keys.Contains(m.ColumnName.ToLowerInvariant())).ToList();
            Condition condition = criteria.NewCondition();
            foreach (AttributeMapping m in keyMaps) condition.Equals(m.ColumnName, m.Property.GetValue(entity));
            return keyMaps;
        }

        private List<EntityObject> Retrieve(CriteriaRetrieve criteria)
        {
            List<AttributeMapping> maps = AttributeMapping.Of(criteria.EntityType);
            string sql = "SELECT " + string.Join(", ", maps.Select(m => m.ColumnName)) + " FROM " + maps[0].TableName + criteria.Where();
            return Run(sql, criteria.Values, reader =>
            {
                List<EntityObject> list = new List<EntityObject>();
                while (reader.Read())
                {
                    EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
                    foreach (AttributeMapping m in maps)
                    {
                        object value = reader[m.ColumnName];
                        if (value != DBNull.Value) m.Property.SetValue(entity, Convert.ChangeType(value, m.Property.PropertyType));
                    }
                    entity.Verified = true;
                    list.Add(entity);
                }
                return list;
            });
        }

        /// <summary>Loads the entity by its key values; sets Verified when the row is found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
            KeyCondition(entity, criteria);
            EntityObject found = Retrieve(criteria).FirstOrDefault();
            if (found == null) return;
            foreach (AttributeMapping m in AttributeMapping.Of(entity.GetType())) m.Property.SetValue(entity, m.Property.GetValue(found));
            entity.Verified = true;
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return Retrieve(criteria).FirstOrDefault();
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return Retrieve(criteria).Cast<T>().ToList();
        }

        /// <summary>Inserts a new entity, or updates a loaded one by its key.</summary>
        public void SaveChanges(EntityObject entity)
        {
            List<AttributeMapping> maps = AttributeMapping.Of(entity.GetType());
            CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
            string sql;
            if (entity.Verified)
            {
                List<AttributeMapping> keys = KeyCondition(entity, criteria);
                string where = criteria.Where();
                sql = "UPDATE " + maps[0].TableName + " SET "
                    + string.Join(", ", maps.Except(keys).Select(m => m.ColumnName + " = " + criteria.Parameter(m.Property.GetValue(entity)))) + where;
            }
            else
            {
                sql = "INSERT INTO " + maps[0].TableName + " (" + string.Join(", ", maps.Select(m => m.ColumnName))
                    + ") VALUES (" + string.Join(", ", maps.Select(m => criteria.Parameter(m.Property.GetValue(entity)))) + ")";
            }
            Run(sql, criteria.Values, reader => reader.RecordsAffected);
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
            KeyCondition(entity, criteria);
            Run("DELETE FROM " + AttributeMapping.Of(entity.GetType())[0].TableName + criteria.Where(), criteria.Values, reader => reader.RecordsAffected);
        }
    }
}

namespace Dot.StreamObject.Shared
{
    /// <summary>Reads the rows of a statement made by ZZQLite, with the values it left on the context.</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Row;

        public QueryRows(StreamContext trans) { _Trans = trans; }

        public string CommandText { get; set; } = "";
        public int Top { get; set; }
        public bool EOF { get { return _Row >= _Rows.Count; } }
        public object this[int index] { get { return _Rows[_Row][index]; } }

        public void Open()
        {
            _Row = 0;
            _Rows = _Trans.Run(CommandText, _Trans.Parameters, reader =>
            {
                List<object[]> rows = new List<object[]>();
                while ((Top <= 0 || rows.Count < Top) && reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                return rows;
            });
        }

        public void MoveNext() { _Row++; }
        public void Close() { _Rows.Clear(); }
    }
}
