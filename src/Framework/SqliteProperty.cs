/*
 * Maps a class to a same-named SQLite table whose columns are the class's public instance fields,
 * matched by name. The two load methods pass readTable a row callback. readTable checks the
 * connection and the table through isTable, then calls the callback once per row, and readRow
 * copies each column into the field of the same name. save overwrites the table in one transaction
 * so that it holds exactly one row. Every method does nothing while the base's vConnection is
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

// Rows as objects: a row class is a table of its name, its public fields are the columns.
public class SqliteProperty : SqliteBase
{
    // the base of a table kept as a single row
    public class SqliteData
    {
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    // every row of T's table
    public void load<T>(ref List<T> _rows) where T : new()
    {
        // A lambda cannot capture a ref parameter, so the list is copied to a local. Rows are
        // appended, so a list that already has items keeps them and gains the table's rows.
        List<T> kRows = _rows;
        readTable(typeof(T).Name, string.Empty, _reader => { T kRow = new T(); readRow(_reader, kRow); kRows.Add(kRow); });
    }

    //-------------------------------------------------------------------
    // fills the row from the first row of its table
    public void load<T>(T _row)
    {
        // LIMIT 1 runs the callback at most once. An empty or missing table leaves every field of
        // the row as it was.
        readTable(typeof(T).Name, " LIMIT 1", _reader => readRow(_reader, _row));
    }

    //-------------------------------------------------------------------
    private void readTable(string _table, string _limit, System.Action<SqliteDataReader> _onRow)
    {
        // A missing table is not an error: the callback never runs, and callers get their list or
        // row back unchanged.
        if (vConnection == null || isTable(_table) == false)
        {
            return;
        }
        using (SqliteCommand kCommand = vConnection.CreateCommand())
        {
            // _limit is appended straight after the quoted name, so it needs its own leading
            // space, as in " LIMIT 1", or must be empty.
            kCommand.CommandText = "SELECT * FROM \"" + _table + "\"" + _limit;
            using (SqliteDataReader kReader = kCommand.ExecuteReader())
            {
                while (kReader.Read())
                {
                    _onRow(kReader);
                }
            }
        }
    }

    //-------------------------------------------------------------------
    // keeps the row as the only row of its table
    public void save<T>(T _row)
    {
        if (vConnection == null)
        {
            return;
        }
        // Only one table is ever written per type, and it is named after the type.
        string kTable = "\"" + typeof(T).Name + "\"";
        FieldInfo[] kFields = columns(typeof(T));
        using (SqliteTransaction kTransaction = vConnection.BeginTransaction())
        using (SqliteCommand kCommand = vConnection.CreateCommand())
        {
            kCommand.Transaction = kTransaction;
            // The columns have no declared type, which SQLite allows, so each value keeps the
            // storage class of its parameter. If the table already exists it keeps its columns,
            // and the INSERT's one placeholder per field must fit them. DELETE runs before INSERT
            // so that any earlier row is replaced.
            kCommand.CommandText = "CREATE TABLE IF NOT EXISTS " + kTable + " (" + string.Join(", ", kFields.Select(_field => "\"" + _field.Name + "\"")) + ");"
                + "DELETE FROM " + kTable + ";"
                + "INSERT INTO " + kTable + " VALUES (" + string.Join(", ", kFields.Select((_field, _index) => "$p" + _index)) + ");";
            for (int i = 0; i < kFields.Length; ++i)
            {
                // The same kFields array builds both the column list and the values, so $p0..$pN
                // follow the column order. A null field is stored as NULL, and readRow skips NULL
                // on load, so that field keeps its default.
                kCommand.Parameters.AddWithValue("$p" + i, kFields[i].GetValue(_row) ?? System.DBNull.Value);
            }
            kCommand.ExecuteNonQuery();
            // Nothing is written unless Commit is reached. If ExecuteNonQuery throws, disposing
            // the transaction rolls it back and the old row stays.
            kTransaction.Commit();
        }
    }

    //-------------------------------------------------------------------
    private bool isTable(string _name)
    {
        using (SqliteCommand kCommand = vConnection.CreateCommand())
        {
            kCommand.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
            kCommand.Parameters.AddWithValue("$name", _name);
            // The name is bound as a parameter and compared against sqlite_master, so the lookup
            // matches the exact type name.
            return System.Convert.ToInt64(kCommand.ExecuteScalar()) > 0;
        }
    }

    //-------------------------------------------------------------------
    private static FieldInfo[] columns(System.Type _type)
    {
        return _type.GetFields(BindingFlags.Instance | BindingFlags.Public);
    }

    //-------------------------------------------------------------------
    private static void readRow(SqliteDataReader _reader, object _row)
    {
        foreach (FieldInfo kField in columns(_row.GetType()))
        {
            int kOrdinal;
            try
            {
                // A field with no column of its name is skipped instead of failing the whole row.
                kOrdinal = _reader.GetOrdinal(kField.Name);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                continue;
            }
            if (_reader.IsDBNull(kOrdinal))
            {
                continue;
            }
            // The stored value is converted to the field's type. For example, SQLite gives back an
            // integer as long 3, which becomes 3 for an int field, or true for a bool field if the
            // value is 1. A REAL comes back as double and is narrowed for a float field.
            kField.SetValue(_row, System.Convert.ChangeType(_reader.GetValue(kOrdinal), kField.FieldType, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
