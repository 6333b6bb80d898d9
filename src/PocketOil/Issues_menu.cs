/*
 * Menu for issue records: one button opens the entry form, one opens the record viewer, and the
 * third closes the menu. The culture ID and warehouse ID are passed through to whichever form is
 * opened.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace OIL_PPC {

	public class Issues_menu : System.Windows.Forms.Form
	{
		private IContainer components;
		private Button button3;
		private Button button2;
		private Button button1;
		private Label label1;
		private CultureInfo culture;
		private string CultureIDD;
		private string WhIdentification;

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
			this.button3 = new Button();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label1 = new Label();
			base.SuspendLayout();
			this.button3.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			this.button3.Location = new System.Drawing.Point(10, 154);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(220, 50);
			this.button3.TabIndex = 7;
			this.button3.Text = "Koniec";
			this.button3.Click +=  new EventHandler(this.button3_Click);
			this.button3.KeyDown +=  new KeyEventHandler(this.OnKeyDownHandler);
			this.button2.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			this.button2.Location = new System.Drawing.Point(10, 94);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(220, 50);
			this.button2.TabIndex = 6;
			this.button2.Text = "Prezeranie údajov";
			this.button2.Click +=  new EventHandler(this.button2_Click);
			this.button2.KeyDown +=  new KeyEventHandler(this.OnKeyDownHandler);
			this.button1.Font = new Font("Tahoma", 12f, FontStyle.Bold);
			this.button1.Location = new System.Drawing.Point(10, 34);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(220, 50);
			this.button1.TabIndex = 5;
			this.button1.Text = "Zadávanie údajov";
			this.button1.Click +=  new EventHandler(this.button1_Click);
			this.button1.KeyDown +=  new KeyEventHandler(this.OnKeyDownHandler);
			this.label1.BackColor = SystemColors.Info;
			this.label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(10, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 17);
			this.label1.Text = "Výdaj";
			this.label1.TextAlign = ContentAlignment.TopCenter;
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "Issues_menu";
			this.Text = "Elretix PocketOil";
			this.WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// WhIdentification is set after adjustCulture, which does not read it; it is only needed
		/// when a child form opens.
		/// </summary>
		public Issues_menu(string CultureID, string whid)
		{
			InitializeComponent();
			CultureIDD = CultureID;
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			WhIdentification = whid;
		}

		private void adjustCulture() 
		{	
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			button1.Text = rm.GetString("zad_udajov", culture);
			button2.Text = rm.GetString("prez_udajov", culture);
			button3.Text = rm.GetString("navrat", culture);
			label1.Text = rm.GetString("vydajky", culture);
		}


		private void button3_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// ShowDialog blocks until the child form closes, so it is disposed at once and a new one
		/// is built on each click.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Issues_edit datarecord = new Issues_edit(CultureIDD,WhIdentification);
			datarecord.ShowDialog();
			datarecord.Dispose();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Issues_dataview datarecord2 = new Issues_dataview(CultureIDD,WhIdentification);
			datarecord2.ShowDialog();
			datarecord2.Dispose();
		}

		/// <summary>
		/// Lets Enter activate whichever button has focus and Escape close the menu, for
		/// keyboard-only devices.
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
				button3_Click(button3, null);
			}
		}
	}
}
