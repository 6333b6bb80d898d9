/*
 * Records a laboratory test of a machine's lubricant medium. A scanned barcode is looked up in
 * machines_mm, and its LUBR_TP selects the emulsions or washmedia row whose pH, conductivity and
 * refractometer limits are kept in fields. Each input box is checked when it loses focus. OK
 * reruns all six checks in order, appends one tab-separated Unicode line to DATA_out/labtest.txt,
 * and clears the form for the next scan. A failed check turns its caption red and shows a
 * localized error. A value outside the medium's limits only turns its caption red.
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
	public class Labtests_edit : Form
	{
		private CultureInfo culture;
		private ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
		string AppFolder;
		string path;
		string UserId;
		private IContainer components;
		private Label label2;
		private Label label5;
		private Label labelScan;
		private TextBox textBox1;
		private Label labelMachine;
		private Label labelLubr;
		private Label labelREFR;
		private TextBox textBox2;
		private Label labelCONC;
		private Label labelPH;
		private TextBox textBox3;
		private Label labelCOND;
		private TextBox textBox4;
		private Label labelADD;
		private TextBox textBox5;
		private Label labelAddDsc;
		private Label labelADDQ;
		private TextBox textBox6;
		private Label labelAddMU;
		private Label labelRemark;
		private ComboBox comboBox1;
		private Label label1;
		private Button button1;
		private Button button2;
		/// <summary>
		/// This is the decimal separator of the device's current culture, not of the form's
		/// culture; Normalize and Decimal.Parse both depend on it.
		/// </summary>
		string currDSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		/// <summary>
		/// These fields hold values from the last scan lookup; the later checks reuse them and
		/// button1_Click writes them out. LUBR_TP and LUBR_ID are set even when the medium lookup
		/// then fails.
		/// </summary>
		string INVENTORY = "";
		string DSC = "";
		string MM = "";
		string MM_DSC = "";
		string LUBR_TP = "";
		string LUBR_ID = "";
		string LUBR_DSC = "";
		string PHMIN = "";
		string CONDMAX = "";
		string COEFREFR = "";
		string CONC = "";

		public Labtests_edit(string CultureID, string userid)
		{
			InitializeComponent();
			AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			path = AppFolder + @"/DATA_out/labtest.txt";
			UserId = userid;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			// Only remarks whose LAB is 1 are offered, sorted by description, and the file is read
			// once, here.
			foreach (DataRow drow in Main.TextToDataSet.Convert(AppFolder + "/DATA_in/remarks.txt", "remarks", "\t").Tables["remarks"].Select("LAB = '1'", "DSC asc"))
			{
				comboBox1.Items.Add(drow["DSC"].ToString());
			}
			// Appends today's date after the localized label that adjustCulture set.
			label2.Text = label2.Text + " " + System.DateTime.Now.ToString("yyyy-MM-dd");
		}

		private void adjustCulture()
		{
			label2.Text = rm.GetString("datum", culture);
			label5.Text = rm.GetString("labtests", culture);
			labelScan.Text = rm.GetString("bod_mazania", culture);
			labelREFR.Text = rm.GetString("refraktometer", culture);
			labelPH.Text = rm.GetString("ph", culture);
			labelCOND.Text = rm.GetString("vodivost", culture);
			labelADD.Text = rm.GetString("id_aditiva", culture);
			labelADDQ.Text = rm.GetString("mnozstvo", culture);
			labelRemark.Text = rm.GetString("poznamka", culture);
			button1.Text = rm.GetString("ok", culture);
			button2.Text = rm.GetString("cancel", culture);
		}

		/// <summary>
		/// Reads the named DATA_in table again on every call and returns the rows whose column
		/// equals value. Single quotes are doubled so the value stays one string literal in the
		/// Select filter. An empty value returns no rows without touching the file.
		/// </summary>
		private DataRow[] Lookup(string table, string column, string value)
		{
			if (value == "")
				return new DataRow[0];
			return Main.TextToDataSet.Convert(AppFolder + "/DATA_in/" + table + ".txt", table, "\t").Tables[table].Select(column + " = '" + value.Replace("'", "''") + "'");
		}

		/// <summary>
		/// Returns true so a check can end with return Good(...), and clears any earlier error
		/// line.
		/// </summary>
		private bool Good(Label caption)
		{
			caption.ForeColor = Color.Green;
			label1.Text = "";
			return true;
		}

		/// <summary>
		/// Turns the field's caption red and shows the localized message for the err key.
		/// </summary>
		private bool Bad(Label caption, string err)
		{
			caption.ForeColor = Color.Red;
			label1.Text = rm.GetString(err, culture);
			return false;
		}

		/// <summary>
		/// Swaps the other separator for the current one, so 7.5 becomes 7,5 under a comma culture
		/// and 7,5 becomes 7.5 under a dot culture.
		/// </summary>
		private string Normalize(string theString)
		{
			return theString.Replace((currDSep == ".") ? ',' : '.', (currDSep == ".") ? '.' : ',');
		}

		/// <summary>
		/// Returns true only for text that Decimal.Parse accepts in the current culture with a
		/// value of zero or more. Empty, negative and malformed input all give false.
		/// </summary>
		private bool ValidateAsNumber(string theString)
		{
			try
			{
				return Decimal.Parse(theString) >= 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// A scan passes only if the barcode matches a machine whose LUBR_TP is 5 or 6 and a medium
		/// row exists; any other type leaves medium empty and fails. On success the barcode box is
		/// disabled, so the machine stays fixed until the record is saved.
		/// </summary>
		private bool CheckScan()
		{
			DataRow[] machine = Lookup("machines_mm", "BARCODEMM", textBox1.Text);
			DataRow[] medium = new DataRow[0];
			labelMachine.Text = "";
			labelLubr.Text = "";
			if (machine.Length != 0)
			{
				LUBR_TP = machine[0]["LUBR_TP"].ToString();
				LUBR_ID = machine[0]["LUBR_ID"].ToString();
				if (LUBR_TP == "5")
					medium = Lookup("emulsions", "EMULID", LUBR_ID);
				else if (LUBR_TP == "6")
					medium = Lookup("washmedia", "WASHID", LUBR_ID);
			}
			if (medium.Length == 0)
				return Bad(labelScan, "err_1");
			INVENTORY = machine[0]["INVENTORY"].ToString();
			DSC = machine[0]["DSC"].ToString();
			MM = machine[0]["MM"].ToString();
			MM_DSC = machine[0]["MM_DSC"].ToString();
			LUBR_DSC = machine[0]["LUBR_DSC"].ToString();
			// The limits are normalized so they parse with the current separator. An empty or
			// unparsable limit makes the later comparisons skip.
			PHMIN = Normalize(medium[0]["PHMIN"].ToString());
			CONDMAX = Normalize(medium[0]["CONDMAX"].ToString());
			COEFREFR = Normalize(medium[0]["COEFREFR"].ToString());
			labelMachine.Text = INVENTORY + " " + DSC;
			labelLubr.Text = MM_DSC + " " + LUBR_DSC;
			textBox1.Enabled = false;
			return Good(labelScan);
		}

		private bool CheckREFR()
		{
			textBox2.Text = Normalize(textBox2.Text);
			CONC = "";
			labelCONC.Text = "";
			if (!ValidateAsNumber(textBox2.Text))
				return Bad(labelREFR, "err_2");
			if (ValidateAsNumber(COEFREFR))
				CONC = Math.Round(Decimal.Parse(textBox2.Text) * Decimal.Parse(COEFREFR), 2).ToString();
			labelCONC.Text = rm.GetString("koncentracia", culture) + ": " + CONC;
			return Good(labelREFR);
		}

		private bool CheckPH()
		{
			textBox3.Text = Normalize(textBox3.Text);
			if (!ValidateAsNumber(textBox3.Text))
				return Bad(labelPH, "err_2");
			// A pH below the minimum is only marked red and still returns true; for example, 6.5
			// against a PHMIN of 7 is saved.
			Good(labelPH);
			if (ValidateAsNumber(PHMIN) && Decimal.Parse(textBox3.Text) < Decimal.Parse(PHMIN))
				labelPH.ForeColor = Color.Red;
			return true;
		}

		private bool CheckCOND()
		{
			textBox4.Text = Normalize(textBox4.Text);
			if (!ValidateAsNumber(textBox4.Text))
				return Bad(labelCOND, "err_2");
			Good(labelCOND);
			// In the same way, conductivity above the maximum is flagged but not rejected.
			if (ValidateAsNumber(CONDMAX) && Decimal.Parse(textBox4.Text) > Decimal.Parse(CONDMAX))
				labelCOND.ForeColor = Color.Red;
			return true;
		}

		private bool CheckAdd()
		{
			labelAddDsc.Text = "";
			labelAddMU.Text = "";
			// An empty additive id is allowed and skips the lookup.
			if (textBox5.Text != "")
			{
				DataRow[] additive = Lookup("additives", "ADDITID", textBox5.Text);
				if (additive.Length == 0)
					return Bad(labelADD, "err_1");
				labelAddDsc.Text = additive[0]["DSC"].ToString();
				labelAddMU.Text = additive[0]["MJ"].ToString();
			}
			return Good(labelADD);
		}

		private bool CheckAddQ()
		{
			textBox6.Text = Normalize(textBox6.Text);
			// The quantity is validated only when an additive id is given.
			if (textBox5.Text != "" && !ValidateAsNumber(textBox6.Text))
				return Bad(labelADDQ, "err_2");
			return Good(labelADDQ);
		}

		private void textBox1_LostFocus(object sender, EventArgs e)
		{
			// If the mouse is held on the cancel button as the box loses focus, the form closes
			// instead of checking the scan.
			if (button2.Capture) {Close(); return;}
			CheckScan();
		}

		private void textBox2_LostFocus(object sender, EventArgs e)
		{
			CheckREFR();
		}

		private void textBox3_LostFocus(object sender, EventArgs e)
		{
			CheckPH();
		}

		private void textBox4_LostFocus(object sender, EventArgs e)
		{
			CheckCOND();
		}

		private void textBox5_LostFocus(object sender, EventArgs e)
		{
			CheckAdd();
		}

		private void textBox6_LostFocus(object sender, EventArgs e)
		{
			CheckAddQ();
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// The checks short-circuit, so only the first failing field shows its error. CheckScan
			// runs again even though its box is disabled, and it rereads the tables.
			if (!(CheckScan() && CheckREFR() && CheckPH() && CheckCOND() && CheckAdd() && CheckAddQ()))
				return;
			StreamWriter sr = new StreamWriter(path, true, Encoding.Unicode);
			// Writes one line with the date, time of day, machine and medium fields, the three
			// readings, the concentration, the additive id and description, the quantity (blank
			// when there is no additive), the unit, the user and the remark.
			sr.Write(System.DateTime.Now.ToString("yyyy-MM-dd") + "\t" + System.DateTime.Now.TimeOfDay + "\t" + INVENTORY + "\t" + DSC + "\t" + MM + "\t" + MM_DSC + "\t" + LUBR_TP + "\t" + LUBR_ID + "\t" + LUBR_DSC + "\t" + textBox2.Text + "\t" + CONC + "\t" + textBox3.Text + "\t" + textBox4.Text + "\t" + textBox5.Text + "\t" + labelAddDsc.Text + "\t" + (textBox5.Text == "" ? "" : textBox6.Text) + "\t" + labelAddMU.Text + "\t" + UserId + "\t" + comboBox1.Text + "\r\n");
			sr.Close();
			foreach (TextBox tb in new TextBox[] {textBox1, textBox2, textBox3, textBox4, textBox5, textBox6})
				tb.Text = "";
			foreach (Label lb in new Label[] {labelScan, labelREFR, labelPH, labelCOND, labelADD, labelADDQ})
				lb.ForeColor = Color.Black;
			labelMachine.Text = "";
			labelLubr.Text = "";
			labelCONC.Text = "";
			labelAddDsc.Text = "";
			labelAddMU.Text = "";
			// Resets the form so the next machine can be scanned at once.
			comboBox1.SelectedIndex = -1;
			textBox1.Enabled = true;
			textBox1.Focus();
		}

		/// <summary>
		/// Enter acts on a focused button; otherwise it moves to the next control, which fires the
		/// current box's LostFocus check. Escape cancels.
		/// </summary>
		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (button1.Focused)
					button1_Click(button1, null);
				else if (button2.Focused)
					button2_Click(button2, null);
				else
					SelectNextControl((Control)sender, true, true, true, true);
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
			label5 = new Label();
			labelScan = new Label();
			textBox1 = new TextBox();
			labelMachine = new Label();
			labelLubr = new Label();
			labelREFR = new Label();
			textBox2 = new TextBox();
			labelCONC = new Label();
			labelPH = new Label();
			textBox3 = new TextBox();
			labelCOND = new Label();
			textBox4 = new TextBox();
			labelADD = new Label();
			textBox5 = new TextBox();
			labelAddDsc = new Label();
			labelADDQ = new Label();
			textBox6 = new TextBox();
			labelAddMU = new Label();
			labelRemark = new Label();
			comboBox1 = new ComboBox();
			label1 = new Label();
			button1 = new Button();
			button2 = new Button();
			base.SuspendLayout();
			label2.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label2.Location = new System.Drawing.Point(4, 3);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(135, 16);
			label2.Text = "dátum :";
			label5.Location = new System.Drawing.Point(144, 3);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(92, 16);
			label5.Text = "Laboratórne testy";
			label5.TextAlign = ContentAlignment.TopRight;
			labelScan.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelScan.Location = new System.Drawing.Point(4, 20);
			labelScan.Name = "labelScan";
			labelScan.Size = new System.Drawing.Size(232, 16);
			labelScan.Text = "bod mazania";
			textBox1.Location = new System.Drawing.Point(4, 36);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(232, 21);
			textBox1.TabIndex = 0;
			textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox1.LostFocus += new EventHandler(textBox1_LostFocus);
			labelMachine.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelMachine.ForeColor = SystemColors.Highlight;
			labelMachine.Location = new System.Drawing.Point(4, 59);
			labelMachine.Name = "labelMachine";
			labelMachine.Size = new System.Drawing.Size(232, 14);
			labelLubr.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelLubr.ForeColor = SystemColors.Highlight;
			labelLubr.Location = new System.Drawing.Point(4, 73);
			labelLubr.Name = "labelLubr";
			labelLubr.Size = new System.Drawing.Size(232, 14);
			labelREFR.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelREFR.Location = new System.Drawing.Point(4, 92);
			labelREFR.Name = "labelREFR";
			labelREFR.Size = new System.Drawing.Size(110, 16);
			labelREFR.Text = "refraktometer";
			textBox2.Location = new System.Drawing.Point(117, 90);
			textBox2.Name = "textBox2";
			textBox2.Size = new System.Drawing.Size(60, 21);
			textBox2.TabIndex = 1;
			textBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox2.LostFocus += new EventHandler(textBox2_LostFocus);
			labelCONC.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelCONC.ForeColor = SystemColors.Highlight;
			labelCONC.Location = new System.Drawing.Point(4, 113);
			labelCONC.Name = "labelCONC";
			labelCONC.Size = new System.Drawing.Size(232, 14);
			labelPH.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelPH.Location = new System.Drawing.Point(4, 131);
			labelPH.Name = "labelPH";
			labelPH.Size = new System.Drawing.Size(110, 16);
			labelPH.Text = "pH";
			textBox3.Location = new System.Drawing.Point(117, 129);
			textBox3.Name = "textBox3";
			textBox3.Size = new System.Drawing.Size(60, 21);
			textBox3.TabIndex = 2;
			textBox3.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox3.LostFocus += new EventHandler(textBox3_LostFocus);
			labelCOND.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelCOND.Location = new System.Drawing.Point(4, 154);
			labelCOND.Name = "labelCOND";
			labelCOND.Size = new System.Drawing.Size(110, 16);
			labelCOND.Text = "vodivosť";
			textBox4.Location = new System.Drawing.Point(117, 152);
			textBox4.Name = "textBox4";
			textBox4.Size = new System.Drawing.Size(60, 21);
			textBox4.TabIndex = 3;
			textBox4.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox4.LostFocus += new EventHandler(textBox4_LostFocus);
			labelADD.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelADD.Location = new System.Drawing.Point(4, 177);
			labelADD.Name = "labelADD";
			labelADD.Size = new System.Drawing.Size(110, 16);
			labelADD.Text = "číslo aditíva";
			textBox5.Location = new System.Drawing.Point(117, 175);
			textBox5.Name = "textBox5";
			textBox5.Size = new System.Drawing.Size(60, 21);
			textBox5.TabIndex = 4;
			textBox5.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox5.LostFocus += new EventHandler(textBox5_LostFocus);
			labelAddDsc.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelAddDsc.ForeColor = SystemColors.Highlight;
			labelAddDsc.Location = new System.Drawing.Point(4, 198);
			labelAddDsc.Name = "labelAddDsc";
			labelAddDsc.Size = new System.Drawing.Size(232, 14);
			labelADDQ.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelADDQ.Location = new System.Drawing.Point(4, 216);
			labelADDQ.Name = "labelADDQ";
			labelADDQ.Size = new System.Drawing.Size(110, 16);
			labelADDQ.Text = "množstvo";
			textBox6.Location = new System.Drawing.Point(117, 214);
			textBox6.Name = "textBox6";
			textBox6.Size = new System.Drawing.Size(60, 21);
			textBox6.TabIndex = 5;
			textBox6.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox6.LostFocus += new EventHandler(textBox6_LostFocus);
			labelAddMU.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			labelAddMU.ForeColor = SystemColors.Highlight;
			labelAddMU.Location = new System.Drawing.Point(181, 216);
			labelAddMU.Name = "labelAddMU";
			labelAddMU.Size = new System.Drawing.Size(55, 16);
			labelRemark.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			labelRemark.Location = new System.Drawing.Point(4, 240);
			labelRemark.Name = "labelRemark";
			labelRemark.Size = new System.Drawing.Size(70, 16);
			labelRemark.Text = "poznámka";
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.Location = new System.Drawing.Point(77, 238);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new System.Drawing.Size(159, 22);
			comboBox1.TabIndex = 6;
			comboBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.ForeColor = Color.Red;
			label1.Location = new System.Drawing.Point(4, 262);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(232, 16);
			button1.Location = new System.Drawing.Point(3, 280);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(115, 36);
			button1.TabIndex = 7;
			button1.Text = "OK";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			button2.Location = new System.Drawing.Point(122, 280);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(115, 36);
			button2.TabIndex = 8;
			button2.Text = "Storno";
			button2.Click += new EventHandler(button2_Click);
			button2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(label2);
			Controls.Add(label5);
			Controls.Add(labelScan);
			Controls.Add(textBox1);
			Controls.Add(labelMachine);
			Controls.Add(labelLubr);
			Controls.Add(labelREFR);
			Controls.Add(textBox2);
			Controls.Add(labelCONC);
			Controls.Add(labelPH);
			Controls.Add(textBox3);
			Controls.Add(labelCOND);
			Controls.Add(textBox4);
			Controls.Add(labelADD);
			Controls.Add(textBox5);
			Controls.Add(labelAddDsc);
			Controls.Add(labelADDQ);
			Controls.Add(textBox6);
			Controls.Add(labelAddMU);
			Controls.Add(labelRemark);
			Controls.Add(comboBox1);
			Controls.Add(label1);
			Controls.Add(button1);
			Controls.Add(button2);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Labtests_edit";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
