/*
 * Holds in memory the five tables the data layer reads and saves. Collection, Volume and File
 * share a generic base that gives them an integer ID key and makes each row they create an
 * instance of their row class. SearchView and Parameter are plain tables. Columns not declared
 * here are added by the adapters' fills.
 */
using System;
using System.Data;

namespace DataService.Data
{
    public class UCDataSet : DataSet
    {
        public UCDataSet()
        {
            // Property initializers run before this body, so all five tables already exist to be
            // added, in this order.
            this.Tables.AddRange(new DataTable[] { this.Collection, this.Volume, this.File, this.SearchView, this.Parameter });
        }

        public CollectionDataTable Collection { get; } = new CollectionDataTable();

        public VolumeDataTable Volume { get; } = new VolumeDataTable();

        /// <summary>
        /// Only ID is declared here; the other columns, such as Path, arrive with the first fill.
        /// </summary>
        public UCDataTable<FileRow> File { get; } = new UCDataTable<FileRow>("File");

        public SearchViewDataTable SearchView { get; } = new SearchViewDataTable();

        public DataTable Parameter { get; } = new DataTable("Parameter");

        // The ID of an unsaved row counts down from -1, so it matches no saved row.
        public class UCDataTable<TRow> : DataTable where TRow : DataRow
        {
            public UCDataTable(string tableName) : base(tableName)
            {
                DataColumn id = this.Columns.Add("ID", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // With this key, a repeated fill refreshes rows with the same ID instead of adding
                // copies.
                this.PrimaryKey = new[] { id };
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // TRow needs a public constructor taking a DataRowBuilder, or this throws at run
                // time; each row class below has one. This is what makes casts to FileRow and the
                // others hold, even on filled rows.
                return (TRow)Activator.CreateInstance(typeof(TRow), builder);
            }
        }

        public class CollectionDataTable : UCDataTable<CollectionRow>
        {
            public CollectionDataTable() : base("Collection")
            {
                this.Columns.Add("Name", typeof(string));
            }

            public CollectionRow NewCollectionRow()
            {
                // The row already has its next negative ID, but it only joins the table through
                // AddCollectionRow.
                return (CollectionRow)this.NewRow();
            }

            public void AddCollectionRow(CollectionRow row)
            {
                this.Rows.Add(row);
            }
        }

        public class VolumeDataTable : UCDataTable<VolumeRow>
        {
            public VolumeDataTable() : base("Volume")
            {
                this.Columns.Add("IdCollection", typeof(int));
                this.Columns.Add("Name", typeof(string));
            }

            public VolumeRow NewVolumeRow()
            {
                return (VolumeRow)this.NewRow();
            }

            public void AddVolumeRow(VolumeRow row)
            {
                this.Rows.Add(row);
            }
        }

        /// <summary>
        /// With no key, repeated fills into one of these append rows rather than merge them.
        /// </summary>
        public class SearchViewDataTable : DataTable
        {
            public SearchViewDataTable() : base("SearchView")
            {
            }
        }

        public class CollectionRow : DataRow
        {
            public CollectionRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class VolumeRow : DataRow
        {
            public VolumeRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class FileRow : DataRow
        {
            public FileRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
