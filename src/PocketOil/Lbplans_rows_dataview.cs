/*
 * Loads a tab-delimited Unicode text file (DATA_out/lubrication.txt beside the executable) into a
 * DataSet and shows it in a read-only grid. From the grid the user can open the selected row in a
 * detail form, or delete it by rewriting the file without that row and reloading. The Load handler
 * and the delete handler run the same load steps, and the static ds and dt they fill are the state
 * the delete and detail handlers read. Enter presses whichever button has focus, and Escape closes
 * the form.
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
	public class Lbplans_rows_dataview : System.Windows.Forms.Form
	{
		private CultureInfo culture;
		private System.ComponentModel.IContainer components;
		private string AppFolder;
		private string path;
		private static DataSet ds; 
		private static DataTableCollection dt; 
		private FileInfo fi1; 
		private string CultureIDD;
		/// <summary>
		/// Builds a one-table DataSet with a fixed set of column names, then adds one row per line
		/// of the file.
		/// </summary>
		public class TextToDataSet
		{
			/// <summary>
			/// The header loop appends "_1", "_2" and so on to a name already present, after
			/// stripping '#', ''' and '&amp;'. With the fixed names here every column is added on
			/// its first try.
			/// </summary>
			public static DataSet Convert(string File, string TableName, string delimiter)
			{
				DataSet set = new DataSet();
				// Reads as UTF-16, but the true flag lets a byte-order mark at the start of the
				// file pick the encoding instead.
				StreamReader sr = new StreamReader(File, Encoding.Unicode, true);
				string[] cols = (new string[]{
                                                 "DATE",
                                                 "INVENTORY",
                                                 "DSC",
                                                 "MM",
                                                 "MM_DSC",
                                                 "MC",           
                                                 "LUBR_MC",
                                                 "LUBR_TP",           
                                                 "LUBR_ID",                   
                                                 "LUBR_DSC",
                                                 "BARCODEMM",                   
                                                 "QTT",                   
                                                 "MJ",                   
                                                 "ADDITID1",                   
                                                 "ADDITDSC1",                   
                                                 "ADDITQNTY1",                   
                                                 "ADDITMU1",                   
                                                 "ADDITID2",                   
                                                 "ADDITDSC2",                   
                                                 "ADDITQNTY2",                   
                                                 "ADDITMU2",                   
                                                 "WATER",                   
                                                 "TIME",                   
                                                 "USERID",                   
                                                 "REMARK"                   
			});                                                  
				set.Tables.Add(TableName);
				foreach(string header in cols)
				{
					bool added = false;
					string suffix = "";

					int index = 0;
					while(!added)
					{
						string name = header + suffix;
						name = name.Replace("#", "");
						name = name.Replace("'", "");
						name = name.Replace("&", "");
						if (!set.Tables[TableName].Columns.Contains(name))
						{
							set.Tables[TableName].Columns.Add(name);
							added = true;
						}
						else
						{
							index++;
							suffix = "_" + index.ToString();
						}
					}
				}
				string FileAsString = sr.ReadToEnd();
				sr.Close();
				//parse into chunks
				string[] chunks = FileAsString.Split("\n".ToCharArray());
				// Splitting on '\n' makes a file that ends with a newline yield one empty final
				// chunk. That chunk still becomes a row, and callers remove it.
				foreach(string chunk in chunks)
				{
				  // Trimming '\r' lets CRLF lines parse without the last field keeping the
				  // carriage return. A line with fewer fields leaves the remaining columns empty,
				  // while more fields than columns makes Rows.Add throw.
				  string[] values = chunk.TrimEnd('\r').Split(delimiter.ToCharArray()); 
				  set.Tables[TableName].Rows.Add(values); 
				} 
				return set;
			}
		}
		/// <summary>
		/// adjustCulture must run after InitializeComponent, because it overwrites the texts of the
		/// controls created there. CultureID is also kept in CultureIDD so it can be passed on to
		/// the detail form.
		/// </summary>
		public Lbplans_rows_dataview(string CultureID)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			AppFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			// The field fi1 built from this path is what the delete handler removes before
			// rewriting the file.
			path = AppFolder +"/DATA_out/lubrication.txt";
			fi1 = new FileInfo(path);
			this.culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();	
			CultureIDD = CultureID;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button button3;
		
		
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.Info;
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 17);
			this.label2.Text = "Prezeranie údajov mazania";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dataGrid1
			// 
			this.dataGrid1.BackgroundColor = System.Drawing.Color.FromArgb(((System.Int32) (((System.Byte) (128)))), ((System.Int32) (((System.Byte) (128)))), ((System.Int32) (((System.Byte) (128)))));
			this.dataGrid1.Location = new System.Drawing.Point(3, 23);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.Size = new System.Drawing.Size(234, 190);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(82, 226);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 40);
			this.button1.TabIndex = 2;
			this.button1.Text = "Vymazať";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(162, 226);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 40);
			this.button2.TabIndex = 3;
			this.button2.Text = "Zavrieť";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			this.button2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(3, 226);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 40);
			this.button3.TabIndex = 1;
			this.button3.Text = "Zobraziť";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			this.button3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// Lbplans_rows_dataview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.label2);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "Lbplans_rows_dataview";
			this.Text = "Elretix PocketOil";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.Lbplans_rows_dataview_Load);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Replaces the designer's fixed captions with resource strings for the chosen culture.
		/// </summary>
		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("vymaz", culture);
			button2.Text = rm.GetString("zavriet", culture);
			button3.Text = rm.GetString("zobrazit", culture);
			label2.Text = rm.GetString("pr_ud_mazania", culture);
		}
		/// <summary>
		/// Declares a local fi1 that shadows the field, only to test whether the file exists.
		/// </summary>
		private void Lbplans_rows_dataview_Load(object sender, System.EventArgs e)
		{	
			
			FileInfo fi1 = new FileInfo(path);
			if (fi1.Exists)
			{
				// Example: an empty file splits into one empty chunk and gives one row. Removing
				// the last row then leaves zero rows, so both buttons that need a row are
				// disabled.
				ds= TextToDataSet.Convert(path, "MyNewTable", "\t");
				dt = ds.Tables;
				//odstranenie funkcneho riadku z datatable
				dt["MyNewTable"].Rows.RemoveAt(dt["MyNewTable"].Rows.Count - 1);
				dt["MyNewTable"].DefaultView.AllowNew = false;
				dataGrid1.DataSource = dt["MyNewTable"].DefaultView;
				// Tables[0] is MyNewTable, since Convert creates only that table.
				if (ds.Tables[0].Rows.Count > 0)
				{
					dataGrid1.CurrentRowIndex = 0;
				}
				else
				{
					button1.Enabled = false;
					button3.Enabled = false;
				}
			}
			else
			{
				button1.Enabled = false;
				button3.Enabled = false;
			}
		}

		/// <summary>
		/// Deletion counts table rows with i and skips the one matching CurrentRowIndex. This
		/// matches the grid only because sorting is off and the view shows the table in file order.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{			
			if(dataGrid1.CurrentRowIndex >=0)
			{
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				DialogResult dg = MessageBox.Show(rm.GetString("dotaz_vymaz", culture), "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				if (dg == DialogResult.Yes)
				{
					// The StreamWriter opens in append mode, so deleting the file first makes the
					// writer start a new file.
					fi1.Delete();
					int i = 0;
					StreamWriter sw = new StreamWriter(path, true, System.Text.Encoding.Unicode);	
					foreach (DataRow row in ds.Tables[0].Rows)
					{
						if (i != this.dataGrid1.CurrentRowIndex)
						{								
							// Fields are written in the same order as Convert's column list, and
							// each row ends with "\r\n". Example: with three rows and row 1
							// selected, rows 0 and 2 are written. The reload then gives three
							// chunks, the empty last one is removed, and two rows remain.
							sw.Write(row["DATE"] + "\t" + row["INVENTORY"] + "\t" + row["DSC"] + "\t" + row["MM"] + "\t" + row["MM_DSC"] + "\t" + row["MC"]  + "\t" + row["LUBR_MC"] + "\t" + row["LUBR_TP"] + "\t" + row["LUBR_ID"] + "\t" + row["LUBR_DSC"] + "\t" + row["BARCODEMM"]  + "\t" + row["QTT"] + "\t" + row["MJ"] + "\t" + row["ADDITID1"] + "\t" + row["ADDITDSC1"] + "\t" + row["ADDITQNTY1"] + "\t" + row["ADDITMU1"] + "\t" + row["ADDITID2"] + "\t" + row["ADDITDSC2"] + "\t" + row["ADDITQNTY2"] + "\t" + row["ADDITMU2"] + "\t" + row["WATER"] + "\t" + row["TIME"] + "\t" + row["USERID"] + "\t" + row["REMARK"] + "\r\n");
						}
						i = i + 1;
					}
					sw.Close();
					ds.Clear();
					dt["MyNewTable"].Clear();

					// After rewriting, the data is reloaded from the file, and the last row is
					// removed again, so the grid shows exactly what was saved.
					ds= TextToDataSet.Convert(path, "MyNewTable", "\t");
					dt = ds.Tables;
					//odstranenie funkcneho riadku z datatable
					dt["MyNewTable"].Rows.RemoveAt(dt["MyNewTable"].Rows.Count - 1);
					dt["MyNewTable"].DefaultView.AllowNew = false;
					dataGrid1.DataSource = dt["MyNewTable"].DefaultView;
					if (ds.Tables[0].Rows.Count > 0)
					{
						dataGrid1.CurrentRowIndex = 0;
						dataGrid1.Focus();
					}
					else
					{
						button1.Enabled = false;
						button3.Enabled = false;
					}			
				}			
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The row is taken by grid index from the table, which relies on the same unsorted order
		/// as delete. The detail form is shown modally and disposed when it closes.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			if (this.dataGrid1.CurrentRowIndex  >=0)
			{
				DataRow dr = dt["MyNewTable"].Rows[this.dataGrid1.CurrentRowIndex];
				Lbplans_rows_view f5 = new Lbplans_rows_view(CultureIDD, dr["DATE"].ToString(),
					dr["INVENTORY"].ToString(), dr["DSC"].ToString(), dr["MM"].ToString(), dr["MM_DSC"].ToString(),
					dr["MC"].ToString(), dr["LUBR_MC"].ToString(), dr["LUBR_TP"].ToString(), dr["LUBR_ID"].ToString(),
					dr["LUBR_DSC"].ToString(), dr["BARCODEMM"].ToString(), dr["QTT"].ToString(), dr["MJ"].ToString(),
					dr["ADDITID1"].ToString(), dr["ADDITDSC1"].ToString(), dr["ADDITQNTY1"].ToString(),
					dr["ADDITMU1"].ToString(), dr["ADDITID2"].ToString(), dr["ADDITDSC2"].ToString(),
					dr["ADDITQNTY2"].ToString(), dr["ADDITMU2"].ToString(), dr["WATER"].ToString(),
					dr["TIME"].ToString(), dr["USERID"].ToString(),
					dr["REMARK"].ToString().TrimEnd(new char[] {'\r', '\n'}));
				f5.ShowDialog();
				f5.Dispose();
				dataGrid1.Focus();
			}
		}
		/// <summary>
		/// Shared by the grid and all three buttons, so Enter triggers only a focused button and
		/// does nothing while the grid has focus. The click handlers are called with null event
		/// args, which they do not read.
		/// </summary>
		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) 
			{
				if (this.button1.Focused == true)
				{
					button1_Click(button1, null);
				}
				else if (this.button2.Focused == true)
				{
					button2_Click(button2, null);
				}
				else if (this.button3.Focused == true)
				{
					button3_Click(button3, null);
				}
			} 
			// Escape closes the form whatever control has focus.
			if (e.KeyCode == Keys.Escape) 
			{
				button2_Click(button2, null);
	
			}
		}
	}
}
