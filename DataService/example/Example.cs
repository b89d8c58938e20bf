using System;
using System.Data;
using DataService;

namespace Example
{
    // Adds the collection named on the command line to UC.db beside this program.
    public static class Program
    {
        public static void Main(string[] args)
        {
            UCDAL dal = new UCDAL();
            dal.CollectionAddNew()["Name"] = args[0];
            dal.CollectionUpdate();
            // Read back, as the database numbers the saved rows.
            dal.CollectionFill();
            foreach (DataRow row in dal.UCDataService.Collection.Rows)
            {
                Console.WriteLine("Collection: " + string.Join(", ", row.ItemArray));
            }
        }
    }
}
