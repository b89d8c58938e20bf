/*
 * After the product is uninstalled, asks the user whether to keep the data file whose path arrives
 * as the "dbpath" install parameter, and deletes it only if the user answers No. Problems are
 * reported in message boxes rather than thrown. ShowContext lists every install parameter in one
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Text;

namespace DBCustomAction
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [RunInstaller(true)]
    public class DBActionIntaller : Installer
    {
        private IContainer components;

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
            this.components = new System.ComponentModel.Container();
        }

        protected override void OnAfterUninstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);

            // The path comes from the custom action's "dbpath" parameter in the install context.
            String dbpath = Context.Parameters["dbpath"].ToString();
            // Only a No answer deletes the file; Yes leaves it where it is.
            if (DialogResult.No == MessageBox.Show("Would you like to keep your CDs's data ?", "Keep information", MessageBoxButtons.YesNo))
            {
                FileInfo info = new FileInfo(dbpath);
                if (info.Exists)
                {
                    try
                    {
                        info.Delete();
                    }
                    catch (Exception ex)
                    {

                        // The delete error is shown and swallowed, so OnAfterUninstall still
                        // returns normally.
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                    MessageBox.Show("The data file hasn't been found !", "Error");
            }

        }

        private void ShowContext(String where)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("From " + where + "\n");
            if(Context.Parameters.Count > 0)
            {
                foreach (String key in Context.Parameters.Keys)
                {
                    // Each parameter name and its value go on their own line.
                    sb.AppendFormat("String={0} Value= {1}\n", key, Context.Parameters[key]);
                }
            }

            MessageBox.Show(sb.ToString());
        }
    }
}
