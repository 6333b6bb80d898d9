/*
 * Records inventory counts: the user enters a code, the form looks it up in the tab-separated
 * warehouse file and shows the item, then takes a non-negative quantity and appends one line per
 * count to the inventory output file. The warehouse file is parsed once, on the code field's first
 * loss of focus. The matched row's values stay in fields until the OK click writes them. Focus
 * moves by tab order from code to quantity to OK, and each field is checked when it loses focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Data;
using System.IO;
using System.Text;
using System.Reflection;

namespace OIL_PPC
{
	// interná inventúra 
	public class Inventory_edit : Form
	{
		private CultureInfo culture;
		string AppFolder;
		string WhIdentification;
		protected string path;
		string path2;
		protected FileInfo fi1;
		/// <summary>
		/// Set after the first parse so later lookups reuse the same DataSet instead of reading the
		/// warehouse file again.
		/// </summary>
		private bool LoadWarehouse;
		private DataSet ds;
		private DataTableCollection dt;
		private IContainer components;
		private Label label3;
		private TextBox textBox1;
		private Label label9;
		private Button button1;
		private Label label8;
		private TextBox textBox2;
		private Button button2;
		private Label label1;
		private Label label2;
		private Label label4;
		protected Label label5;
		/// <summary>
		/// Read from the current culture, not from the culture field; textBox2_LostFocus uses it to
		/// pick the separator that quantities are converted to.
		/// </summary>
		string currDSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		/// <summary>
		/// These hold the last matched warehouse row and go into the output line. A write does not
		/// clear them; the next match overwrites them.
		/// </summary>
		string LUBR_TP = "";
		string LUBR_ID = "";
		string ITEM = "";
		string EAN = "";

		public Inventory_edit(string CultureID, string whid)
		{
			InitializeComponent();
			AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			path = AppFolder + @"/DATA_out/inventory.txt";
			path2 = AppFolder + @"/DATA_in/warehouse.txt";
			// Must be set before adjustCulture, which picks the code label's caption from this
			// value.
			WhIdentification = whid;
			fi1 = new FileInfo(path);
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			label9.Text = "";
			label8.Text = "";
			textBox2.Visible = false;
			label4.Visible = false;
			button1.Enabled = false;
			// Runs after adjustCulture has loaded the label's caption, so the date is added to the
			// translated text instead of being overwritten.
			label2.Text = label2.Text + " " + System.DateTime.Now.ToString("yyyy-MM-dd");
		}

		private void adjustCulture() 
		{	
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label2.Text = rm.GetString("datum", culture);

			// Values other than "1", "2" or "3" keep the designer caption.
			switch (WhIdentification)
			{
				case "1"	: label3.Text = rm.GetString("ean_kod", culture);
					break;
				case "2"	: label3.Text = rm.GetString("ean_kod2", culture);
					break;
				case "3"	: label3.Text = rm.GetString("ean_kod3", culture);
					break;
			}

			button1.Text = rm.GetString("ok", culture);
			button2.Text  = rm.GetString("cancel", culture);
			label4.Text = rm.GetString("mnozstvo", culture);
			label5.Text = rm.GetString("inventura", culture);
		}

		private void textBox1_LostFocus(object sender, EventArgs e)
		{
			if (!LoadWarehouse)
			{
				ds = Main.TextToDataSet.Convert(path2,"warehouse","\t");
				dt = ds.Tables;
				LoadWarehouse = true;
			}

			int Found = 0;

			// An empty code shows the same error as an unknown one. If the loss of focus came from
			// pressing Cancel (it holds capture), the form closes. Otherwise focus goes back from
			// textBox2 to the code field.
			if (textBox1.Text == "")
			{
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				label1.Text = rm.GetString("err_1", culture);
				if (button2.Capture) {Close();}
				SelectNextControl(textBox2,false,true,true,true);
				return;
			}
			
			// Mode "1" searches by EAN only, "2" by ITEM only, and "3" tries EAN first and falls
			// back to ITEM. Single quotes are doubled so the filter expression stays valid, e.g.
			// O'K becomes 'O''K'. If several rows match, the last one wins.
			if (WhIdentification == "1" || WhIdentification == "3")
				foreach(DataRow drow in dt["warehouse"].Select("EAN = '" + textBox1.Text.Replace("'", "''") + "'","EAN asc"))
				{
					Found++;
					label9.Text = drow["LUBR_DSC"].ToString();
					label8.Text = drow["MJ"].ToString();
					LUBR_TP = drow["LUBR_TP"].ToString();
					LUBR_ID = drow["LUBR_ID"].ToString();
					ITEM = drow["ITEM"].ToString();
					EAN = drow["EAN"].ToString();
				}

			if (Found == 0)
			{
				if (WhIdentification == "2" || WhIdentification == "3")
					foreach(DataRow drow in dt["warehouse"].Select("ITEM = '" + textBox1.Text.Replace("'", "''") + "'","ITEM asc"))
					{
						Found++;
						label9.Text = drow["LUBR_DSC"].ToString();
						label8.Text = drow["MJ"].ToString();
						LUBR_TP = drow["LUBR_TP"].ToString();
						LUBR_ID = drow["LUBR_ID"].ToString();
						ITEM = drow["ITEM"].ToString();
						EAN = drow["EAN"].ToString();
					}
			}

			// A match locks the code field and reveals the quantity input. Moving forward from
			// textBox1 then lands on textBox2 (tab index 2).
			if (Found != 0)
			{
				label3.ForeColor = Color.Green;
				textBox1.Enabled = false;
				textBox2.Visible = true;
				label4.Visible = true;
				button1.Enabled = true;
				label1.Text = "";
				SelectNextControl(textBox1,true,true,true,true);
			} 
			else 
			{
				label3.ForeColor = Color.Red;
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				if (button2.Capture) {Close();}
				SelectNextControl(textBox2,false,true,true,true);
				label1.Text = rm.GetString("err_1", culture);
			}
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void button1_Click(object sender, EventArgs e)
		{

			// Nothing happens and no message appears unless fi1 reports the output file exists and
			// the quantity is valid.
			if (fi1.Exists && ValidateAsInteger(textBox2.Text))
			{
				label1.Text = "";
				StreamWriter sr = new StreamWriter(path, true, Encoding.Unicode);
				// Appends one UTF-16 line with these tab-separated fields: date, time of day,
				// type, id, description, EAN, item, unit with CR removed, quantity.
				sr.Write(System.DateTime.Now.ToString("yyyy-MM-dd") + "\t" + System.DateTime.Now.TimeOfDay + "\t" + LUBR_TP + "\t" + LUBR_ID + "\t" + label9.Text + "\t" + EAN + "\t" + ITEM + "\t" + label8.Text.Replace("\r","") + "\t" + textBox2.Text + "\r\n");
				sr.Close();
				label8.Text = "";
				label9.Text = "";
				textBox1.Text = "";
				textBox1.Enabled = true;
				textBox2.Visible = false;
				button1.Enabled = false;
				textBox2.Text = "";
				label4.Visible = false;
				label3.ForeColor = Color.Black;
				// After the reset, moving on from Cancel (tab index 4) wraps round to the code
				// field.
				SelectNextControl(button2,true,true,true,true);
			}
		}

		/// <summary>
		/// Despite its name, any non-negative decimal parsed in the thread's culture passes, e.g.
		/// "2,5" under a comma culture gives 2.5 and true. "-1" gives false. "" and other
		/// unparsable text throw and give false.
		/// </summary>
		private bool ValidateAsInteger(string theString)
		{
			bool theResult = false;
			decimal decimalValue = 0;
			if (theString == null) 
			{
				theResult = false;
			} 
			else 
			{
				try
				{
					decimalValue = Decimal.Parse(theString);
					if (decimalValue < 0)
					{
						theResult = false;
					} 
					else 
					{
						theResult = true;
					}
				}
				catch
				{
					theResult = false;
				}	
			}
			return theResult;
		}

		/// <summary>
		/// Enter on a text box only moves focus, so that box's LostFocus check runs. Enter on a
		/// button runs its click. Escape cancels from any control.
		/// </summary>
		private void OnKeyDownHandler (object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Enter)
			{
				if (textBox1.Focused)
				{
					SelectNextControl(textBox1,true,true,true,true);
				} 
				else if (textBox2.Focused)
      
				{
					SelectNextControl(textBox2,true,true,true,true);
				} 
				else if (button1.Focused) 
				{
					button1_Click(button1, null);
				} 
				else if (button2.Focused) 
				{
					button2_Click(button2, null);
				}
			}

			if (e.KeyCode==Keys.Escape) 
			{
				button2_Click(button2, null);
			}
		}

		private void textBox2_LostFocus(object sender, EventArgs e)
		{
			// Converts to the current separator: with "," as separator, "1.5" becomes "1,5"; with
			// ".", "1,5" becomes "1.5".
			textBox2.Text = textBox2.Text.Replace((currDSep == ".") ? ',' : '.',(currDSep == ".") ? '.' : ',');
			if (ValidateAsInteger(textBox2.Text))
			{
				label4.ForeColor = Color.Green;
				SelectNextControl(textBox2,true,true,true,true);
				label1.Text = "";
			} 
			else 
			{
				if (button2.Capture) {Close();}

				// Moving backward from OK returns focus to the quantity box, so an invalid value
				// must be corrected or cancelled.
				SelectNextControl(button1,false,true,true,true);
				label4.ForeColor = Color.Red;
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				this.label1.Text = rm.GetString("err_2", culture);
			}
		}

		private void textBox2_GotFocus(object sender, EventArgs e)
		{
			textBox2.SelectAll();
		}

		private void textBox1_GotFocus(object sender, EventArgs e)
		{
			textBox1.SelectAll();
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

		/// <summary>
		/// Tab indexes 1–4 (code, quantity, OK, Cancel) set the order the SelectNextControl calls
		/// rely on. The same key handler is attached to every input control.
		/// </summary>
		private void InitializeComponent()
		{
			label3 = new Label();
			textBox1 = new TextBox();
			label9 = new Label();
			button1 = new Button();
			label8 = new Label();
			textBox2 = new TextBox();
			button2 = new Button();
			label1 = new Label();
			label2 = new Label();
			label4 = new Label();
			label5 = new Label();
			base.SuspendLayout();
			label3.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label3.Location = new System.Drawing.Point(4, 28);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(236, 17);
			label3.Text = "EAN kód";
			textBox1.Location = new System.Drawing.Point(4, 48);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(232, 21);
			textBox1.TabIndex = 1;
			textBox1.GotFocus += new EventHandler(textBox1_GotFocus);
			textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox1.LostFocus += new EventHandler(textBox1_LostFocus);
			label9.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label9.ForeColor = SystemColors.Highlight;
			label9.Location = new System.Drawing.Point(3, 72);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(234, 20);
			label9.Text = "mazadlo";
			button1.Location = new System.Drawing.Point(3, 228);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(115, 40);
			button1.TabIndex = 3;
			button1.Text = "OK";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label8.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label8.ForeColor = SystemColors.Highlight;
			label8.Location = new System.Drawing.Point(121, 116);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(80, 20);
			label8.Text = "mj";
			textBox2.Location = new System.Drawing.Point(4, 115);
			textBox2.Name = "textBox2";
			textBox2.Size = new System.Drawing.Size(109, 21);
			textBox2.TabIndex = 2;
			textBox2.GotFocus += new EventHandler(textBox2_GotFocus);
			textBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox2.LostFocus += new EventHandler(textBox2_LostFocus);
			button2.Location = new System.Drawing.Point(122, 228);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(115, 40);
			button2.TabIndex = 4;
			button2.Text = "Storno";
			button2.Click += new EventHandler(button2_Click);
			button2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.ForeColor = Color.Red;
			label1.Location = new System.Drawing.Point(3, 205);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(233, 20);
			label2.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label2.Location = new System.Drawing.Point(4, 5);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(135, 20);
			label2.Text = "dátum :";
			label4.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label4.Location = new System.Drawing.Point(4, 95);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(85, 17);
			label4.Text = "množstvo";
			label5.Location = new System.Drawing.Point(144, 3);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(90, 20);
			label5.Text = "Inventúra";
			label5.TextAlign = ContentAlignment.TopRight;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(label5);
			Controls.Add(label4);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(button1);
			Controls.Add(label8);
			Controls.Add(textBox2);
			Controls.Add(button2);
			Controls.Add(label9);
			Controls.Add(label3);
			Controls.Add(textBox1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Inventory_edit";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
