using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ChartManager.Controls;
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

            // Mono's file dialog falls back to the desktop when its last folder is gone
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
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
            Type type = target.GetType();
            while (type.GetField(field, Any) == null)
            {
                type = type.BaseType;
            }

            return (T)type.GetField(field, Any).GetValue(target);
        }

        internal static object Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, Any).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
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
    /// The main form as the program starts it, and its parts.
    /// </summary>
    internal static class App
    {
        internal static ChartManagerForm Start()
        {
            ChartManagerForm form = new ChartManagerForm();
            Assert.True(form.OK);
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static SelectionControl Selection(ChartManagerForm form)
        {
            return Private.Get<SelectionControl>(form, "selectionContol");
        }

        internal static WorkspaceManager Manager(ChartManagerForm form)
        {
            return Private.Get<WorkspaceManager>(form, "manager");
        }

        internal static ZedGraph.MasterPane Chart(ChartManagerForm form)
        {
            return Private.Get<ZedGraph.ZedGraphControl>(form, "chartControl").MasterPane;
        }

        /// <summary>
        /// Drops files on the selection view, answering a replace question with the result.
        /// </summary>
        internal static void Drop(ChartManagerForm form, DialogResult result, params string[] files)
        {
            DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0,
                DragDropEffects.Copy, DragDropEffects.Copy);
            Dialogs.Answer(result, null, delegate { Private.Call(Selection(form), "selectionView_DragDrop", form, drop); });
        }

        internal static void Drop(ChartManagerForm form, params string[] files)
        {
            Drop(form, DialogResult.Yes, files);
        }

        /// <summary>
        /// The items of the workspace with their stored selections, as a restart loads them.
        /// </summary>
        internal static QLDItems StoredItems(WorkspaceManager manager)
        {
            QLDItems items = null;
            manager.LoadItems(ref items);
            manager.LoadItemSelections(items);
            return items;
        }
    }

    /// <summary>
    /// Answers the modal dialogs that an action opens, as a user would.
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Message boxes get the result; Mono's file dialogs get the file name typed in and their
        /// Open or Save button clicked.
        /// </summary>
        internal static void Answer(DialogResult result, string fileName, Action action)
        {
            Answer(delegate(Form form)
            {
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                if (owner != null)
                {
                    object dialog = owner.GetValue(form);
                    Private.Get<ComboBox>(dialog, "fileNameComboBox").Text = fileName;
                    Private.Get<Button>(dialog, "openSaveButton").PerformClick();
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
        /// Hands each modal dialog that shows while the action runs to answer, until it closes.
        /// </summary>
        internal static void Answer(Func<Form, bool> answer, Action action)
        {
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        // Answered from the dialog's own queue, so that a dialog it opens in turn
                        // is answered too
                        form.BeginInvoke(new MethodInvoker(delegate
                        {
                            if (form.Modal && form.Visible)
                            {
                                answer(form);
                            }
                        }));
                    }
                };
                timer.Start();
                action();
            }
        }
    }
}
