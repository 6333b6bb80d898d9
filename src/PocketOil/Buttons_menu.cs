/*
 * Builds a caption label and a column of buttons, one per choice key, and looks up their texts in
 * the OIL resources for the given culture. The last button always closes the form. A click on any
 * other button passes its index to Choose, which is empty here, so a subclass must override it for
 * those buttons to act. Enter on a focused button counts as a click, and Escape closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace OIL_PPC
{
	public class Buttons_menu : System.Windows.Forms.Form
	{
		protected string CultureIDD;
		private IContainer components;
		private Label label1;
		private Button[] buttons;

		protected Buttons_menu(string CultureID, string caption, params string[] choices)
		{
			// The buttons are created before adjustCulture runs, because it sets their texts by
			// index from choices.
			InitializeComponent(choices.Length);
			CultureIDD = CultureID;
			adjustCulture(caption, choices);
		}

		private void adjustCulture(string caption, string[] choices)
		{
			CultureInfo culture = CultureInfo.CreateSpecificCulture(CultureIDD);
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label1.Text = rm.GetString(caption, culture);
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Text = rm.GetString(choices[i], culture);
			}
		}

		protected virtual void Choose(int index)
		{
		}

		private void button_Click(object sender, System.EventArgs e)
		{
			// IndexOf finds the pressed button by reference. With three choices, index 2 closes
			// the form, and 0 or 1 go to Choose.
			int index = Array.IndexOf(buttons, sender);
			if (index == buttons.Length - 1)
			{
				Close();
			}
			else
			{
				Choose(index);
			}
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				button_Click(sender, null);
			}

			if (e.KeyCode == Keys.Escape)
			{
				Close();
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

		private void InitializeComponent(int count)
		{
			label1 = new Label();
			buttons = new Button[count];
			base.SuspendLayout();
			for (int i = 0; i < count; i++)
			{
				buttons[i] = new Button();
				buttons[i].Font = new Font("Tahoma", 12f, FontStyle.Bold);
				buttons[i].Location = new System.Drawing.Point(10, 34 + 60 * i);
				buttons[i].Name = "button" + (i + 1);
				buttons[i].Size = new System.Drawing.Size(220, 50);
				buttons[i].TabIndex = 5 + i;
				buttons[i].Click += new EventHandler(button_Click);
				buttons[i].KeyDown += new KeyEventHandler(OnKeyDownHandler);
				Controls.Add(buttons[i]);
			}
			label1.BackColor = SystemColors.Info;
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.Location = new System.Drawing.Point(10, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(220, 17);
			label1.TextAlign = ContentAlignment.TopCenter;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(label1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Buttons_menu";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
