using System;
using System.Data;
using DataService;

namespace Example
{
    // Adds the collection named on the command line, with a volume, to UC.db beside this program.
    public static class Program
    {
        public static void Main(string[] args)
        {
            UCDAL dal = new UCDAL();
            dal.CollectionAddNew()["Name"] = args[0];
            dal.CollectionUpdate();
            // The database numbers saved rows, so the new collection's ID is read back.
            dal.CollectionFill();
            DataRowCollection collections = dal.UCDataService.Collection.Rows;
            DataRow volume = dal.VolumeAddNew();
            volume["IdCollection"] = collections[collections.Count - 1]["ID"];
            volume["Name"] = args[0] + " 1";
            dal.VolumeUpdate();
            Console.WriteLine("Last volume: " + dal.GetLastVolumeID());
            dal.VolumeFill();
            foreach (DataTable table in new DataTable[] { dal.UCDataService.Collection, dal.UCDataService.Volume })
            {
                foreach (DataRow row in table.Rows)
                {
                    Console.WriteLine(table.TableName + ": " + string.Join(", ", row.ItemArray));
                }
            }
        }
    }
}
