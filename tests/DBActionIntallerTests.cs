using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class DBActionIntallerTests
    {
        [Fact]
        public void UninstallKeepsTheDataFileOnYesAndDeletesItOnNo()
        {
            string dbpath = Path.GetTempFileName();
            Uninstall(dbpath, DialogResult.Yes);
            Assert.True(File.Exists(dbpath));
            Uninstall(dbpath, DialogResult.No);
            Assert.False(File.Exists(dbpath));
            Uninstall(dbpath, DialogResult.No, "The data file hasn't been found !");
        }

        // The setup's call waits on each message box, so it runs on a thread of its own.
        private static void Uninstall(string dbpath, DialogResult answer, string error = null)
        {
            Thread setup = new Thread(() => SetupHost.Program.Main(new[] { dbpath }));
            setup.Start();
            Answer("Keep information", answer);
            if (error != null)
            {
                Form box = Answer("Error", DialogResult.OK);
                Assert.Equal(error, box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            }

            Assert.True(setup.Join(10000));
        }

        // Under Mono a message box is a Form with its caption as Text, closed by a DialogResult.
        private static Form Answer(string caption, DialogResult answer)
        {
            Form box = null;
            Assert.True(SpinWait.SpinUntil(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == caption)) != null, 10000));
            box.Invoke(new Action(() => box.DialogResult = answer));
            return box;
        }
    }
}
