/*
 * A form for recording waste. The user picks an item kind, types an item ID that is checked
 * against that kind's tab-separated file, enters a non-negative quantity, and picks a department
 * and a remark; OK then appends one tab-separated line to DATA_out/waste.txt. The constructor
 * loads the department and remark lists from DATA_in. It then selects the first kind, which resets
 * the item fields. CheckItem and CheckQuantity run when their text boxes lose focus and again on
 * OK: they colour the captions and put a localized error in label1.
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
	public class Wastes_edit : Form
	{
		private CultureInfo culture;
		string AppFolder;
		string path;
		string LogUserID;
		bool RemarkMandatory;
		/// <summary>
		/// Department rows with a non-empty ID, in the same order as the comboBox2 items, so a
		/// combo index maps straight to a row.
		/// </summary>
		private DataRow[] departments;
		private IContainer components;
		private Label label2;
		private Label label5;
		private Label labelKind;
		private ComboBox comboBox1;
		private Label labelID;
		private TextBox textBox1;
		private Label labelDsc;
		private Label labelQTT;
		private TextBox textBox2;
		private Label labelMJ;
		private Label labelDep;
		private ComboBox comboBox2;
		private Label labelRemark;
		private ComboBox comboBox3;
		private Label label1;
		private Button button1;
		private Button button2;
		/// <summary>
		/// Separator of the device's current culture, not of culture; Decimal.Parse in
		/// ValidateAsInteger also uses the current culture.
		/// </summary>
		string currDSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		/// <summary>
		/// Indexed by comboBox1.SelectedIndex: the DATA_in file and table name for each kind;
		/// kindIDs at the same index names that file's ID column.
		/// </summary>
		string[] kindFiles = {"oils", "greases", "filters", "cutoils", "emulsions", "washmedia"};
		string[] kindIDs = {"OILID", "GREASEID", "FILTERID", "CUTOILID", "EMULID", "WASHID"};

		public Wastes_edit(string CultureID, string userid, bool remarkMandatory)
		{
			InitializeComponent();
			AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			path = AppFolder + @"/DATA_out/waste.txt";
			LogUserID = userid;
			RemarkMandatory = remarkMandatory;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			// Must follow adjustCulture, which overwrites label2.Text with the bare caption.
			label2.Text = label2.Text + " " + System.DateTime.Now.ToString("yyyy-MM-dd");

			departments = Main.TextToDataSet.Convert(AppFolder + "/DATA_in/departments.txt", "departments", "\t").Tables["departments"].Select("ID <> ''");
			foreach (DataRow drow in departments)
				comboBox2.Items.Add(drow["DSC"].ToString());

			// Only remarks flagged WAS = '1' are offered, sorted by description; the chosen text
			// itself is what gets saved.
			foreach (DataRow drow in Main.TextToDataSet.Convert(AppFolder + "/DATA_in/remarks.txt", "remarks", "\t").Tables["remarks"].Select("WAS = '1'", "DSC asc"))
				comboBox3.Items.Add(drow["DSC"].ToString());

			// Changing from -1 to 0 fires comboBox1_SelectedIndexChanged, which clears the item
			// fields.
			comboBox1.SelectedIndex = 0;
		}

		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label2.Text = rm.GetString("datum", culture);
			label5.Text = rm.GetString("odpady", culture);
			labelKind.Text = rm.GetString("druh", culture);
			// The six kind names druh_1 to druh_6 follow the order of kindFiles and kindIDs.
			for (int i = 1; i <= 6; i++)
				comboBox1.Items.Add(rm.GetString("druh_" + i, culture));
			labelID.Text = rm.GetString("id_polozky", culture);
			labelQTT.Text = rm.GetString("mnozstvo", culture);
			labelDep.Text = rm.GetString("stredisko", culture);
			labelRemark.Text = rm.GetString("poznamka", culture);
			button1.Text = rm.GetString("ok", culture);
			button2.Text = rm.GetString("cancel", culture);
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			textBox1.Text = "";
			textBox1.Enabled = true;
			labelDsc.Text = "";
			labelMJ.Text = "";
			labelID.ForeColor = Color.Black;
			label1.Text = "";
		}

		/// <summary>
		/// The file is re-read on every call, and an empty ID fails without reading it. On a match,
		/// textBox1 is locked so the ID can only change by picking another kind.
		/// </summary>
		private bool CheckItem()
		{
			string table = kindFiles[comboBox1.SelectedIndex];
			int Found = 0;

			if (textBox1.Text != "")
			{
				DataSet ds = Main.TextToDataSet.Convert(AppFolder + "/DATA_in/" + table + ".txt", table, "\t");
				// Quotes are doubled to keep the ID one filter literal, e.g. O'1 becomes 'O''1';
				// if several rows match, the last row's DSC and MJ stay.
				foreach (DataRow drow in ds.Tables[table].Select(kindIDs[comboBox1.SelectedIndex] + " = '" + textBox1.Text.Replace("'", "''") + "'"))
				{
					Found++;
					labelDsc.Text = drow["DSC"].ToString();
					labelMJ.Text = drow["MJ"].ToString();
				}
			}

			if (Found != 0)
			{
				labelID.ForeColor = Color.Green;
				textBox1.Enabled = false;
				label1.Text = "";
				return true;
			}

			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			labelID.ForeColor = Color.Red;
			labelDsc.Text = "";
			labelMJ.Text = "";
			label1.Text = rm.GetString("err_1", culture);
			return false;
		}

		private bool CheckQuantity()
		{
			// Swaps in the current separator, e.g. with a comma separator 2.5 becomes 2,5, and
			// writes the result back to the box.
			textBox2.Text = textBox2.Text.Replace((currDSep == ".") ? ',' : '.',(currDSep == ".") ? '.' : ',');
			if (ValidateAsInteger(textBox2.Text))
			{
				labelQTT.ForeColor = Color.Green;
				label1.Text = "";
				return true;
			}

			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			labelQTT.ForeColor = Color.Red;
			label1.Text = rm.GetString("err_2", culture);
			return false;
		}

		/// <summary>
		/// A press on Cancel shows up as button2.Capture, so the form closes instead of validating;
		/// a valid ID moves focus on.
		/// </summary>
		private void textBox1_LostFocus(object sender, EventArgs e)
		{
			if (button2.Capture) {Close(); return;}
			if (CheckItem())
				SelectNextControl(textBox1,true,true,true,true);
		}

		private void textBox2_LostFocus(object sender, EventArgs e)
		{
			if (button2.Capture) {Close(); return;}
			CheckQuantity();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Rechecked because OK can be pressed without leaving a text box; CheckQuantity is
			// skipped when CheckItem fails.
			if (!(CheckItem() && CheckQuantity()))
				return;

			if (RemarkMandatory && comboBox3.SelectedIndex < 0)
			{
				ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
				label1.Text = rm.GetString("err_3", culture);
				return;
			}

			// Appends UTF-16 text, creating the file if it does not exist.
			StreamWriter sr = new StreamWriter(path, true, Encoding.Unicode);
			// Kind is written as a 1-based index, so filters gives 3; the department is empty when
			// none is chosen.
			sr.Write(System.DateTime.Now.ToString("yyyy-MM-dd") + "\t" + System.DateTime.Now.TimeOfDay + "\t" + (comboBox1.SelectedIndex + 1) + "\t" + textBox1.Text + "\t" + labelDsc.Text + "\t" + labelMJ.Text + "\t" + textBox2.Text + "\t" + (comboBox2.SelectedIndex < 0 ? "" : departments[comboBox2.SelectedIndex]["ID"].ToString()) + "\t" + LogUserID + "\t" + comboBox3.Text + "\r\n");
			sr.Close();
			// Kind, department and remark stay selected for the next entry.
			textBox1.Text = "";
			textBox1.Enabled = true;
			textBox1.Focus();
			textBox2.Text = "";
			labelDsc.Text = "";
			labelMJ.Text = "";
			labelID.ForeColor = Color.Black;
			labelQTT.ForeColor = Color.Black;
			label1.Text = "";
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Accepts any decimal of zero or more, e.g. 2,5 passes while -1 or empty text fails.
		/// </summary>
		private bool ValidateAsInteger(string theString)
		{
			try
			{
				return theString != null && Decimal.Parse(theString) >= 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Shared by every input and both buttons: Enter presses the focused button or moves to the
		/// next tab stop, and Escape cancels.
		/// </summary>
		private void OnKeyDownHandler (object sender, KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Enter)
			{
				if (button1.Focused)
				{
					button1_Click(button1, null);
				}
				else if (button2.Focused)
				{
					button2_Click(button2, null);
				}
				else
				{
					// Leaving a text box this way triggers its LostFocus validation.
					SelectNextControl((Control)sender,true,true,true,true);
				}
			}

			if (e.KeyCode==Keys.Escape)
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

		/// <summary>
		/// adjustCulture replaces each caption set here; KeyDown on every control goes to
		/// OnKeyDownHandler.
		/// </summary>
		private void InitializeComponent()
		{
			label2 = new Label();
			label5 = new Label();
			labelKind = new Label();
			comboBox1 = new ComboBox();
			labelID = new Label();
			textBox1 = new TextBox();
			labelDsc = new Label();
			labelQTT = new Label();
			textBox2 = new TextBox();
			labelMJ = new Label();
			labelDep = new Label();
			comboBox2 = new ComboBox();
			labelRemark = new Label();
			comboBox3 = new ComboBox();
			label1 = new Label();
			button1 = new Button();
			button2 = new Button();
			base.SuspendLayout();
			label2.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label2.Location = new System.Drawing.Point(4, 5);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(135, 20);
			label2.Text = "dátum :";
			label5.Location = new System.Drawing.Point(144, 3);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(90, 20);
			label5.Text = "Odpady";
			label5.TextAlign = ContentAlignment.TopRight;
			labelKind.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelKind.Location = new System.Drawing.Point(4, 30);
			labelKind.Name = "labelKind";
			labelKind.Size = new System.Drawing.Size(84, 17);
			labelKind.Text = "druh";
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.Location = new System.Drawing.Point(88, 27);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new System.Drawing.Size(148, 22);
			comboBox1.TabIndex = 0;
			comboBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
			labelID.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelID.Location = new System.Drawing.Point(4, 55);
			labelID.Name = "labelID";
			labelID.Size = new System.Drawing.Size(84, 17);
			labelID.Text = "číslo položky";
			textBox1.Location = new System.Drawing.Point(88, 53);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(148, 21);
			textBox1.TabIndex = 1;
			textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox1.LostFocus += new EventHandler(textBox1_LostFocus);
			labelDsc.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelDsc.ForeColor = SystemColors.Highlight;
			labelDsc.Location = new System.Drawing.Point(4, 77);
			labelDsc.Name = "labelDsc";
			labelDsc.Size = new System.Drawing.Size(232, 20);
			labelQTT.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelQTT.Location = new System.Drawing.Point(4, 99);
			labelQTT.Name = "labelQTT";
			labelQTT.Size = new System.Drawing.Size(84, 17);
			labelQTT.Text = "množstvo";
			textBox2.Location = new System.Drawing.Point(88, 97);
			textBox2.Name = "textBox2";
			textBox2.Size = new System.Drawing.Size(80, 21);
			textBox2.TabIndex = 2;
			textBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox2.LostFocus += new EventHandler(textBox2_LostFocus);
			labelMJ.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelMJ.ForeColor = SystemColors.Highlight;
			labelMJ.Location = new System.Drawing.Point(172, 99);
			labelMJ.Name = "labelMJ";
			labelMJ.Size = new System.Drawing.Size(64, 20);
			labelDep.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelDep.Location = new System.Drawing.Point(4, 126);
			labelDep.Name = "labelDep";
			labelDep.Size = new System.Drawing.Size(84, 17);
			labelDep.Text = "stredisko";
			comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox2.Location = new System.Drawing.Point(88, 123);
			comboBox2.Name = "comboBox2";
			comboBox2.Size = new System.Drawing.Size(148, 22);
			comboBox2.TabIndex = 3;
			comboBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			labelRemark.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelRemark.Location = new System.Drawing.Point(4, 151);
			labelRemark.Name = "labelRemark";
			labelRemark.Size = new System.Drawing.Size(84, 17);
			labelRemark.Text = "poznámka";
			comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox3.Location = new System.Drawing.Point(88, 148);
			comboBox3.Name = "comboBox3";
			comboBox3.Size = new System.Drawing.Size(148, 22);
			comboBox3.TabIndex = 4;
			comboBox3.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.ForeColor = Color.Red;
			label1.Location = new System.Drawing.Point(3, 205);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(233, 20);
			button1.Location = new System.Drawing.Point(3, 228);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(115, 40);
			button1.TabIndex = 5;
			button1.Text = "OK";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			button2.Location = new System.Drawing.Point(122, 228);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(115, 40);
			button2.TabIndex = 6;
			button2.Text = "Storno";
			button2.Click += new EventHandler(button2_Click);
			button2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(button2);
			Controls.Add(button1);
			Controls.Add(label1);
			Controls.Add(comboBox3);
			Controls.Add(labelRemark);
			Controls.Add(comboBox2);
			Controls.Add(labelDep);
			Controls.Add(labelMJ);
			Controls.Add(textBox2);
			Controls.Add(labelQTT);
			Controls.Add(labelDsc);
			Controls.Add(textBox1);
			Controls.Add(labelID);
			Controls.Add(comboBox1);
			Controls.Add(labelKind);
			Controls.Add(label5);
			Controls.Add(label2);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Wastes_edit";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
