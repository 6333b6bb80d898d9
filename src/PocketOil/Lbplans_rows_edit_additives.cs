/*
 * Implements a dialog that edits two additives with their quantities, a water quantity and a
 * remark for one row, and hands the edited values back through public fields when OK is pressed.
 * The constructor fills the controls, loads the remark choices from remarks.txt and picks the
 * layout by lubrication type. For type "5" the fields open one at a time: each LostFocus handler
 * checks its field, locks it and reveals the next. An ID is looked up in additives.txt, and a
 * quantity must parse as a non-negative decimal. The water handler is the last step: it enables OK
 * and shows the remark list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace OIL_PPC
{
    public class Lbplans_rows_edit_additives : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private Button button3;
        private TextBox textBoxAdd1ID;
        private Label labelAdd1ID;
        private Label labelAdd2ID;
        private TextBox textBoxAdd2ID;
        private Label labelWater;
        private TextBox textBoxWater;
        private Label labelAdd2Dsc;
        private Label labelWaterMU;
        private Label label1;
        private Button button2;
        private Label labelAdd1Dsc;
        private TextBox textBoxAdd1Qnty;
        private Label labelAdd1Qnty;
        private Label labelAdd1MU;
        private Label labelAdd2MU;
        private Label labelAdd2Qnty;
        private TextBox textBoxAdd2Qnty;
        private Label label25;
        private ComboBox comboBox1;

        /// <summary>
        /// Built from the CultureID passed to the constructor; every resource string lookup uses
        /// it.
        /// </summary>
        CultureInfo culture;
        string AppFolder;

        /// <summary>
        /// Taken from the device's current culture, not from culture, because Decimal.Parse in
        /// ValidateAsInteger also parses with the current culture.
        /// </summary>
        string currDSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        /// <summary>
        /// Static, so all instances share it; each constructor resets it to the additives file in
        /// its own application folder.
        /// </summary>
        static string path2;
        /// <summary>
        /// Counts the matching rows in one ID lookup; both ID handlers reset it to zero when they
        /// finish.
        /// </summary>
        int count = 0;

        /// <summary>
        /// The value "5" selects the step-by-step additive entry; any other value shows only the
        /// remark list with OK enabled.
        /// </summary>
        private string _LUBR_TP;
        /// <summary>
        /// These public fields hold the constructor's values until OK overwrites them with the
        /// control contents. On Cancel they keep what was passed in.
        /// </summary>
        public string _ADD1ID;
        public string _ADD1DSC;
        public string _ADD1QNTY;
        public string _ADD1MU;
        public string _ADD2ID;
        public string _ADD2DSC;
        public string _ADD2QNTY;
        public string _ADD2MU;
        public string _WATERQNTY;
        public string _REMARK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.button3 = new System.Windows.Forms.Button();
            this.textBoxAdd1ID = new System.Windows.Forms.TextBox();
            this.labelAdd1ID = new System.Windows.Forms.Label();
            this.labelAdd2ID = new System.Windows.Forms.Label();
            this.textBoxAdd2ID = new System.Windows.Forms.TextBox();
            this.labelWater = new System.Windows.Forms.Label();
            this.textBoxWater = new System.Windows.Forms.TextBox();
            this.labelAdd2Dsc = new System.Windows.Forms.Label();
            this.labelWaterMU = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.labelAdd1Dsc = new System.Windows.Forms.Label();
            this.textBoxAdd1Qnty = new System.Windows.Forms.TextBox();
            this.labelAdd1Qnty = new System.Windows.Forms.Label();
            this.labelAdd1MU = new System.Windows.Forms.Label();
            this.labelAdd2MU = new System.Windows.Forms.Label();
            this.labelAdd2Qnty = new System.Windows.Forms.Label();
            this.textBoxAdd2Qnty = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(122, 228);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(115, 40);
            this.button3.TabIndex = 7;
            this.button3.Text = "Storno";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.button3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            // 
            // textBoxAdd1ID
            // 
            this.textBoxAdd1ID.Location = new System.Drawing.Point(117, 3);
            this.textBoxAdd1ID.Name = "textBoxAdd1ID";
            this.textBoxAdd1ID.Size = new System.Drawing.Size(60, 21);
            this.textBoxAdd1ID.TabIndex = 0;
            this.textBoxAdd1ID.Text = " ";
            this.textBoxAdd1ID.GotFocus += new System.EventHandler(this.textBoxAdd1ID_GotFocus);
            this.textBoxAdd1ID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            this.textBoxAdd1ID.LostFocus += new System.EventHandler(this.textBoxAdd1ID_LostFocus);
            // 
            // labelAdd1ID
            // 
            this.labelAdd1ID.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelAdd1ID.Location = new System.Drawing.Point(3, 5);
            this.labelAdd1ID.Name = "labelAdd1ID";
            this.labelAdd1ID.Size = new System.Drawing.Size(110, 20);
            this.labelAdd1ID.Text = "číslo aditíva 1";
            // 
            // labelAdd2ID
            // 
            this.labelAdd2ID.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelAdd2ID.Location = new System.Drawing.Point(4, 77);
            this.labelAdd2ID.Name = "labelAdd2ID";
            this.labelAdd2ID.Size = new System.Drawing.Size(110, 20);
            this.labelAdd2ID.Text = "číslo aditíva 2";
            // 
            // textBoxAdd2ID
            // 
            this.textBoxAdd2ID.Location = new System.Drawing.Point(117, 75);
            this.textBoxAdd2ID.Name = "textBoxAdd2ID";
            this.textBoxAdd2ID.Size = new System.Drawing.Size(60, 21);
            this.textBoxAdd2ID.TabIndex = 2;
            this.textBoxAdd2ID.GotFocus += new System.EventHandler(this.textBoxAdd2ID_GotFocus);
            this.textBoxAdd2ID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            this.textBoxAdd2ID.LostFocus += new System.EventHandler(this.textBoxAdd2ID_LostFocus);
            // 
            // labelWater
            // 
            this.labelWater.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelWater.Location = new System.Drawing.Point(3, 146);
            this.labelWater.Name = "labelWater";
            this.labelWater.Size = new System.Drawing.Size(110, 20);
            this.labelWater.Text = "množstvo vody";
            // 
            // textBoxWater
            // 
            this.textBoxWater.Location = new System.Drawing.Point(117, 144);
            this.textBoxWater.Name = "textBoxWater";
            this.textBoxWater.Size = new System.Drawing.Size(60, 21);
            this.textBoxWater.TabIndex = 4;
            this.textBoxWater.GotFocus += new System.EventHandler(this.textBoxWater_GotFocus);
            this.textBoxWater.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            this.textBoxWater.LostFocus += new System.EventHandler(this.textBoxWater_LostFocus);
            // 
            // labelAdd2Dsc
            // 
            this.labelAdd2Dsc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelAdd2Dsc.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelAdd2Dsc.Location = new System.Drawing.Point(3, 125);
            this.labelAdd2Dsc.Name = "labelAdd2Dsc";
            this.labelAdd2Dsc.Size = new System.Drawing.Size(233, 15);
            this.labelAdd2Dsc.Text = "názov";
            // 
            // labelWaterMU
            // 
            this.labelWaterMU.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelWaterMU.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelWaterMU.Location = new System.Drawing.Point(183, 146);
            this.labelWaterMU.Name = "labelWaterMU";
            this.labelWaterMU.Size = new System.Drawing.Size(44, 20);
            this.labelWaterMU.Text = "L";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(4, 209);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(233, 15);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(3, 228);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(115, 40);
            this.button2.TabIndex = 6;
            this.button2.Text = "OK";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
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
            this.textBoxAdd1Qnty.Size = new System.Drawing.Size(60, 21);
            this.textBoxAdd1Qnty.TabIndex = 1;
            this.textBoxAdd1Qnty.GotFocus += new System.EventHandler(this.textBoxAdd1Qnty_GotFocus);
            this.textBoxAdd1Qnty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            this.textBoxAdd1Qnty.LostFocus += new System.EventHandler(this.textBoxAdd1Qnty_LostFocus);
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
            // labelAdd2MU
            // 
            this.labelAdd2MU.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelAdd2MU.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelAdd2MU.Location = new System.Drawing.Point(184, 102);
            this.labelAdd2MU.Name = "labelAdd2MU";
            this.labelAdd2MU.Size = new System.Drawing.Size(44, 20);
            this.labelAdd2MU.Text = "mj";
            // 
            // labelAdd2Qnty
            // 
            this.labelAdd2Qnty.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelAdd2Qnty.Location = new System.Drawing.Point(3, 102);
            this.labelAdd2Qnty.Name = "labelAdd2Qnty";
            this.labelAdd2Qnty.Size = new System.Drawing.Size(110, 20);
            this.labelAdd2Qnty.Text = "množstvo";
            // 
            // textBoxAdd2Qnty
            // 
            this.textBoxAdd2Qnty.Location = new System.Drawing.Point(117, 100);
            this.textBoxAdd2Qnty.Name = "textBoxAdd2Qnty";
            this.textBoxAdd2Qnty.Size = new System.Drawing.Size(60, 21);
            this.textBoxAdd2Qnty.TabIndex = 3;
            this.textBoxAdd2Qnty.GotFocus += new System.EventHandler(this.textBoxAdd2Qnty_GotFocus);
            this.textBoxAdd2Qnty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            this.textBoxAdd2Qnty.LostFocus += new System.EventHandler(this.textBoxAdd2Qnty_LostFocus);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(3, 170);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(109, 15);
            this.label25.Text = "poznámka";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(3, 188);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(233, 22);
            this.comboBox1.TabIndex = 5;
            this.comboBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
            // 
            // Lbplans_rows_edit_additives
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.labelAdd2MU);
            this.Controls.Add(this.labelAdd2Qnty);
            this.Controls.Add(this.textBoxAdd2Qnty);
            this.Controls.Add(this.labelAdd1MU);
            this.Controls.Add(this.labelAdd1Qnty);
            this.Controls.Add(this.textBoxAdd1Qnty);
            this.Controls.Add(this.labelAdd1Dsc);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelWaterMU);
            this.Controls.Add(this.labelAdd2Dsc);
            this.Controls.Add(this.textBoxWater);
            this.Controls.Add(this.labelWater);
            this.Controls.Add(this.textBoxAdd2ID);
            this.Controls.Add(this.labelAdd2ID);
            this.Controls.Add(this.labelAdd1ID);
            this.Controls.Add(this.textBoxAdd1ID);
            this.Controls.Add(this.button3);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Lbplans_rows_edit_additives";
            this.Text = "Elretix PocketOil";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        #endregion

        public Lbplans_rows_edit_additives(string CultureID,
                                            string ADD1ID,
                                            string ADD1DSC,
                                            string ADD1QNTY,
                                            string ADD1MU,
                                            string ADD2ID,
                                            string ADD2DSC,
                                            string ADD2QNTY,
                                            string ADD2MU,
                                            string WATERQNTY,
                                            string LUBR_TP,
                                            string REMARK
            )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            AppFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            path2 = AppFolder + "/DATA_in/additives.txt";

            culture = CultureInfo.CreateSpecificCulture(CultureID);
            // Must run after culture is assigned, since adjustCulture passes culture to every
            // GetString call.
            adjustCulture();

            _LUBR_TP = LUBR_TP;

            {
                _ADD1ID = ADD1ID;
                _ADD1DSC = ADD1DSC;
                _ADD1QNTY = ADD1QNTY;
                _ADD1MU = ADD1MU;
                _ADD2ID = ADD2ID;
                _ADD2DSC = ADD2DSC;
                _ADD2QNTY = ADD2QNTY;
                _ADD2MU = ADD2MU;
                _WATERQNTY = WATERQNTY;
                _REMARK = REMARK;

                // Reads a tab-separated file into a table named "remarks". Only rows whose LUB
                // column is '1' are offered, in DSC order.
                DataSet dsetREMARKS = Main.TextToDataSet.Convert(AppFolder + "/DATA_in/remarks.txt","remarks","\t");
                DataTableCollection dtblcREMARKS = dsetREMARKS.Tables;
                foreach (DataRow dr in dtblcREMARKS["remarks"].Select("LUB = '1'", "DSC asc"))
                {
                    comboBox1.Items.Add(dr["DSC"].ToString());
                }
                comboBox1.Text = _REMARK;

                // All fields get their incoming values even while hidden, so pressing OK without
                // visiting a field returns its value unchanged.
                textBoxAdd1ID.Text = _ADD1ID;
                labelAdd1Dsc.Visible = false;
                labelAdd1Dsc.Text = _ADD1DSC;
                labelAdd1Qnty.Visible = false;
                textBoxAdd1Qnty.Text = _ADD1QNTY;
                textBoxAdd1Qnty.Visible = false;
                labelAdd1MU.Visible = false;
                labelAdd1MU.Text = _ADD1MU;
                labelAdd2ID.Visible = false;
                textBoxAdd2ID.Text = _ADD2ID;
                textBoxAdd2ID.Visible = false;
                labelAdd2Dsc.Visible = false;
                labelAdd2Dsc.Text = _ADD2DSC;
                labelAdd2Qnty.Visible = false;
                textBoxAdd2Qnty.Text = _ADD2QNTY;
                textBoxAdd2Qnty.Visible = false;
                labelAdd2MU.Visible = false;
                labelAdd2MU.Text = _ADD2MU;
                labelWater.Visible = false;
                textBoxWater.Text = _WATERQNTY;
                textBoxWater.Visible = false;
                labelWaterMU.Visible = false;

                textBoxAdd1ID.Visible = (_LUBR_TP == "5" ? true : false);
                labelAdd1ID.Visible = (_LUBR_TP == "5" ? true : false);

                label25.Visible = (_LUBR_TP == "5" ? false : true);
                comboBox1.Visible = (_LUBR_TP == "5" ? false : true);
                // For type "5", OK stays disabled until textBoxWater_LostFocus accepts the water
                // quantity.
                button2.Enabled = (_LUBR_TP == "5" ? false : true);

                if (_LUBR_TP == "5")
                {
                    base.SelectNextControl(textBoxAdd1ID, false, true, true, true);

                }
                else
                {
                    // With every additive field hidden, the remark label and list move to the top
                    // of the form.
                    label25.Location = new Point(3, 5);
                    comboBox1.Location = new Point(3, 21);

                    base.SelectNextControl(comboBox1, false, true, true, true);
                }
            }

        }

        private void adjustCulture()
        {

            ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
            labelAdd1ID.Text = resMan.GetString("id_aditiva_1", culture);
            labelAdd1Qnty.Text = resMan.GetString("mnozstvo", culture);
            labelAdd2ID.Text = resMan.GetString("id_aditiva_2", culture);
            labelAdd2Qnty.Text = resMan.GetString("mnozstvo", culture);
            labelWater.Text = resMan.GetString("mn_vody", culture);
            button2.Text = resMan.GetString("ok", culture);
            button3.Text = resMan.GetString("cancel", culture);
            label25.Text = resMan.GetString("poznamka", culture);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Fires when focus leaves the first ID box, by Enter, tab or tapping elsewhere. The ID is
        /// checked against the additives table. Holding mouse capture on Cancel means the tap went
        /// to Cancel, so the form is closed.
        /// </summary>
        private void textBoxAdd1ID_LostFocus(object sender, EventArgs e)
        {
            if (button3.Capture) Close();

            // The additives file is read again on every focus loss; nothing is cached between
            // lookups.
            DataSet ds = Main.TextToDataSet.Convert(path2,"additives","\t");
            DataTableCollection dtbl = ds.Tables;

            // An empty ID skips additive 1. Its quantity, unit and description are blanked so OK
            // returns them empty, and the second ID is shown. Moving forward then passes the
            // hidden quantity box and lands on the second ID.
            if (textBoxAdd1ID.Text == "")
            {
                if (button3.Capture) Close();

                textBoxAdd1ID.Enabled = false;
                textBoxAdd1Qnty.Text = "";
                labelAdd1MU.Text = "";
                labelAdd1Dsc.Text = "";
                labelAdd2ID.Visible = true;
                textBoxAdd2ID.Visible = true;
                base.SelectNextControl(textBoxAdd1ID, true, true, true, true);
            }
            else
            {
                // Single quotes are doubled for the Select filter literal, so A'1 becomes 'A''1'.
                // When several rows match, the last one supplies the description and unit.
                foreach (DataRow dr in dtbl["additives"].Select("ADDITID = '" + textBoxAdd1ID.Text.Replace("'", "''") + "'", "ADDITID asc"))
                {
                    count++;
                    labelAdd1Dsc.Text = dr["DSC"].ToString();
                    labelAdd1MU.Text = dr["MJ"].ToString();
                }
                // A match locks the ID box and reveals the description, quantity and unit for
                // additive 1.
                if (count != 0)
                {
                    labelAdd1ID.ForeColor = System.Drawing.Color.Green;
                    textBoxAdd1ID.Enabled = false;

                    labelAdd1Dsc.Visible = true;
                    labelAdd1Qnty.Visible = true;
                    labelAdd1MU.Visible = true;
                    textBoxAdd1Qnty.Visible = true;

                    base.SelectNextControl(textBoxAdd1ID, true, true, true, true);
                    label1.Text = "";
                }
                else
                {
                    labelAdd1ID.ForeColor = System.Drawing.Color.Red;
                    ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                    if (button3.Capture) Close();

                    // Stepping backward from the quantity box, which follows in tab order, puts
                    // focus back on the ID box so the user must correct it.
                    base.SelectNextControl(textBoxAdd1Qnty, false, true, true, true);
                    label1.Text = resMan.GetString("err_1", culture);
                }
            }
            // Must run after both branches; otherwise the next lookup would start from a stale
            // tally.
            count = 0;
        }

        private void textBoxAdd1Qnty_LostFocus(object sender, EventArgs e)
        {
            if (button3.Capture) Close();

            // Swaps the other separator for the current one. Under a comma culture "2.5" becomes
            // "2,5"; under a dot culture "2,5" becomes "2.5".
            textBoxAdd1Qnty.Text = textBoxAdd1Qnty.Text.Replace(currDSep == "." ? ',' : '.', currDSep == "." ? '.' : ',');

            if (ValidateAsInteger(textBoxAdd1Qnty.Text))
            {
                labelAdd1Qnty.ForeColor = System.Drawing.Color.Green;
                // An accepted quantity is locked, and the second additive's ID is revealed as the
                // next step.
                textBoxAdd1Qnty.Enabled = false;

                labelAdd2ID.Visible = true;
                textBoxAdd2ID.Visible = true;

                base.SelectNextControl(textBoxAdd1Qnty, true, true, true, true);
                label1.Text = "";

            }
            else
            {
                if (button3.Capture) Close();

                labelAdd1Qnty.ForeColor = System.Drawing.Color.Red;
                ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                // Stepping backward from the second ID box returns focus to this quantity box.
                base.SelectNextControl(textBoxAdd2ID, false, true, true, true);
                label1.Text = resMan.GetString("err_2", culture);
            }
        }

        /// <summary>
        /// Same flow as the first ID handler, one step later. An empty ID here skips additive 2 and
        /// reveals the water quantity directly.
        /// </summary>
        private void textBoxAdd2ID_LostFocus(object sender, EventArgs e)
        {
            if (button3.Capture) Close();

            DataSet ds = Main.TextToDataSet.Convert(path2,"additives","\t");
            DataTableCollection dtbl = ds.Tables;


            if (textBoxAdd2ID.Text == "")
            {
                if (button3.Capture) Close();

                textBoxAdd2ID.Enabled = false;
                textBoxAdd2Qnty.Text = "";
                labelAdd2MU.Text = "";
                labelAdd2Dsc.Text = "";
                labelWater.Visible = true;
                labelWaterMU.Visible = true;
                textBoxWater.Visible = true;

                base.SelectNextControl(textBoxAdd2ID, true, true, true, true);
            }
            else
            {
                // Same quote doubling and last-match-wins rule as for additive 1.
                foreach (DataRow dr in dtbl["additives"].Select("ADDITID = '" + textBoxAdd2ID.Text.Replace("'", "''") + "'", "ADDITID asc"))
                {
                    count++;
                    labelAdd2Dsc.Text = dr["DSC"].ToString();
                    labelAdd2MU.Text = dr["MJ"].ToString();
                }

                if (count != 0)
                {
                    labelAdd2ID.ForeColor = System.Drawing.Color.Green;
                    textBoxAdd2ID.Enabled = false;

                    labelAdd2Dsc.Visible = true;
                    labelAdd2Qnty.Visible = true;
                    labelAdd2MU.Visible = true;
                    textBoxAdd2Qnty.Visible = true;

                    base.SelectNextControl(textBoxAdd2ID, true, true, true, true);
                    label1.Text = "";
                }
                else
                {
                    labelAdd2ID.ForeColor = System.Drawing.Color.Red;
                    ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                    if (button3.Capture) Close();

                    // Stepping backward from the second quantity box returns focus to the second
                    // ID box.
                    base.SelectNextControl(textBoxAdd2Qnty, false, true, true, true);
                    label1.Text = resMan.GetString("err_1", culture);
                }
            }
            count = 0;
        }

        /// <summary>
        /// Normalizes the decimal separator as for additive 1. On success it locks the field and
        /// reveals the water quantity.
        /// </summary>
        private void textBoxAdd2Qnty_LostFocus(object sender, EventArgs e)
        {
            if (button3.Capture) Close();

            textBoxAdd2Qnty.Text = textBoxAdd2Qnty.Text.Replace(currDSep == "." ? ',' : '.', currDSep == "." ? '.' : ',');

            if (ValidateAsInteger(textBoxAdd2Qnty.Text))
            {

                labelAdd2Qnty.ForeColor = System.Drawing.Color.Green;
                textBoxAdd2Qnty.Enabled = false;
                labelWater.Visible = true;
                labelWaterMU.Visible = true;
                textBoxWater.Visible = true;
                base.SelectNextControl(textBoxAdd2Qnty, true, true, true, true);
                label1.Text = "";
            }
            else
            {
                if (button3.Capture) Close();

                labelAdd2Qnty.ForeColor = System.Drawing.Color.Red;
                ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                // Stepping backward from the water box returns focus to this quantity box.
                base.SelectNextControl(textBoxWater, false, true, true, true);
                label1.Text = resMan.GetString("err_2", culture);
            }
        }

        /// <summary>
        /// Copies every control into the public fields, whether visible or not. A skipped additive
        /// therefore comes back with blank quantity, unit and description, but with its ID text as
        /// typed.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            _ADD1ID = textBoxAdd1ID.Text;  //ADD1ID
            _ADD1DSC = labelAdd1Dsc.Text;  //ADD1DSC
            _ADD1QNTY = textBoxAdd1Qnty.Text;  //ADD1QNTY
            _ADD1MU = labelAdd1MU.Text;  //ADD1MU
            _ADD2ID = textBoxAdd2ID.Text;  //ADD2ID
            _ADD2DSC = labelAdd2Dsc.Text;  //ADD2DSC
            _ADD2QNTY = textBoxAdd2Qnty.Text;  //ADD2QNTY
            _ADD2MU = labelAdd2MU.Text;  //ADD2MU
            _WATERQNTY = textBoxWater.Text;  //WATERQNTY
            _REMARK = comboBox1.Text;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Despite its name, this accepts any non-negative decimal in the current culture's format,
        /// not only whole numbers. "0" and "2,5" under a comma culture pass. Null, "", "abc" and
        /// "-1" fail, with the parse exception swallowed.
        /// </summary>
        private bool ValidateAsInteger(System.String theString)
        {
            bool IsValid = false;
            decimal decimalValue = new decimal(0);
            if (theString == null)
                IsValid = false;
            else
            {
                try
                {
                    decimalValue = Decimal.Parse(theString);
                    if (decimalValue < 0)
                        IsValid = false;
                    else
                        IsValid = true;
                }
                catch
                {
                    IsValid = false;
                }
            }
            return IsValid;
        }

        /// <summary>
        /// Enter on a text box or the remark list moves focus forward, which triggers that field's
        /// LostFocus validation. Enter on OK or Cancel acts as a click. Escape cancels from any
        /// control wired to this handler.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) //Enter
            {
                if (textBoxAdd1ID.Focused)
                {
                    base.SelectNextControl(textBoxAdd1ID, true, true, true, true);
                }
                else if (textBoxAdd1Qnty.Focused)
                {
                    base.SelectNextControl(textBoxAdd1Qnty, true, true, true, true);
                }
                else if (textBoxAdd2ID.Focused)
                {
                    base.SelectNextControl(textBoxAdd2ID, true, true, true, true);
                }
                else if (textBoxAdd2Qnty.Focused)
                {
                    base.SelectNextControl(textBoxAdd2Qnty, true, true, true, true);
                }
                else if (textBoxWater.Focused)
                {
                    base.SelectNextControl(textBoxWater, true, true, true, true);
                }
                else if (comboBox1.Focused)
                {
                    base.SelectNextControl(comboBox1, true, true, true, true);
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
            if (e.KeyCode == Keys.Escape) //Esc
            {
                button3_Click(button3, null);
            }
        }

        /// <summary>
        /// Selecting all text on focus makes the next keystroke replace the old value rather than
        /// append to it.
        /// </summary>
        private void textBoxAdd1ID_GotFocus(object sender, EventArgs e)
        {
            textBoxAdd1ID.SelectAll();
        }

        private void textBoxAdd1Qnty_GotFocus(object sender, EventArgs e)
        {
            textBoxAdd1Qnty.SelectAll();
        }

        private void textBoxAdd2ID_GotFocus(object sender, EventArgs e)
        {
            textBoxAdd2ID.SelectAll();
        }

        private void textBoxAdd2Qnty_GotFocus(object sender, EventArgs e)
        {
            textBoxAdd2Qnty.SelectAll();
        }

        private void textBoxWater_GotFocus(object sender, EventArgs e)
        {
            textBoxWater.SelectAll();
        }

        /// <summary>
        /// Finishes the type "5" sequence. Water may be left empty, otherwise it must be a
        /// non-negative decimal. Acceptance is the only step that enables OK and shows the remark
        /// list.
        /// </summary>
        private void textBoxWater_LostFocus(object sender, EventArgs e)
        {
            if (button3.Capture) Close();

            textBoxWater.Text = textBoxWater.Text.Replace(currDSep == "." ? ',' : '.', currDSep == "." ? '.' : ',');

            if (textBoxWater.Text == "" || ValidateAsInteger(textBoxWater.Text))
            {

                labelWater.ForeColor = System.Drawing.Color.Green;
                textBoxWater.Enabled = false;
                label1.Text = "";
                button2.Enabled = true;
                label25.Visible = true;
                comboBox1.Visible = true;

                base.SelectNextControl(textBoxWater, true, true, true, true);
            }
            else
            {
                if (button3.Capture) Close();

                labelWater.ForeColor = System.Drawing.Color.Red;
                ResourceManager resMan = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
                // The remark list is still hidden at this point, so stepping backward from OK
                // lands back on the water box.
                base.SelectNextControl(button2, false, true, true, true);
                label1.Text = resMan.GetString("err_2", culture);
            }
        }
    }
}
