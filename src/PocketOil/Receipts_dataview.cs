/*
 * Lists receipt records stored as tab-separated lines in DATA_out/receipt.txt beside the
 * executable, and lets the user open one in a detail dialog or delete it. On load,
 * TextToDataSet2.Convert parses the file into a static DataSet whose first table backs the grid.
 * The show and delete handlers read that table by the grid's current row index. Deleting rewrites
 * the file without the chosen row and parses it again, so the table is rebuilt from the file. With
 * no file or no rows, the show and delete buttons are disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace OIL_PPC
{
    public class Receipts_dataview : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.DataGrid dataGrid1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button3;

        private CultureInfo culture;
        private string AppFolder;
        private string path;
        /// <summary>
        /// Static, so all instances of this form share one DataSet; each load or delete replaces
        /// it, and dt is reassigned to its Tables each time.
        /// </summary>
        private static System.Data.DataSet ds;
        private static DataTableCollection dt;
        System.IO.FileInfo fi1;
        private string CultureIDD;
        private string WhIdentification;

        protected override void Dispose(bool disposing)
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
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.label2 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this.dataGrid1.Location = new System.Drawing.Point(3, 26);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.Size = new System.Drawing.Size(234, 190);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.AllowSorting = false;
			this.dataGrid1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.Info;
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(0, 3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(240, 17);
			this.label2.Text = "Prezeranie údajov prijmu";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(162, 226);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 40);
			this.button2.TabIndex = 3;
            this.button2.Text = "Zavrieť";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			this.button2.KeyDown += new KeyEventHandler(OnKeyDownHandler);							
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(82, 226);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 40);
			this.button1.TabIndex = 2;
            this.button1.Text = "Vymazať";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);							
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(3, 226);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 40);
			this.button3.TabIndex = 1;
            this.button3.Text = "Zobraziť";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			this.button3.KeyDown += new KeyEventHandler(OnKeyDownHandler);							
			// 
			// Receipts_dataview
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
			this.Name = "Receipts_dataview";
			this.Text = "Elretix PocketOil";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.Receipts_dataview_Load);
			this.ResumeLayout(false);							
        }
		
		public Receipts_dataview(string CultureID, string whid)
		{
			InitializeComponent();
			WhIdentification = whid;

			this.AppFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); 
			this.path = this.AppFolder+"/DATA_out/receipt.txt";
			fi1 = new System.IO.FileInfo(path);		
			
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();		
			CultureIDD = CultureID;
		}
		
		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("vymaz",culture);
			button2.Text = rm.GetString("zavriet",culture);
			button3.Text = rm.GetString("zobrazit",culture);
			label2.Text = rm.GetString("pr_ud_prijmu",culture);
		}

        private void Receipts_dataview_Load(object sender, System.EventArgs e)
        {
            if (fi1.Exists)
            {
				ds = TextToDataSet2.Convert(path, "MyNewTable", "\t");
				dt = ds.Tables;
				// Every written line ends in \r\n, so splitting on \n leaves a final empty piece
				// that Convert adds as a row, and this removes it. For two records the pieces are
				// the two lines plus "", giving three rows and two after removal; an empty file
				// gives one empty row and then none.
				dt[0].Rows.RemoveAt(dt[0].Rows.Count-1);
				dt[0].DefaultView.AllowNew = false;
				dataGrid1.DataSource = dt[0].DefaultView;
				
				if (dt[0].Rows.Count>0)
					dataGrid1.CurrentRowIndex = 0;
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
        private void button2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }       
        private void button3_Click(object sender, System.EventArgs e)
        {
			// зачитуємо дані з датагріда
			if (dataGrid1.CurrentRowIndex >= 0)
			{	
				// The grid index is used directly as the table row index; this holds because the
				// grid disallows sorting and the view allows no new row, so view order equals
				// table order.
				DataRow row = dt[0].Rows[dataGrid1.CurrentRowIndex];
				string RCDT = row["DATE"].ToString();
				string RCTM = row["TIME"].ToString();				
				string RLUBR_TYP = row["LUBR_TP"].ToString();				
				string RLUBR_ID = row["LUBR_ID"].ToString();				
				string RLUBR_DSC = row["LUBR_DSC"].ToString();				
				string RLUBR_EAN = row["EAN"].ToString();				
				string RLUBR_ITEM = row["ITEM"].ToString();			
				string RLUBR_MJ = row["MJ"].ToString();							
				string RLUBR_QTT = row["QTT"].ToString();				
				string RCTYPEID = row["RECTYPEID"].ToString();				
				string RCTYPEDSC = row["RECTYPEDSC"].ToString();
				Receipts_view frmT = new Receipts_view(CultureIDD, WhIdentification, RCDT, RCTM, RLUBR_TYP, RLUBR_ID,
									RLUBR_DSC,RLUBR_EAN, RLUBR_ITEM, RLUBR_MJ,RLUBR_QTT, RCTYPEID, RCTYPEDSC.TrimEnd('\r','\n'));
				frmT.ShowDialog();
				frmT.Dispose();
				dataGrid1.Focus();
			}
        }       
        /// <summary>
        /// Shared by the grid and the three buttons: Enter runs the handler of whichever button has
        /// focus and does nothing on the grid, and Escape closes the form from anywhere.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (button1.Focused)
                {
                    this.button1_Click(button1, null);
                }
                else if (button2.Focused)
                {
                    this.button2_Click(button2, null);
                }
                else if (button3.Focused)
                {
                    this.button3_Click(button3, null);
                }
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }       
		private void button1_Click(object sender, System.EventArgs e)
		{
			// скасовуємо приймання. зчитуємо файл і зберігаємо всі рядки, крім обраного
			if (dataGrid1.CurrentRowIndex >= 0)
			{	
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                if (MessageBox.Show(rm.GetString("dotaz_vymaz", culture), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					// видаляємо файл
					fi1.Delete();
					// Counts table rows in order so that only the row at the grid's current index
					// is skipped and every other row is written back.
					int rowcounter = 0;	
					// зчитуємо всі строки з датасету, крім тої що треба видалити, і записуємо до файлу					
					StreamWriter srOut = new StreamWriter(path, true, Encoding.Unicode);
					foreach (DataRow row in dt[0].Rows)
					{
						if (rowcounter != dataGrid1.CurrentRowIndex)
						{
							string RCDT = row["DATE"].ToString();
							string RCTM = row["TIME"].ToString();				
							string RLUBR_TYP = row["LUBR_TP"].ToString();				
							string RLUBR_ID = row["LUBR_ID"].ToString();				
							string RLUBR_DSC = row["LUBR_DSC"].ToString();				
							string RLUBR_EAN = row["EAN"].ToString();				
							string RLUBR_ITEM = row["ITEM"].ToString();			
							string RLUBR_MJ = row["MJ"].ToString();							
							string RLUBR_QTT = row["QTT"].ToString();				
							string RCTYPEID = row["RECTYPEID"].ToString();				
							string RCTYPEDSC = row["RECTYPEDSC"].ToString();				
							
							// Fields are written in the column order Convert creates,
							// tab-separated and ended with \r\n, so the reload below parses them
							// back and its last-row removal again drops only the trailing empty
							// piece.
							srOut.Write(RCDT+"\t"+RCTM+"\t"+RLUBR_TYP+"\t"+RLUBR_ID+"\t"+RLUBR_DSC+"\t"+RLUBR_EAN+"\t"+RLUBR_ITEM+"\t"+RLUBR_MJ+"\t"+RLUBR_QTT+"\t"+RCTYPEID+"\t"+RCTYPEDSC+"\r\n");				
						}
						rowcounter++;
					}

					// закриваємо файл
					srOut.Close();
					
					// очищуємо датасет
					ds.Clear(); 
					dt[0].Clear();
					
					// перезагружаємо датасет, вивод данних на грід
					ds = TextToDataSet2.Convert(path, "MyNewTable", "\t");
					dt = ds.Tables;			
					dt[0].Rows.RemoveAt(dt[0].Rows.Count-1);
					
					dt[0].DefaultView.AllowNew = false;
					dataGrid1.DataSource = dt[0].DefaultView;
					if (dt[0].Rows.Count>0)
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
}

/// <summary>
/// Parses a delimited text file into a DataSet holding one table of eleven fixed string columns.
/// </summary>
public class TextToDataSet2
	{
		public TextToDataSet2()
		{
		}
		public static DataSet Convert(string File, string TableName, string delimiter)
		{
			// Define a DataSet to hold all the new Tables
			// create a new DataSet
			System.Data.DataSet ds = new System.Data.DataSet();

			// create a StreamReader and give it the path to the file we are to convert
			StreamReader streamIn = new StreamReader(File, System.Text.Encoding.Unicode, true);

			// The column names are fixed rather than read from the file, so every line, including
			// the first, becomes a data row.
			string [] TableCols;
			TableCols = new string[11] { "DATE","TIME","LUBR_TP","LUBR_ID","LUBR_DSC","EAN",
										 "ITEM","MJ","QTT","RECTYPEID","RECTYPEDSC"};

			ds.Tables.Add(TableName);//добавили таблицу

			// adds all the columns to the datatable
			foreach (string ColName in TableCols)
			{
				bool ColAdded = false;
				string suffix = "";
				int i = 0;
				// Strips #, ' and & from the name, then tries name, name_1, name_2 and so on until
				// the table lacks it. With this fixed list no name repeats, so each is added on
				// the first try.
				while(!ColAdded) 
				{
					string colNameAttempt = ColName + suffix;
					colNameAttempt = colNameAttempt.Replace("#", "");
					colNameAttempt = colNameAttempt.Replace("'", "");
					colNameAttempt = colNameAttempt.Replace("&", "");
					if (!ds.Tables[TableName].Columns.Contains(colNameAttempt))//проверка на уникальность
					{
						ds.Tables[TableName].Columns.Add(colNameAttempt);
						ColAdded = true;
					}
					else
					{
						i = i+1;
						suffix = "_" + i.ToString();
					}

				}
			}// конец цикла добавления колонок в таблицу

			// a string to hold the complete filecontents
			string strFile = streamIn.ReadToEnd();
			// The reader decodes UTF-16 unless a byte order mark indicates another encoding, and
			// the whole text is read before the stream closes.
			streamIn.Close();

			// create an array of strings, splitting the filecontents on the newline
			string [] rows = strFile.Split("\n".ToCharArray());

			// for each of the rows in the array, split these rows on the delimiter given by the calling code / method
			foreach(string row in rows)
			{					
				// Each character of delimiter acts as a separator; the \r left by splitting on \n
				// is trimmed first so it does not end up in the last field.
				string [] items = row.TrimEnd('\r').Split(delimiter.ToCharArray());
				// A line with fewer than eleven fields leaves the remaining columns at their
				// default value, and a line with more than eleven makes Rows.Add throw.
				ds.Tables[TableName].Rows.Add(items);	
			}
			return ds;
		}
	}
}
