/*
 * Shows one additive's number, description, quantity and unit of measure in a read-only form whose
 * only action is closing. The constructor localizes the fixed captions from the shared resources,
 * then fills in the four passed values and focuses the close button. The button, Enter and Escape
 * all close the form with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
namespace OIL_PPC
{
public class Labtests_view_info_additive : System.Windows.Forms.Form
{

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.TextBox textBoxAdd1ID;
		private System.Windows.Forms.Label labelAdd1ID;
		private System.Windows.Forms.Label labelAdd1Dsc;
		private System.Windows.Forms.TextBox textBoxAdd1Qnty;
		private System.Windows.Forms.Label labelAdd1Qnty;
		private System.Windows.Forms.Label labelAdd1MU;
		private CultureInfo culture;
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if (components != null) 
                {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent(){
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.button3 = new System.Windows.Forms.Button();
			this.textBoxAdd1ID = new System.Windows.Forms.TextBox();
			this.labelAdd1ID = new System.Windows.Forms.Label();
			this.labelAdd1Dsc = new System.Windows.Forms.Label();
			this.textBoxAdd1Qnty = new System.Windows.Forms.TextBox();
			this.labelAdd1Qnty = new System.Windows.Forms.Label();
			this.labelAdd1MU = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(122, 228);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(115, 40);
			this.button3.TabIndex = 7;
			this.button3.Text = "Zavrieť";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			this.button3.KeyDown += new KeyEventHandler(OnKeyDownHandler);				
			// 
			// textBoxAdd1ID
			// 
			this.textBoxAdd1ID.Location = new System.Drawing.Point(117, 3);
			this.textBoxAdd1ID.Name = "textBoxAdd1ID";
			this.textBoxAdd1ID.ReadOnly = true;
			this.textBoxAdd1ID.Size = new System.Drawing.Size(60, 21);
			this.textBoxAdd1ID.TabIndex = 0;
			this.textBoxAdd1ID.Text = " ";
			this.textBoxAdd1ID.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			// 
			// labelAdd1ID
			// 
			this.labelAdd1ID.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelAdd1ID.Location = new System.Drawing.Point(3, 5);
			this.labelAdd1ID.Name = "labelAdd1ID";
			this.labelAdd1ID.Size = new System.Drawing.Size(110, 20);
			this.labelAdd1ID.Text = "číslo aditíva";
			// 
			// labelAdd1Dsc
			// 
			this.labelAdd1Dsc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelAdd1Dsc.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelAdd1Dsc.Location = new System.Drawing.Point(3, 53);
			this.labelAdd1Dsc.Name = "labelAdd1Dsc";
			this.labelAdd1Dsc.Size = new System.Drawing.Size(233, 15);
			this.labelAdd1Dsc.Text = "nazov";
			// 
			// textBoxAdd1Qnty
			// 
			this.textBoxAdd1Qnty.Location = new System.Drawing.Point(117, 28);
			this.textBoxAdd1Qnty.Name = "textBoxAdd1Qnty";
			this.textBoxAdd1Qnty.ReadOnly = true;
			this.textBoxAdd1Qnty.Size = new System.Drawing.Size(60, 21);
			this.textBoxAdd1Qnty.TabIndex = 1;
			this.textBoxAdd1Qnty.KeyDown += new KeyEventHandler(OnKeyDownHandler);
			// 
			// labelAdd1Qnty
			// 
			this.labelAdd1Qnty.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelAdd1Qnty.Location = new System.Drawing.Point(3, 30);
			this.labelAdd1Qnty.Name = "labelAdd1Qnty";
			this.labelAdd1Qnty.Size = new System.Drawing.Size(110, 20);
			this.labelAdd1Qnty.Text = "množstvo";
			// 
			// labelAdd1MU
			// 
			this.labelAdd1MU.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelAdd1MU.ForeColor = System.Drawing.SystemColors.Highlight;
			this.labelAdd1MU.Location = new System.Drawing.Point(184, 30);
			this.labelAdd1MU.Name = "labelAdd1MU";
			this.labelAdd1MU.Size = new System.Drawing.Size(44, 20);
			this.labelAdd1MU.Text = "mj";
			// 
			// Labtests_view_info_additive
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.labelAdd1MU);
			this.Controls.Add(this.labelAdd1Qnty);
			this.Controls.Add(this.textBoxAdd1Qnty);
			this.Controls.Add(this.labelAdd1Dsc);
			this.Controls.Add(this.labelAdd1ID);
			this.Controls.Add(this.textBoxAdd1ID);
			this.Controls.Add(this.button3);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "Labtests_view_info_additive";
			this.Text = "Elretix PocketOil";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}
        /// <summary>
        /// InitializeComponent must run first so the controls exist; the localized captions and the
        /// passed values go to different controls, so their order does not matter.
        /// </summary>
        public Labtests_view_info_additive(string CultureID, string ADDID, string ADDDSC, string ADDQNT, string ADDMJ)
        {
			InitializeComponent();
            culture = CultureInfo.CreateSpecificCulture(CultureID);
            adjustCulture();
			textBoxAdd1ID.Text = ADDID;
			labelAdd1Dsc.Text = ADDDSC;
			textBoxAdd1Qnty.Text = ADDQNT;
			labelAdd1MU.Text = ADDMJ;
			button3.Focus();
		}

        private void adjustCulture()
        {
            ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
            labelAdd1ID.Text = rm.GetString("id_aditiva", culture);
            labelAdd1Qnty.Text = rm.GetString("mnozstvo", culture);
            button3.Text = rm.GetString("zavriet", culture);
        }
        void button3_Click(object sender, System.EventArgs e)
        {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
        }
        /// <summary>
        /// Attached to the button and both text boxes: Enter closes only while the button has
        /// focus, and Escape closes from any of them.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && button3.Focused)
            {
                this.button3_Click(button3, null);
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.button3_Click(button3, null);
            }
        }		
}
} 
