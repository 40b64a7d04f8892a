using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ChartManager.Properties;
using Xunit;

// The workspace, the settings and the registry are shared by the whole program
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChartManager.Tests
{
    /// <summary>
    /// A workspace in a folder of its own, made the last chosen one as the form's handlers make
    /// it; the folder is also the current one, where the default workspace lies.
    /// </summary>
    internal sealed class TempWorkspace : IDisposable
    {
        private readonly string folder;

        internal TempWorkspace()
        {
            folder = Path.Combine(Path.GetTempPath(), "chartmanager-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Use(File("Workspace.db3"));
        }

        internal string File(string name)
        {
            return Path.Combine(folder, name);
        }

        internal static void Use(string path)
        {
            Settings.Default.CurrentConnectionString = "Data Source=" + path;
            Application.UserAppDataRegistry.SetValue("ConnectionString", Settings.Default.CurrentConnectionString);
        }

        /// <summary>
        /// Writes a result file as the exporter gives it. Each row is "group,sample,compound,value";
        /// an empty value leaves the compound's analconc out. The confirmation ion peak holds the
        /// value plus 100.
        /// </summary>
        internal string Qld(string name, params string[] rows)
        {
            StringBuilder xml = new StringBuilder("<QUANTIFY><DATASET name=\"" + name + "\">");
            string[] last = new string[] { null, null };
            foreach (string row in rows)
            {
                string[] field = row.Split(',');
                if (field[0] != last[0] || field[1] != last[1])
                {
                    xml.Append(last[1] == null ? "" : "</SAMPLE>");
                    if (field[0] != last[0])
                    {
                        xml.Append(last[0] == null ? "" : "</GROUP>").Append("<GROUP name=\"" + field[0] + "\">");
                    }

                    xml.Append("<SAMPLE name=\"" + field[1] + "\" type=\"Analyte\" sampleid=\"" + field[1].ToLower() + "\">");
                }

                string value = field[3].Length > 0 ? " analconc=\"" + field[3] + "\"" : "";
                string confirmation = field[3].Length > 0 ? (double.Parse(field[3]) + 100).ToString() : "0";
                xml.Append("<COMPOUND name=\"" + field[2] + "\"><PEAK" + value + " rt=\"1.5\" />" +
                    "<CONFIRMATIONIONPEAK1 analconc=\"" + confirmation + "\" /></COMPOUND>");
                last = field;
            }

            xml.Append("</SAMPLE></GROUP></DATASET></QUANTIFY>");
            string path = File(name);
            System.IO.File.WriteAllText(path, xml.ToString());
            return path;
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    internal static class Private
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        internal static object Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, Any).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Clicks a handler of the form or control, as its menu item or button does.
        /// </summary>
        internal static void Click(object target, string handler)
        {
            Call(target, handler, null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Answers the modal dialogs that an action opens, as a user would.
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Message boxes get the result; file dialogs get the file name and OK.
        /// </summary>
        internal static void Answer(DialogResult result, string fileName, Action action)
        {
            Answer(delegate(Form form)
            {
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                if (owner != null)
                {
                    ((FileDialog)owner.GetValue(form)).FileName = fileName;
                    form.DialogResult = DialogResult.OK;
                    return true;
                }

                if (form.GetType().Name.Contains("MessageBox"))
                {
                    form.DialogResult = result;
                    return true;
                }

                return false;
            }, action);
        }

        /// <summary>
        /// Hands each shown modal dialog to answer until it takes one.
        /// </summary>
        internal static void Answer(Func<Form, bool> answer, Action action)
        {
            bool answered = false;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        if (!answered && form.Modal && form.Visible && answer(form))
                        {
                            answered = true;
                            timer.Stop();
                        }
                    }
                };
                timer.Start();
                action();
            }
        }
    }
}
