/*
 * Holds at most one open SQLite connection; connect closes any earlier one before opening the new
 * path.
 */
using Microsoft.Data.Sqlite;

// A connection to one SQLite file.
public class SqliteBase
{
    public class Error
    {
    }

    protected SqliteConnection vConnection = null;

    //-------------------------------------------------------------------
    // opens (or creates) the file; null when it worked
    public Error connect(string _path)
    {
        disconnect();
        try
        {
            // With pooling off, Close releases the underlying connection instead of keeping it in
            // a pool.
            vConnection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _path, Pooling = false }.ToString());
            vConnection.Open();
            return null;
        }
        catch (SqliteException)
        {
            // Only a SqliteException is turned into an Error; other exceptions pass to the caller.
            vConnection = null;
            return new Error();
        }
    }

    //-------------------------------------------------------------------
    public void disconnect()
    {
        if (vConnection != null)
        {
            vConnection.Close();
            vConnection.Dispose();
            // Set to null so that repeated disconnect or destroy calls do nothing.
            vConnection = null;
        }
    }

    //-------------------------------------------------------------------
    public virtual void destroy()
    {
        disconnect();
    }
}
