/*
 * Runs the data layer against a real UC.db. Because xUnit builds a new instance per test, the
 * constructor gives each test a fresh folder. There the sqlite3 tool builds the database from
 * Data/UC.sql and seeds two collections, two volumes, four files and one parameter. Each test then
 * works through UCDAL's fills, edits and updates and checks what comes back from the file.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DataService;
using DataService.Data;
using Xunit;

namespace Tests
{
    public class UCDALTests
    {
        /// <summary>
        /// Built before the constructor body runs, so before DataDirectory names the new folder.
        /// </summary>
        private readonly UCDAL dal = new UCDAL();

        // Each test gets its own data folder, where sqlite3 makes UC.db from the shipped schema.
        public UCDALTests()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // WaitForExit keeps the test from starting before the database exists. sqlite3 must be
            // on the path, and Data/UC.sql must be under the working folder.
            Process.Start("sqlite3", folder + "/UC.db \".read Data/UC.sql\" \"" +
                "INSERT INTO Collection VALUES (1, 'Music'), (2, 'Films');" +
                "INSERT INTO Volume VALUES (1, 1, 'CD1'), (2, 2, 'DVD1');" +
                "INSERT INTO File VALUES (1, 1, '000001', 'Rock', 1), (2, 1, '000002', 'a.txt', 0)," +
                "(3, 1, '000001000001', 'Rock/b.mp3', 0), (4, 2, '000001', 'Rock', 1);" +
                "INSERT INTO Parameter VALUES ('Version', '1');\"").WaitForExit();
        }

        [Fact]
        public void CollectionsAreSavedReadBackAndDeletedWithTheirVolumes()
        {
            this.dal.CollectionAddNew()["Name"] = "Books";
            this.dal.CollectionUpdate();
            // A second UCDAL reads Books back from the file rather than from the first one's
            // memory.
            UCDAL reader = new UCDAL();
            reader.CollectionFill();
            Assert.Equal(new object[] { "Music", "Films", "Books" }, Values(reader.UCDataService.Collection, "Name"));
            reader.VolumeFill();
            reader.UCDataService.Volume.Rows[1]["Name"] = "DVD2";
            reader.UCDataService.Volume.Rows[0]["Name"] = "CD2";
            reader.CollectionDelete((UCDataSet.CollectionRow)reader.UCDataService.Collection.Rows[0]);
            reader.CollectionUpdate();
            reader.VolumeUpdate();
            reader.VolumeFill();
            // CD2 belonged to Music, so the test expects that volume to go with its collection and
            // only the DVD2 rename to survive.
            Assert.Equal(new object[] { "DVD2" }, Values(reader.UCDataService.Volume, "Name"));
        }

        [Fact]
        public void VolumesAreSavedCountedAndDeletedWithTheirFiles()
        {
            this.dal.VolumeAddNew()["IdCollection"] = 1;
            this.dal.VolumeUpdate();
            // The seed holds volumes 1 and 2, so the database numbers the new one 3.
            Assert.Equal(3, this.dal.GetLastVolumeID());
            this.dal.VolumeFill();
            foreach (UCDataSet.VolumeRow volume in this.dal.UCDataService.Volume.Select())
            {
                this.dal.VolumeDelete(volume);
            }

            this.dal.VolumeUpdate();
            // With no volume left, MAX(ID) is NULL, and the DAL is expected to throw rather than
            // return it.
            Assert.Throws<InvalidOperationException>(() => this.dal.GetLastVolumeID());
            this.dal.FileFill(1, null);
            Assert.Empty(this.dal.UCDataService.File.Rows);
        }

        [Fact]
        public void FilesAreReadByFolderChangedAndDeleted()
        {
            DataTable files = this.dal.UCDataService.File;
            this.dal.FileFill(1, null);
            // Only volume 1's top-level entries appear: Rock/b.mp3 sits one level down, and volume
            // 2's Rock is left out.
            Assert.Equal(new object[] { "Rock", "a.txt" }, Values(files, "Path"));
            this.dal.FileDelete((UCDataSet.FileRow)files.Rows[1]);
            this.dal.FileUpdate();
            this.dal.FileFill(1, "000001");
            files.Rows[0]["Path"] = "Rock/c.mp3";
            this.dal.FileUpdate();
            UCDataSet.SearchViewDataTable saved = new UCDataSet.SearchViewDataTable();
            // A separate table reads back what was saved and leaves the DAL's own tables
            // untouched.
            this.dal.SearchViewFill(saved, 1);
            Assert.Equal(new object[] { "Rock", "Rock/c.mp3" }, Values(saved, "Path"));
        }

        [Fact]
        public void SearchKeepsTheCollectionsPathsAndFoldersAsked()
        {
            UCDataSet.SearchViewDataTable found = new UCDataSet.SearchViewDataTable();
            this.dal.SearchViewFill(found, "rock", false, 1);
            this.dal.SearchViewFill(found, "Rock", true, 1);
            this.dal.SearchViewFill(found, 2);
            // The three fills append. "rock" finds both of collection 1's paths, the folders-only
            // search keeps just Rock, and collection 2 adds its own Rock.
            Assert.Equal(new object[] { "Rock", "Rock/b.mp3", "Rock", "Rock" }, Values(found, "Path"));
            Assert.Equal(new object[] { "CD1", "CD1", "CD1", "DVD1" }, Values(found, "VolumeName"));
        }

        [Fact]
        public void ParametersAreLoaded()
        {
            this.dal.ParameterFill();
            Assert.Equal(new object[] { "1" }, Values(this.dal.UCDataService.Parameter, "Value"));
        }

        private static object[] Values(DataTable table, string column)
        {
            // Select() skips deleted rows, whose values can't be read.
            return table.Select().Select(row => row[column]).ToArray();
        }
    }
}
