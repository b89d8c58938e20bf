// Stands in for the setup, which can't run here: it does the setup's part of an uninstall.
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using DBCustomAction;

namespace SetupHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DBActionIntaller installer = new DBActionIntaller();
            installer.Context = new InstallContext();
            installer.Context.Parameters["dbpath"] = args[0];
            typeof(DBActionIntaller)
                .GetMethod("OnAfterUninstall", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(installer, new object[] { new Hashtable() });
        }
    }
}
