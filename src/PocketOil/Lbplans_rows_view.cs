/*
 * Shows one record as a scrollable list of read-only name and value pairs, with a close button.
 * The public constructor takes 25 values in the order of Columns and pairs them with those names.
 * The protected constructor builds one label and one text box per name, 24 pixels apart, inside an
 * auto-scrolling panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace OIL_PPC
{
	public class Lbplans_rows_view : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are the field names, in the same order as the public constructor's arguments p0 to
		/// p24.
		/// </summary>
		private static string[] Columns = {"DATE", "INVENTORY", "DSC", "MM", "MM_DSC", "MC", "LUBR_MC", "LUBR_TP",
			"LUBR_ID", "LUBR_DSC", "BARCODEMM", "QTT", "MJ", "ADDITID1", "ADDITDSC1", "ADDITQNTY1", "ADDITMU1",
			"ADDITID2", "ADDITDSC2", "ADDITQNTY2", "ADDITMU2", "WATER", "TIME", "USERID", "REMARK"};
		private CultureInfo culture;
		private IContainer components;
		private Panel panel1;
		private Button button1;

		public Lbplans_rows_view(string CultureID, string p0, string p1, string p2, string p3, string p4, string p5,
			string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14,
			string p15, string p16, string p17, string p18, string p19, string p20, string p21, string p22,
			string p23, string p24)
			: this(CultureID, Columns, new string[] {p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11, p12, p13,
				p14, p15, p16, p17, p18, p19, p20, p21, p22, p23, p24})
		{
		}

		/// <summary>
		/// The names and values arrays must be index-aligned. If values has fewer entries than
		/// names, indexing throws.
		/// </summary>
		protected Lbplans_rows_view(string CultureID, string[] names, string[] values)
		{
			InitializeComponent();
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			for (int i = 0; i < names.Length; i++)
			{
				Label label = new Label();
				label.Font = new Font("Tahoma", 8f, FontStyle.Bold);
				// Row i sits at y = 3 + 24i, so the last row (i = 24) starts at 579, well past the
				// 218-pixel panel, which therefore scrolls.
				label.Location = new System.Drawing.Point(0, 3 + 24 * i);
				label.Size = new System.Drawing.Size(90, 20);
				label.Text = names[i];
				TextBox textBox = new TextBox();
				textBox.Location = new System.Drawing.Point(92, 1 + 24 * i);
				textBox.ReadOnly = true;
				textBox.Size = new System.Drawing.Size(120, 21);
				textBox.Text = values[i];
				textBox.KeyDown += new KeyEventHandler(OnKeyDownHandler);
				panel1.Controls.Add(label);
				panel1.Controls.Add(textBox);
			}
		}

		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("zavriet", culture);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			// Enter closes the form only when the button has focus, so Enter in a value box does
			// nothing. Escape closes the form from any box.
			if ((e.KeyCode == Keys.Enter && button1.Focused) || e.KeyCode == Keys.Escape)
			{
				button1_Click(button1, null);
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
			panel1 = new Panel();
			button1 = new Button();
			base.SuspendLayout();
			panel1.AutoScroll = true;
			panel1.Location = new System.Drawing.Point(3, 3);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(234, 218);
			button1.Location = new System.Drawing.Point(122, 228);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(115, 40);
			button1.TabIndex = 0;
			button1.Text = "Zavrieť";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(button1);
			Controls.Add(panel1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Lbplans_rows_view";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
