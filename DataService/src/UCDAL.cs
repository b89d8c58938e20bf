/*
 * Wraps a typed DataSet as a designer component and moves its tables to and from the database
 * through generated table adapters. The DataSet is created on first access and shared by every
 * method. Each fill and update builds a fresh adapter for its single call. Fill methods clear
 * their table first, so any unsaved edits in it are lost. Row add and delete only change the
 * in-memory table; nothing is written until the matching Update method runs.
 */
using System.ComponentModel;
using System.Data;
using DataService.Data.UCDataSetTableAdapters;
using DataService.Data;

namespace DataService
{
    public class UCDAL : Component
    {
        private IContainer components;
        private UCDataSet ucDataSet;

        public UCDAL()
        {
            InitializeComponent();
        }

        public UCDAL(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Created on first read, so callers never get null. Setting null makes the next read build
        /// a new, empty DataSet.
        /// </summary>
        public UCDataSet UCDataService
        {
            get
            {
                if (this.ucDataSet == null)
                {
                    this.ucDataSet = new UCDataSet();
                }

                return this.ucDataSet;
            }

            set
            {
                this.ucDataSet = value;
            }
        }


        #region Collectiontable
        /// <summary>
        /// Clearing before Fill drops rows the database no longer has, along with any pending edits
        /// in the Collection table.
        /// </summary>
        public void CollectionFill()
        {
            UCDataService.Collection.Clear();
            CollectionTableAdapter collectionTableAdapter = new CollectionTableAdapter();
            collectionTableAdapter.Fill(UCDataService.Collection);
        }

        public void CollectionUpdate()
        {
            CollectionTableAdapter collectionTableAdapter = new CollectionTableAdapter();
            collectionTableAdapter.Update(UCDataService.Collection);
            // Volumes are reloaded after collections are saved, so volume rows reflect changes
            // made on the database side by collection inserts or deletes; unsaved volume changes
            // are put back, but for volumes that the database no longer holds.
            DataTable volumeChanges = UCDataService.Volume.GetChanges() ?? UCDataService.Volume.Clone();
            VolumeFill();
            // OriginalRows selects modified and deleted rows only. Added rows have no original
            // version, so they are always kept. Select returns an array, so removing rows inside
            // the loop is allowed.
            foreach (DataRow change in volumeChanges.Select(null, null, DataViewRowState.OriginalRows))
            {
                // Find looks up the primary key, so the Volume table must have one defined.
                if (UCDataService.Volume.Rows.Find(change["ID", DataRowVersion.Original]) == null)
                {
                    volumeChanges.Rows.Remove(change);
                }
            }

            // Merge matches rows by primary key and lays the kept changes over the reloaded rows,
            // so they stay pending for VolumeUpdate.
            UCDataService.Volume.Merge(volumeChanges);
        }

        /// <summary>
        /// The row is added in the Added state and is inserted only when CollectionUpdate runs.
        /// </summary>
        public UCDataSet.CollectionRow CollectionAddNew()
        {
            UCDataSet.CollectionRow newCollectionRow = UCDataService.Collection.NewCollectionRow();
            UCDataService.Collection.AddCollectionRow(newCollectionRow);
            return newCollectionRow;
        }

        /// <summary>
        /// Delete marks a saved row as Deleted so Update removes it. A row still in the Added state
        /// is dropped at once.
        /// </summary>
        public void CollectionDelete(UCDataSet.CollectionRow deleteCollectionRow)
        {
            deleteCollectionRow.Delete();
        }
        #endregion

        #region VolumeTable
        public void VolumeFill()
        {
            UCDataService.Volume.Clear();
            VolumeTableAdapter volumeTableAdapter = new VolumeTableAdapter();
            volumeTableAdapter.Fill(UCDataService.Volume);
        }

        public void VolumeUpdate()
        {
            VolumeTableAdapter volumeTableAdapter = new VolumeTableAdapter();
            volumeTableAdapter.Update(UCDataService.Volume);
        }

        public UCDataSet.VolumeRow VolumeAddNew()
        {
            UCDataSet.VolumeRow newVolumeRow = UCDataService.Volume.NewVolumeRow();
            UCDataService.Volume.AddVolumeRow(newVolumeRow);
            return newVolumeRow;
        }

        public void VolumeDelete(UCDataSet.VolumeRow deleteVolumeRow)
        {
            deleteVolumeRow.Delete();
        }
        #endregion

        /// <summary>
        /// The query's result is nullable, and .Value throws InvalidOperationException when it
        /// returns no value.
        /// </summary>
        public int GetLastVolumeID()
        {
            VolumeTableAdapter volumeTableAdapter = new VolumeTableAdapter();
            return volumeTableAdapter.GetLastVolumeID().Value;
        }

        #region FileTable
        public void FileFill(int idVolume, string treeCode)
        {
            // Position is the tree code's length plus 6. For example, "001002" gives 12, and a
            // null or empty code becomes "000" with 6.
            int position = 0;
            if(treeCode == null || treeCode == string.Empty)
            {
                treeCode = "000";
                position = 6;
            }
            else
            {
                position = treeCode.Length + 6;
            }

            UCDataService.File.Clear();
            FileTableAdapter fileTableAdapter = new FileTableAdapter();
            fileTableAdapter.FillIdVolumeTreeCode(UCDataService.File, idVolume, treeCode, position);
        }

        public void FileUpdate()
        {
            FileTableAdapter fileTableAdapter = new FileTableAdapter();
            fileTableAdapter.Update(UCDataService.File);
        }

        public void FileDelete(UCDataSet.FileRow deleteFileRow)
        {
            deleteFileRow.Delete();
        }
        #endregion

        /// <summary>
        /// Fills the table passed in by the caller, not the shared DataSet.
        /// </summary>
        public void SearchViewFill(UCDataSet.SearchViewDataTable searchResult, string filePath, bool directoryOnly, int collectionId)
        {
            SearchViewTableAdapter searchViewTableAdapter = new SearchViewTableAdapter();
            searchViewTableAdapter.FillByCriteria(searchResult, filePath, directoryOnly, collectionId);
        }

        public void SearchViewFill(UCDataSet.SearchViewDataTable searchResult, int collectionId)
        {
            SearchViewTableAdapter searchViewTableAdapter = new SearchViewTableAdapter();
            searchViewTableAdapter.FillByCriteria(searchResult, collectionId);
        }

        public void ParameterFill()
        {
            UCDataService.Parameter.Clear();
            ParameterTableAdapter parameterTableAdapter = new ParameterTableAdapter();
            parameterTableAdapter.Fill(UCDataService.Parameter);
        }
    }
}
