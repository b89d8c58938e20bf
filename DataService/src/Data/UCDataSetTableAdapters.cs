/*
 * Moves rows between the data set's tables and UC.db. Each adapter queries the table named by its
 * class name without "TableAdapter". Fills narrow that query with a WHERE clause whose values are
 * bound as @p parameters. Update has a command builder write the inserts, changes and deletes.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace DataService.Data.UCDataSetTableAdapters
{
    // Reads and saves the table or view that the adapter's class is named after.
    public class UCTableAdapter
    {
        // UC.db in the program's data folder, where the setup installs it.
        protected const string ConnectionString = "Data Source=|DataDirectory|UC.db";

        public int Fill(DataTable dataTable)
        {
            // SQLite reads 1 as true, so this fills every row.
            return this.FillWhere(dataTable, "1");
        }

        public int Update(DataTable dataTable)
        {
            // The builder derives its commands from this SELECT, which needs the table's key, and
            // it must stay alive until Update returns.
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(this.Select(), ConnectionString))
            using (new SqliteCommandBuilder(adapter))
            {
                return adapter.Update(dataTable);
            }
        }

        // The condition's @p0, @p1... take the values in order.
        protected int FillWhere(DataTable dataTable, string condition, params object[] values)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(this.Select() + " WHERE " + condition, ConnectionString))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    adapter.SelectCommand.Parameters.AddWithValue("@p" + i, values[i]);
                }

                return adapter.Fill(dataTable);
            }
        }

        private string Select()
        {
            // Renaming a subclass changes the table it reads; for example, SearchViewTableAdapter
            // reads SearchView.
            return "SELECT * FROM " + this.GetType().Name.Replace("TableAdapter", string.Empty);
        }
    }

    public class CollectionTableAdapter : UCTableAdapter
    {
    }

    public class VolumeTableAdapter : UCTableAdapter
    {
        public int? GetLastVolumeID()
        {
            using (SqliteConnection connection = new SqliteConnection(ConnectionString))
            {
                connection.Open();
                // MAX over an empty table gives NULL, which comes back as DBNull and is returned
                // as null.
                object id = new SqliteCommand("SELECT MAX(ID) FROM Volume", connection).ExecuteScalar();
                return id is DBNull ? (int?)null : Convert.ToInt32(id);
            }
        }
    }

    public class FileTableAdapter : UCTableAdapter
    {
        // One folder's files: their tree code starts with the folder's and is position long.
        public int FillIdVolumeTreeCode(DataTable dataTable, int idVolume, string treeCode, int position)
        {
            // With treeCode "000001" and position 12, volume 1 of the test data matches only
            // '000001000001', which is Rock/b.mp3.
            return this.FillWhere(dataTable, "IdVolume = @p0 AND substr(TreeCode, 1, length(@p1)) = @p1 AND length(TreeCode) = @p2", idVolume, treeCode, position);
        }
    }

    public class SearchViewTableAdapter : UCTableAdapter
    {
        public int FillByCriteria(DataTable dataTable, string filePath, bool directoryOnly, int collectionId)
        {
            // LIKE finds filePath anywhere in Path, ignoring ASCII case, and any % or _ in it acts
            // as a wildcard. When directoryOnly is false, @p2 is 0 and every row passes.
            return this.FillWhere(dataTable, "IdCollection = @p0 AND Path LIKE '%' || @p1 || '%' AND (@p2 = 0 OR IsDirectory)", collectionId, filePath, directoryOnly);
        }

        public int FillByCriteria(DataTable dataTable, int collectionId)
        {
            return this.FillWhere(dataTable, "IdCollection = @p0", collectionId);
        }
    }

    public class ParameterTableAdapter : UCTableAdapter
    {
    }
}
