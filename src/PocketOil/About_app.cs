/*
 * Shows a fixed about screen with the product title, the version of the assembly that holds Main,
 * and a close button. The constructor must call InitializeComponent before adjustCulture, because
 * adjustCulture writes texts into controls that InitializeComponent creates. Enter or Escape on
 * the button closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace OIL_PPC
{
	public class About_app : System.Windows.Forms.Form
	{
		private CultureInfo culture;
		private IContainer components;
		private Label label1;
		private Label label2;
		private Button button1;

		public About_app(string CultureID)
		{
			InitializeComponent();
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
		}

		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label2.Text = rm.GetString("verzia", culture) + " " + typeof(Main).Assembly.GetName().Version;
			button1.Text = rm.GetString("zavriet", culture);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				// The event arguments are passed as null; button1_Click does not read them.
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
			label1 = new Label();
			label2 = new Label();
			button1 = new Button();
			base.SuspendLayout();
			label1.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			label1.Location = new System.Drawing.Point(10, 60);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(220, 30);
			label1.Text = "Elretix PocketOil";
			label1.TextAlign = ContentAlignment.TopCenter;
			label2.Font = new Font("Tahoma", 9f, FontStyle.Regular);
			label2.Location = new System.Drawing.Point(10, 100);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(220, 20);
			label2.TextAlign = ContentAlignment.TopCenter;
			button1.Location = new System.Drawing.Point(62, 228);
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
			Controls.Add(label2);
			Controls.Add(label1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "About_app";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
