/*
 * Checks a user id and password against DATA_in/users.txt. On a match it stores the id in UserId
 * and closes with DialogResult.OK; Cancel or Escape closes with DialogResult.Cancel. The user box
 * is prefilled with the last logged-in id, so Enter there moves to the password, and Enter in the
 * password submits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Data;
using System.IO;
using System.Reflection;

namespace OIL_PPC
{
	public class Login : System.Windows.Forms.Form
	{
		/// <summary>
		/// This is set only after a successful login, so read it only when the dialog result is OK.
		/// </summary>
		public string UserId;
		private CultureInfo culture;
		private string path;
		private IContainer components;
		private Label label3;
		private TextBox textBox1;
		private Label label4;
		private TextBox textBox2;
		private Label label1;
		private Button button1;
		private Button button2;

		public Login(string CultureID, string LastLogUserId)
		{
			InitializeComponent();
			path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/DATA_in/users.txt";
			culture = CultureInfo.CreateSpecificCulture(CultureID);
			adjustCulture();
			textBox1.Text = LastLogUserId;
			label1.Text = "";
		}

		private void adjustCulture()
		{
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label3.Text = rm.GetString("pouzivatel", culture);
			label4.Text = rm.GetString("heslo", culture);
			button1.Text = rm.GetString("ok", culture);
			button2.Text = rm.GetString("cancel", culture);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// The file is read again on every attempt, and quotes in the id are doubled for the
			// Select filter. An empty id never logs in, even if a row with an empty USERID
			// matches.
			DataSet ds = Main.TextToDataSet.Convert(path, "users", "\t");
			foreach (DataRow drow in ds.Tables["users"].Select("USERID = '" + textBox1.Text.Replace("'", "''") + "'"))
			{
				if (textBox1.Text != "" && drow["PASSWORD"].ToString() == textBox2.Text)
				{
					UserId = textBox1.Text;
					DialogResult = DialogResult.OK;
					Close();
					return;
				}
			}
			// After a failed attempt, the password is cleared and focused while the id is kept for
			// another try.
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label1.Text = rm.GetString("err_login", culture);
			textBox2.Text = "";
			textBox2.Focus();
		}

		private void button2_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (textBox1.Focused)
				{
					SelectNextControl(textBox1, true, true, true, true);
				}
				else if (textBox2.Focused || button1.Focused)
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
			label4 = new Label();
			textBox2 = new TextBox();
			label1 = new Label();
			button1 = new Button();
			button2 = new Button();
			base.SuspendLayout();
			label3.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label3.Location = new System.Drawing.Point(4, 28);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(232, 17);
			label3.Text = "používateľ";
			textBox1.Location = new System.Drawing.Point(4, 48);
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(232, 21);
			textBox1.TabIndex = 1;
			textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label4.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label4.Location = new System.Drawing.Point(4, 78);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(232, 17);
			label4.Text = "heslo";
			textBox2.Location = new System.Drawing.Point(4, 98);
			textBox2.Name = "textBox2";
			textBox2.PasswordChar = '*';
			textBox2.Size = new System.Drawing.Size(232, 21);
			textBox2.TabIndex = 2;
			textBox2.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			label1.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			label1.ForeColor = Color.Red;
			label1.Location = new System.Drawing.Point(3, 205);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(233, 20);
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
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 320);
			Controls.Add(button2);
			Controls.Add(button1);
			Controls.Add(label1);
			Controls.Add(textBox2);
			Controls.Add(label4);
			Controls.Add(textBox1);
			Controls.Add(label3);
			Location = new System.Drawing.Point(0, 0);
			MinimizeBox = false;
			Name = "Login";
			Text = "Elretix PocketOil";
			WindowState = FormWindowState.Maximized;
			base.ResumeLayout(false);
		}
		#endregion
	}
}
