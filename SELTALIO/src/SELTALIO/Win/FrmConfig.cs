/*
 * Fills a grid with one row per column of the shared config model (name, description, current
 * value); only the value column can be edited. Save writes each row's value back into the model by
 * name, stores the model, applies it and closes the form.
 */
using System;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    /// <summary>
    /// 系统设置：lists every setting with its description; Save writes config.txt and the program
    /// runs on the new values.
    /// </summary>
    public class FrmConfig : Form
    {
        private DataGridView dgvConfig;
        private Button btnSave;
        private Button btnCancle;

        public FrmConfig()
        {
            InitializeComponent();
            foreach (ColumnValueInfo c in Config.config.Model.columnList)
            {
                dgvConfig.Rows.Add(c.Name, c.Description, c.ValueStr);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited; without this, the last typed value would
            // be lost.
            dgvConfig.EndEdit();
            ConfigModel model = Config.config.Model;
            foreach (DataGridViewRow r in dgvConfig.Rows)
            {
                // A null cell becomes an empty string through Convert.ToString, and surrounding
                // spaces are dropped before storing.
                model[(string)r.Cells[0].Value] = Convert.ToString(r.Cells[2].Value).Trim();
            }
            model.Save();
            Config.config.Apply();
            this.Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.dgvConfig = new DataGridView();
            this.btnSave = new Button();
            this.btnCancle = new Button();
            this.dgvConfig.AllowUserToAddRows = false;
            this.dgvConfig.AllowUserToDeleteRows = false;
            this.dgvConfig.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConfig.Columns.Add("key", "设置项");
            this.dgvConfig.Columns.Add("description", "说明");
            this.dgvConfig.Columns.Add("value", "值");
            this.dgvConfig.Columns[0].ReadOnly = true;
            this.dgvConfig.Columns[1].ReadOnly = true;
            this.dgvConfig.Location = new System.Drawing.Point(12, 12);
            this.dgvConfig.Name = "dgvConfig";
            this.dgvConfig.Size = new System.Drawing.Size(560, 280);
            this.btnSave.Location = new System.Drawing.Point(416, 305);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Text = "保 存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnCancle.Location = new System.Drawing.Point(497, 305);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.Text = "取 消";
            this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
            this.ClientSize = new System.Drawing.Size(584, 340);
            this.Controls.Add(this.dgvConfig);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "FrmConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "系统设置";
        }
    }
}
