/*
 * Base grid form over one tab-separated UTF-16 file in DATA_out; each subclass supplies the file
 * name, caption key and column names. Form_Load reads the file through Read into dt, and the grid
 * shows dt's default view. Delete rewrites the file without the current row and reloads it. Show
 * passes the current row to ShowRow, which a subclass overrides and makes reachable by showing
 * button3. Grid positions are used directly as dt row indexes, which relies on sorting and new
 * rows both being switched off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace OIL_PPC
{
	public class Rows_dataview : System.Windows.Forms.Form
	{
		private CultureInfo culture;
		protected string CultureIDD;
		protected string path;
		private string[] cols;
		private DataTable dt;
		private IContainer components;
		private Label label2;
		private DataGrid dataGrid1;
		private Button button1;
		private Button button2;
		protected Button button3;

		/// <summary>
		/// Each character of delimiter splits fields. The file "a\tb\r\nc\td\r\n" gives the lines
		/// "a\tb", "c\td" and a final empty one, so the result is three rows and the last one is
		/// blank.
		/// </summary>
		public static DataSet Convert(string File, string TableName, string delimiter, string[] cols)
		{
			DataSet ds = new DataSet();
			ds.Tables.Add(TableName);
			foreach (string col in cols)
			{
				ds.Tables[TableName].Columns.Add(col);
			}
			StreamReader sr = new StreamReader(File, Encoding.Unicode, true);
			string[] rows = sr.ReadToEnd().Split(new string[] {"\r\n"}, StringSplitOptions.None);
			sr.Close();
			foreach (string row in rows)
			{
				ds.Tables[TableName].Rows.Add(row.Split(delimiter.ToCharArray()));
			}
			return ds;
		}

		protected Rows_dataview(string CultureID, string file, string caption, string[] columns)
		{
			InitializeComponent();
			path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/DATA_out/" + file;
			cols = columns;
			CultureIDD = CultureID;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture(caption);
		}

		private void adjustCulture(string caption)
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("vymaz", culture);
			button2.Text = rm.GetString("zavriet", culture);
			button3.Text = rm.GetString("zobrazit", culture);
			label2.Text = rm.GetString(caption, culture);
		}

		protected virtual DataSet Read()
		{
			return Convert(path, "MyNewTable", "\t", cols);
		}

		protected virtual void ShowRow(DataRow row)
		{
		}

		private void LoadRows()
		{
			dt = Read().Tables[0];
			// Drops the blank row left by the final CRLF. An empty file still yields one blank
			// row, so it ends with zero rows and the row buttons disabled.
			dt.Rows.RemoveAt(dt.Rows.Count - 1);
			dt.DefaultView.AllowNew = false;
			dataGrid1.DataSource = dt.DefaultView;
			if (dt.Rows.Count > 0)
			{
				dataGrid1.CurrentRowIndex = 0;
			}
			else
			{
				button1.Enabled = false;
				button3.Enabled = false;
			}
		}

		private void Form_Load(object sender, System.EventArgs e)
		{
			// If the file is missing, the grid stays empty and both row buttons are disabled.
			if (File.Exists(path))
			{
				LoadRows();
			}
			else
			{
				button1.Enabled = false;
				button3.Enabled = false;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			if (dataGrid1.CurrentRowIndex >= 0)
			{
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				DialogResult dg = MessageBox.Show(rm.GetString("dotaz_vymaz", culture), "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				if (dg == DialogResult.Yes)
				{
					StringBuilder sb = new StringBuilder();
					// Every kept row gets its own CRLF, so the rewritten file again ends with the
					// empty line that LoadRows removes.
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						if (i != dataGrid1.CurrentRowIndex)
						{
							sb.Append(string.Join("\t", dt.Rows[i].ItemArray) + "\r\n");
						}
					}
					File.WriteAllText(path, sb.ToString(), Encoding.Unicode);
					LoadRows();
					dataGrid1.Focus();
				}
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			if (dataGrid1.CurrentRowIndex >= 0)
			{
				ShowRow(dt.Rows[dataGrid1.CurrentRowIndex]);
				dataGrid1.Focus();
			}
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (button1.Focused)
				{
					button1_Click(button1, null);
				}
				else if (button2.Focused)
				{
					button2_Click(button2, null);
				}
				else if (button3.Focused)
				{
					button3_Click(button3, null);
				}
			}
			if (e.KeyCode == Keys.Escape)
			{
				button2_Click(button2, null);
			}
		}

		#region "Windows Form Designer generated code"

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label2 = new Label();
			dataGrid1 = new DataGrid();
			button1 = new Button();
			button2 = new Button();
			button3 = new Button();
			base.SuspendLayout();
			label2.BackColor = SystemColors.Info;
			label2.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label2.Location = new System.Drawing.Point(0, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(240, 17);
			label2.TextAlign = ContentAlignment.TopCenter;
			dataGrid1.BackgroundColor = Color.FromArgb(128, 128, 128);
			dataGrid1.Location = new System.Drawing.Point(3, 23);
			dataGrid1.Name = "dataGrid1";
			dataGrid1.RowHeadersVisible = false;
			dataGrid1.Size = new System.Drawing.Size(234, 190);
			dataGrid1.TabIndex = 0;
			dataGrid1.ReadOnly = true;
			dataGrid1.AllowSorting = false;
			dataGrid1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			button1.Location = new System.Drawing.Point(82, 226);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(75, 40);
			button1.TabIndex = 2;
			button1.Text = "Vymazať";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			button2.Location = new System.Drawing.Point(162, 226);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(75, 40);
			button2.TabIndex = 3;
			button2.Text = "Zavrieť";
			button2.Click += new EventHandler(button2_Click);
			button2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			button3.Location = new System.Drawing.Point(3, 226);
			button3.Name = "button3";
			button3.Size = new System.Drawing.Size(75, 40);
			button3.TabIndex = 1;
			button3.Text = "Zobraziť";
			button3.Visible = false;
			button3.Click += new EventHandler(button3_Click);
			button3.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(button3);
			Controls.Add(button2);
			Controls.Add(button1);
			Controls.Add(dataGrid1);
			Controls.Add(label2);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Rows_dataview";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			Load += new EventHandler(Form_Load);
			base.ResumeLayout(false);
		}
		#endregion
	}
}
