/*
 * Records one lubrication point at a time. A scanned code is looked up by BARCODEMM in
 * DATA_in/machines_mm.txt, and the matching row fills the labels and proposes its QNTMM as the
 * quantity. OK then opens the additives dialog and appends one tab-separated line to
 * DATA_out/lubrication.txt. The matched row is held in point, and Clear resets it and the
 * controls, so each saved entry starts again at the code box. Checks run in the text boxes'
 * LostFocus handlers, and Enter reaches them by moving focus.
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
	public class Lbplans_rows_edit : Form
	{
		private CultureInfo culture;
		string CultureIDD;
		string LogUserID;
		string path;
		string path2;
		/// <summary>
		/// Row matched by the last valid code. It is null until a lookup succeeds and again after
		/// Clear, and button1_Click writes nothing while it is null.
		/// </summary>
		private DataRow point;
		private IContainer components;
		private Label label3;
		private TextBox textBox1;
		private Label label6;
		private Label label7;
		private Label label9;
		private Button button1;
		private Label label8;
		private TextBox textBox2;
		private Button button2;
		private Label label1;
		private Label label2;
		private Label label4;
		private Label label5;
		/// <summary>
		/// Comes from the thread's current culture, not from culture; CheckQuantity uses it to
		/// choose which separator to rewrite.
		/// </summary>
		string currDSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		public Lbplans_rows_edit(string CultureID, string userid)
		{
			InitializeComponent();
			string AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			path = AppFolder + "/DATA_out/lubrication.txt";
			path2 = AppFolder + "/DATA_in/machines_mm.txt";
			CultureIDD = CultureID;
			LogUserID = userid;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			label2.Text = label2.Text + " " + System.DateTime.Now.ToString("yyyy-MM-dd");
			Clear();
		}

		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label2.Text = rm.GetString("datum", culture);
			label3.Text = rm.GetString("bod_mazania", culture);
			button1.Text = rm.GetString("ok", culture);
			button2.Text = rm.GetString("cancel", culture);
			label4.Text = rm.GetString("mnozstvo", culture);
			label5.Text = rm.GetString("mazcin", culture);
		}

		private void Clear()
		{
			point = null;
			label6.Text = "";
			label7.Text = "";
			label8.Text = "";
			label9.Text = "";
			textBox1.Text = "";
			textBox1.Enabled = true;
			textBox2.Text = "";
			textBox2.Visible = false;
			label4.Visible = false;
			button1.Enabled = false;
			label3.ForeColor = Color.Black;
			label4.ForeColor = Color.Black;
		}

		private void ShowError(Label caption, string key)
		{
			caption.ForeColor = Color.Red;
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label1.Text = rm.GetString(key, culture);
		}

		private void textBox1_LostFocus(object sender, EventArgs e)
		{
			// While Cancel holds the mouse capture the user is clicking it, so the form closes
			// instead of reporting a lookup error.
			if (button2.Capture) {Close(); return;}
			DataSet ds = Main.TextToDataSet.Convert(path2, "machines_mm", "\t");
			// Single quotes are doubled so a code containing one is still a valid filter literal.
			// The file is read again on every lookup.
			DataRow[] rows = ds.Tables["machines_mm"].Select("BARCODEMM = '" + textBox1.Text.Replace("'", "''") + "'");
			if (textBox1.Text == "" || rows.Length == 0)
			{
				ShowError(label3, "err_1");
				// Stepping backward from textBox2 (tab index 2) lands on textBox1, so focus
				// returns to the code box for another scan.
				SelectNextControl(textBox2, false, true, true, true);
				return;
			}
			point = rows[0];
			label6.Text = point["INVENTORY"] + " " + point["DSC"];
			label7.Text = point["MM"] + " " + point["MM_DSC"];
			label9.Text = point["LUBR_DSC"].ToString();
			label8.Text = point["LUBR_MJ"].ToString();
			textBox2.Text = point["QNTMM"].ToString();
			label3.ForeColor = Color.Green;
			textBox1.Enabled = false;
			textBox2.Visible = true;
			label4.Visible = true;
			button1.Enabled = true;
			label1.Text = "";
			SelectNextControl(textBox1, true, true, true, true);
		}

		private bool CheckQuantity()
		{
			decimal quantity;
			// Turns the other separator into the current one. With "." as separator, "3,5" becomes
			// "3.5" and parses to 3.5, and that rewritten text is what gets written. Zero passes;
			// negatives fail.
			textBox2.Text = textBox2.Text.Replace((currDSep == ".") ? ',' : '.', (currDSep == ".") ? '.' : ',');
			if (Decimal.TryParse(textBox2.Text, out quantity) && quantity >= 0)
			{
				label4.ForeColor = Color.Green;
				label1.Text = "";
				return true;
			}
			ShowError(label4, "err_2");
			return false;
		}

		private void textBox2_LostFocus(object sender, EventArgs e)
		{
			if (button2.Capture) {Close(); return;}
			if (CheckQuantity())
			{
				SelectNextControl(textBox2, true, true, true, true);
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Checked again here because a failed quantity check does not keep focus in textBox2,
			// so OK can still be reached with a bad value.
			if (point == null || !CheckQuantity())
				return;

			// Only LUBR_TP is passed, and all additive fields start empty. If the dialog is not
			// accepted, nothing is written and point stays loaded, so OK can be pressed again.
			Lbplans_rows_edit_additives additives = new Lbplans_rows_edit_additives(CultureIDD, "", "", "", "", "", "", "", "", "", point["LUBR_TP"].ToString(), "");
			if (additives.ShowDialog() == DialogResult.OK)
			{
				StreamWriter sw = new StreamWriter(path, true, Encoding.Unicode);
				// Writes 25 tab-separated fields: date, nine machine fields, barcode, quantity,
				// unit, nine additive and water fields, time of day, user and remark. The line
				// ends in CRLF, which the grid reader splits on.
				sw.Write(System.DateTime.Now.ToString("yyyy-MM-dd") + "\t" + point["INVENTORY"] + "\t" + point["DSC"] + "\t" + point["MM"] + "\t" + point["MM_DSC"] + "\t" + point["MC"] + "\t" + point["LUBR_MC"] + "\t" + point["LUBR_TP"] + "\t" + point["LUBR_ID"] + "\t" + point["LUBR_DSC"] + "\t" + point["BARCODEMM"] + "\t" + textBox2.Text + "\t" + point["LUBR_MJ"] + "\t" +
					additives._ADD1ID + "\t" + additives._ADD1DSC + "\t" + additives._ADD1QNTY + "\t" + additives._ADD1MU + "\t" + additives._ADD2ID + "\t" + additives._ADD2DSC + "\t" + additives._ADD2QNTY + "\t" + additives._ADD2MU + "\t" + additives._WATERQNTY + "\t" + System.DateTime.Now.TimeOfDay + "\t" + LogUserID + "\t" + additives._REMARK + "\r\n");
				sw.Close();
				Clear();
				// Moving forward from the last button wraps round to textBox1, ready for the next
				// code.
				SelectNextControl(button2, true, true, true, true);
			}
			additives.Dispose();
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter in a text box only moves focus, which triggers that box's LostFocus check.
				if (textBox1.Focused || textBox2.Focused)
				{
					SelectNextControl((Control)sender, true, true, true, true);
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

			if (e.KeyCode == Keys.Escape)
			{
				button2_Click(button2, null);
			}
		}

		/// <summary>
		/// Selecting all lets the next scan replace the old value instead of adding to it.
		/// </summary>
		private void textBox_GotFocus(object sender, EventArgs e)
		{
			((TextBox)sender).SelectAll();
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
			label3 = new Label();
			textBox1 = new TextBox();
			label6 = new Label();
			label7 = new Label();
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
			label3.Text = "bod mazania";
			textBox1.Location = new System.Drawing.Point(4, 48);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(232, 21);
			textBox1.TabIndex = 1;
			textBox1.GotFocus += new EventHandler(textBox_GotFocus);
			textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox1.LostFocus += new EventHandler(textBox1_LostFocus);
			label6.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label6.ForeColor = SystemColors.Highlight;
			label6.Location = new System.Drawing.Point(3, 72);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(234, 20);
			label7.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label7.ForeColor = SystemColors.Highlight;
			label7.Location = new System.Drawing.Point(3, 92);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(234, 20);
			label9.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label9.ForeColor = SystemColors.Highlight;
			label9.Location = new System.Drawing.Point(3, 112);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(234, 20);
			label4.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label4.Location = new System.Drawing.Point(4, 135);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(85, 17);
			label4.Text = "množstvo";
			textBox2.Location = new System.Drawing.Point(4, 155);
			textBox2.Name = "textBox2";
			textBox2.Size = new System.Drawing.Size(109, 21);
			textBox2.TabIndex = 2;
			textBox2.GotFocus += new EventHandler(textBox_GotFocus);
			textBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			textBox2.LostFocus += new EventHandler(textBox2_LostFocus);
			label8.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			label8.ForeColor = SystemColors.Highlight;
			label8.Location = new System.Drawing.Point(121, 156);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(80, 20);
			button1.Location = new System.Drawing.Point(3, 228);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(115, 40);
			button1.TabIndex = 3;
			button1.Text = "OK";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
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
			label5.Location = new System.Drawing.Point(144, 3);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(90, 20);
			label5.Text = "Mazanie";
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
			Controls.Add(label7);
			Controls.Add(label6);
			Controls.Add(label3);
			Controls.Add(textBox1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Lbplans_rows_edit";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
