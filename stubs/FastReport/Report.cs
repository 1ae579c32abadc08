// Stand-in for the report library (FastReport.Report and what MainWin reads of it); no registry
// here serves it. A template (.frx) holds data sources with their columns and a list of texts, in
// which [table.column] marks a field:
//   <Report><Dictionary><TableDataSource Name="table01"><Column Name="xm"/></TableDataSource>
//   </Dictionary><ReportPage><TextObject Name="Text1" Text="姓名：[table01.xm]"/></ReportPage></Report>
// Design opens a window to edit the texts and save the template; Show(true) previews the page
// filled from the registered data; Print sends it to a stand-in printer, a PNG in printer/ of the
// device folder (SELTALIO_DEVICES). Only the members this project calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using FastReport.Data;

namespace FastReport
{
    public class PrintSettings
    {
        public bool ShowDialog = true;
    }

    public class Dictionary
    {
        public readonly List<DataSourceBase> DataSources = new List<DataSourceBase>();
    }

    public class Report : IDisposable
    {
        private static readonly Regex Field = new Regex(@"\[(?<table>[^\[\].]+)\.(?<column>[^\[\]]+)\]");

        public readonly Dictionary Dictionary = new Dictionary();
        public readonly PrintSettings PrintSettings = new PrintSettings();
        /// <summary>The template's texts, in page order.</summary>
        public readonly List<string> Texts = new List<string>();
        /// <summary>The file the template was loaded from or saved to.</summary>
        public string FileName = "";

        public void Load(string fileName)
        {
            XElement root = XElement.Load(fileName);
            FileName = fileName;
            Dictionary.DataSources.Clear();
            Texts.Clear();
            foreach (XElement ds in root.Elements("Dictionary").Elements("TableDataSource"))
            {
                TableDataSource source = new TableDataSource { Name = (string)ds.Attribute("Name"), Enabled = true };
                foreach (XElement c in ds.Elements("Column"))
                    source.Columns.Add(new Column { Name = (string)c.Attribute("Name") });
                Dictionary.DataSources.Add(source);
            }
            foreach (XElement t in root.Elements("ReportPage").Elements("TextObject"))
                Texts.Add((string)t.Attribute("Text") ?? "");
        }

