/*
 * Menu for laboratory tests: one button opens the entry form with the logged-in user ID, one opens
 * the viewer with only the culture ID, and the third closes the menu. Each child form is shown
 * modally and disposed when it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace OIL_PPC {

	public class Labtests_menu : System.Windows.Forms.Form
	{
		private CultureInfo culture;
		private string CultureIDD;
		private string LogUserID;
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;

		/// <summary>
		/// The user ID is only kept for the entry form; the viewer never receives it.
		/// </summary>
		public Labtests_menu(string CultureID, string userid)
		{
			InitializeComponent();
			CultureIDD = CultureID;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			LogUserID = userid;
		}

		private void adjustCulture() 
		{	
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("zad_udajov", culture);
			button2.Text = rm.GetString("prez_udajov", culture);
			button3.Text = rm.GetString("navrat", culture);
			label1.Text = rm.GetString("labtests", culture);
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A fresh modal entry form is built on each click and disposed as soon as ShowDialog
		/// returns.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Labtests_edit datarecord = new Labtests_edit(CultureIDD, LogUserID);
			datarecord.ShowDialog();
			datarecord.Dispose();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Labtests_dataview datarecord2 = new Labtests_dataview(CultureIDD);
			datarecord2.ShowDialog();
			datarecord2.Dispose();
		}

		/// <summary>
		/// Enter runs the focused button's click, and Escape closes the menu directly rather than
		/// going through button3_Click.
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
				else if (button3.Focused) 
				{
					button3_Click(button3, null);
				}
			}

			if (e.KeyCode==Keys.Escape) 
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

		private void InitializeComponent()
		{
			button3 = new Button();
			button2 = new Button();
			button1 = new Button();
			label1 = new Label();
			base.SuspendLayout();
			button3.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			button3.Location = new System.Drawing.Point(10, 154);
			button3.Name = "button3";
			button3.Size = new System.Drawing.Size(220, 50);
			button3.TabIndex = 7;
			button3.Text = "Koniec";
			button3.Click += new EventHandler(button3_Click);
			button3.KeyDown +=  new KeyEventHandler(OnKeyDownHandler);
			button2.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			button2.Location = new System.Drawing.Point(10, 94);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(220, 50);
			button2.TabIndex = 6;
			button2.Text = "Prezeranie údajov";
			button2.Click += new EventHandler(button2_Click);
			button2.KeyDown +=  new KeyEventHandler(OnKeyDownHandler);
			button1.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			button1.Location = new System.Drawing.Point(10, 34);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(220, 50);
			button1.TabIndex = 5;
			button1.Text = "Zadávanie údajov";
			button1.Click += new EventHandler(button1_Click);
			button1.KeyDown +=  new KeyEventHandler(OnKeyDownHandler);
			label1.BackColor = SystemColors.Info;
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.Location = new System.Drawing.Point(10, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(220, 17);
			label1.Text = "Laboratórne testy";
			label1.TextAlign = ContentAlignment.TopCenter;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(label1);
			Controls.Add(button3);
			Controls.Add(button2);
			Controls.Add(button1);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Labtests_menu";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
