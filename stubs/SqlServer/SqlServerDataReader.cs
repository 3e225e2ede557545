// Stand-in for SQL Server: returns each value typed by its column's declared SQL Server type, as SQL Server does.
using System;
using System.Collections;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace SqlServer.StandIn
{
    /// <summary>A SQLite data reader whose values are typed as SQL Server types them.</summary>
    public class SqlServerDataReader : DbDataReader
    {
        /// <summary>
        /// Wraps a SQLite reader and converts each value to the .NET type of its column's declared
        /// SQL Server type. GetFieldType works out each column's type on first use and keeps it
        /// until NextResult clears it.
        /// </summary>
        private readonly SqliteDataReader _reader;
        private Type[] _types;

        public SqlServerDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// The column's type from its declared SQL Server type; an expression with no declared type
        /// takes the type of its first value, an integer being an int (COUNT(*)).
        /// </summary>
        public override Type GetFieldType(int ordinal)
        {
            if (_types == null)
                _types = new Type[_reader.FieldCount];
            if (_types[ordinal] == null)
            {
                string type = _reader.GetDataTypeName(ordinal).ToLowerInvariant();
                // A tinyint column matches none of these names, so it takes SQLite's integer type,
                // an Int64, unlike SqlDataReader, which gives a Byte.
                if (type == "uniqueidentifier")
                    _types[ordinal] = typeof(Guid);
                else if (type == "bit")
                    _types[ordinal] = typeof(bool);
                else if (type == "smallint")
                    _types[ordinal] = typeof(short);
                else if (type == "int" || type == "integer")
                    _types[ordinal] = typeof(int);
                else if (type == "datetime" || type == "date")
                    _types[ordinal] = typeof(DateTime);
                else if (type == "decimal" || type == "numeric")
                    _types[ordinal] = typeof(decimal);
                else if (type.Contains("char") || type == "text")
                    _types[ordinal] = typeof(string);
                else
                    _types[ordinal] = _reader.GetFieldType(ordinal);
            }
            return _types[ordinal];
        }

        public override object GetValue(int ordinal)
        {
            if (_reader.IsDBNull(ordinal))
                return DBNull.Value;
            Type type = GetFieldType(ordinal);
            if (type == typeof(Guid))
                return _reader.GetGuid(ordinal);
            if (type == typeof(bool))
                return _reader.GetBoolean(ordinal);
            if (type == typeof(short))
                return _reader.GetInt16(ordinal);
            if (type == typeof(int))
                return _reader.GetInt32(ordinal);
            if (type == typeof(DateTime))
                return _reader.GetDateTime(ordinal);
            if (type == typeof(decimal))
                return _reader.GetDecimal(ordinal);
            if (type == typeof(string))
                return _reader.GetString(ordinal);
            return _reader.GetValue(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool Read() { return _reader.Read(); }
        public override bool NextResult() { _types = null; return _reader.NextResult(); }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override int Depth { get { return _reader.Depth; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return _reader.RecordsAffected; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reader.Dispose();
            base.Dispose(disposing);
        }
    }
}