        /// <summary>Writes the enabled data sources and the texts.</summary>
        public void Save(string fileName)
        {
            XElement dictionary = new XElement("Dictionary",
                Dictionary.DataSources.Where(d => d.Enabled).OfType<TableDataSource>().Select(d =>
                    new XElement("TableDataSource", new XAttribute("Name", d.Name),
                        d.Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name))))));
            XElement page = new XElement("ReportPage", new XAttribute("Name", "Page1"),
                Texts.Select((t, i) => new XElement("TextObject", new XAttribute("Name", "Text" + (i + 1)), new XAttribute("Text", t))));
            new XElement("Report", dictionary, page).Save(fileName);
            FileName = fileName;
        }

        /// <summary>
        /// Each table becomes the data source of its name, with its columns; a source the
        /// template already has keeps its columns and gains the new ones.
        /// </summary>
        public void RegisterData(DataSet data)
        {
            foreach (DataTable table in data.Tables)
            {
                TableDataSource source = Dictionary.DataSources.OfType<TableDataSource>().FirstOrDefault(d => d.Name == table.TableName);
                if (source == null)
                {
                    source = new TableDataSource { Name = table.TableName };
                    Dictionary.DataSources.Add(source);
                }
                source.Table = table;
                foreach (DataColumn dc in table.Columns)
                    if (!source.Columns.Any(c => c.Name == dc.ColumnName))
                        source.Columns.Add(new Column { Name = dc.ColumnName });
            }
        }

        /// <summary>
        /// The filled page: one block a text; a text whose first field names a table with rows
        /// gives one block a row of that table. Fields of other tables take their first row; a
        /// field naming a column or table without data stays as written.
        /// </summary>
        public List<string> Prepare()
        {
            List<string> blocks = new List<string>();
            foreach (string text in Texts)
            {
                Match first = Field.Match(text);
                DataTable table = first.Success ? TableOf(first.Groups["table"].Value) : null;
                int rows = table == null ? 1 : Math.Max(1, table.Rows.Count);
                for (int r = 0; r < rows; r++)
                {
                    string filled = Field.Replace(text, m =>
                    {
                        DataTable t = TableOf(m.Groups["table"].Value);
                        string column = m.Groups["column"].Value;
                        if (t == null || !t.Columns.Contains(column) || t.Rows.Count == 0)
                            return m.Value;
                        object value = t.Rows[t == table ? r : 0][column];
                        return value is byte[] ? "[image: " + ((byte[])value).Length + " bytes]" : Convert.ToString(value);
                    });
                    blocks.Add(filled);
                }
            }
            return blocks;
        }

        private DataTable TableOf(string name)
        {
            TableDataSource source = Dictionary.DataSources.OfType<TableDataSource>().FirstOrDefault(d => d.Name == name);
            return source == null ? null : source.Table;
        }

        /// <summary>The filled page drawn as a white page with a line a block.</summary>
        public Bitmap RenderPage()
        {
            List<string> blocks = Prepare();
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            {
                Bitmap page = new Bitmap(800, Math.Max(200, 40 + blocks.Count * 24));
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    for (int i = 0; i < blocks.Count; i++)
                        g.DrawString(blocks[i], font, Brushes.Black, 20, 20 + i * 24);
                }
                return page;
            }
        }

        /// <summary>Opens the designer: data sources and columns, the texts editable, and Save.</summary>
        public void Design()
        {
            using (DesignerForm form = new DesignerForm(this))
                form.ShowDialog();
        }

        /// <summary>Opens the preview of the filled page.</summary>
        public void Show(bool modal)
        {
            Form form = new Form { Text = "Preview", Name = "Preview", ClientSize = new Size(820, 600) };
            TextBox page = new TextBox { Name = "page", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
            page.Lines = Prepare().ToArray();
            form.Controls.Add(page);
            if (modal)
            {
                form.ShowDialog();
                form.Dispose();
            }
            else
                form.Show();
        }

        /// <summary>
        /// Prints the filled page on the stand-in printer: a PNG in printer/ of the device folder.
        /// </summary>
        public void Print()
        {
            string devices = Environment.GetEnvironmentVariable("SELTALIO_DEVICES");
            if (string.IsNullOrEmpty(devices))
                throw new InvalidOperationException("No printer");
            if (PrintSettings.ShowDialog)
            {
                using (PrintDialog dialog = new PrintDialog())
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
            }
            string folder = Path.Combine(devices, "printer");
            Directory.CreateDirectory(folder);
            using (Bitmap page = RenderPage())
                page.Save(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png"), ImageFormat.Png);
        }

        public void Dispose()
        {
        }

        private class DesignerForm : Form
        {
            private readonly Report report;
            private readonly TextBox texts = new TextBox { Name = "texts", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true };
            private readonly TextBox fileName = new TextBox { Name = "fileName", Dock = DockStyle.Fill };

            public DesignerForm(Report report)
            {
                this.report = report;
                Text = "Designer";
                Name = "Designer";
                ClientSize = new Size(820, 500);
                TreeView sources = new TreeView { Name = "sources", Dock = DockStyle.Left, Width = 220 };
                foreach (TableDataSource d in report.Dictionary.DataSources.OfType<TableDataSource>())
                    sources.Nodes.Add(d.Name, d.Name).Nodes.AddRange(d.Columns.Select(c => new TreeNode(c.Name) { Tag = "[" + d.Name + "." + c.Name + "]" }).ToArray());
                sources.ExpandAll();
                // A double-click on a column puts its field at the end of the texts.
                sources.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag != null) texts.AppendText((string)e.Node.Tag); };
                texts.Lines = report.Texts.ToArray();
                fileName.Text = report.FileName;
                Button save = new Button { Name = "save", Text = "Save", Dock = DockStyle.Right };
                save.Click += (s, e) => SaveTemplate();
                Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 26 };
                bottom.Controls.Add(fileName);
                bottom.Controls.Add(save);
                Controls.Add(texts);
                Controls.Add(sources);
                Controls.Add(bottom);
            }

            /// <summary>Takes one text a line and writes the template to the named file.</summary>
            private void SaveTemplate()
            {
                if (fileName.Text.Trim() == "")
                {
                    MessageBox.Show("Enter the file name of the template");
                    return;
                }
                report.Texts.Clear();
                report.Texts.AddRange(texts.Lines.Where(l => l.Trim() != ""));
                report.Save(fileName.Text.Trim());
            }
        }
    }
}

namespace FastReport.Data
{
    public class DataSourceBase
    {
        public string Name = "";
        public bool Enabled;
    }

    public class Column
    {
        public string Name = "";
    }

    public class TableDataSource : DataSourceBase
    {
        public readonly List<Column> Columns = new List<Column>();
        /// <summary>The registered data, null until RegisterData.</summary>
        public DataTable Table;
    }
}
