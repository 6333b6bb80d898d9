/*
 * Main form of the handheld application. It shows a splash screen and makes sure each of twenty
 * data files exists under the application folder. It then loads or creates the settings file,
 * writes the device identifier to a side file and, when authorization is on, requires a login
 * before the form is enabled. The settings live in fields, are rewritten in full by SaveConfig
 * whenever the language or logged user changes, and are passed to each modal sub-form opened by a
 * button or the Enter key. A nested helper turns a delimited Unicode text file with a header row
 * into a DataSet table.
 */
namespace OIL_PPC
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Text;
	using System.Windows.Forms;
	using System.IO;
	using System.Threading;
	using System.Drawing.Imaging;
	using System.Resources;
	using System.Globalization;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	public class Main : System.Windows.Forms.Form
	{
		/// <summary>
		/// Culture name used for resource lookups and persisted as the "language" setting;
		/// overwritten from the settings file when one exists.
		/// </summary>
		string CultureID = "en-US";
		/// <summary>
		/// Passed unchanged to the warehouse sub-form; the value from the settings file replaces
		/// this default.
		/// </summary>
		string WhIdentification = "3";
		/// <summary>
		/// User id of the current session, set only after a successful login; SaveConfig stores it
		/// as "lastloguserid", so saving before a login writes an empty value.
		/// </summary>
		string LogUserId = "";
		/// <summary>
		/// Last user read from the settings file, used only to prefill the login dialog.
		/// </summary>
		string LastLogUserId = "";

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.Button button5;

		/// <summary>
		/// Shown first in the constructor and closed once startup work is done.
		/// </summary>
		private SplashScreen m_Splash;

		private CultureInfo culture;
		/// <summary>
		/// Directory of the running assembly; every data and settings path is built under it.
		/// </summary>
		private string AppFolder;
		/// <summary>
		/// When true, the constructor shows the login dialog and closes the form unless it returns
		/// OK.
		/// </summary>
		private bool Authorization;
		/// <summary>
		/// Read from the settings file and handed to the waste sub-form.
		/// </summary>
		private bool RemarkWasteMandatory;
		private static int FILE_DEVICE_HAL = 0x00000101;
		private static int FILE_ANY_ACCESS = 0;
		private static int METHOD_BUFFERED = 0;
		/// <summary>
		/// Control code built by shifting the device type, access, function and method fields into
		/// one integer, as Windows CE I/O control codes are laid out.
		/// </summary>
		private static int IOCTL_HAL_GET_DEVICEID
			= (FILE_DEVICE_HAL << 16) | (FILE_ANY_ACCESS << 14) | (21 << 2) | METHOD_BUFFERED;
		/// <summary>
		/// Platform call into the Windows CE core library; GetDeviceID passes the output buffer and
		/// reads back how many bytes were filled.
		/// </summary>
		[DllImport("coredll.dll")]
		private static extern bool KernelIoControl(
			int IoControlCode,
			IntPtr InputBuffer,
			int InputBufferSize,
			byte[] OutputBuffer,
			int OutputBufferSize,
			ref int BytesReturned);
		/// <summary>
		/// pathL is the key=value settings file, pathL2 receives the device identifier, and path1
		/// to path20 are the data files under DATA_in and DATA_out.
		/// </summary>
		private string pathL;
		private string pathL2;
		private string path1;
		private string path2;
		private string path3;
		private string path4;
		private string path5;
		private string path6;
		private string path7;
		private string path8;
		private string path9;
		private string path10;
		private string path11;
		private string path12;
		private string path13;
		private string path14;
		private string path15;
		private string path16;
		private string path17;
		private string path18;
		private string path19;
		private string path20;
		/// <summary>
		/// Each FileInfo pairs with the path of the same number; only its Exists flag is read,
		/// once, during construction.
		/// </summary>
		private FileInfo fi1;
		private FileInfo fi2;
		private FileInfo fi3;
		private FileInfo fi4;
		private FileInfo fi5;
		private FileInfo fi6;
		private FileInfo fi7;
		private FileInfo fi8;
		private FileInfo fi9;
		private FileInfo fi10;
		private FileInfo fi11;
		private FileInfo fi12;
		private FileInfo fi13;
		private FileInfo fi14;
		private FileInfo fi15;
		private FileInfo fi16;
		private FileInfo fi17;
		private FileInfo fi18;
		private FileInfo fi19;
		private FileInfo fi20;
		public class TextToDataSet
		{
			/// <summary>
			/// Builds one table named TableName from a Unicode text file whose first line holds
			/// column names. Each character of delimiter acts as a separator. Column names lose
			/// '#', '\'' and '&amp;' and are made unique by suffixes, and every later non-empty
			/// line becomes a row. The file must have a header line, because ReadLine returns null
			/// on an empty file.
			/// </summary>
			public static DataSet Convert(string File, string TableName, string delimiter)
			{
				DataSet ds = new DataSet();
				// The true flag lets a byte order mark in the file override the Unicode default.
				StreamReader sr = new System.IO.StreamReader(File, System.Text.Encoding.Unicode, true);
				string[] headers = sr.ReadLine().Split(delimiter.ToCharArray());
				ds.Tables.Add(TableName);
				foreach (string header in headers)
				{
					bool colAdded = false;

					string header_Tmp = "";

					// Suffix counter for this header only; it restarts at 0 for each header.
					int x = 0; //a column number to append if same header name comes in twice.

					while (!colAdded)
					{
						// The characters are stripped after the suffix is added, so "A#" following
						// "A" cleans to "A", collides, and becomes "A_1"; three headers "A" give
						// A, A_1, A_2.
						string newHeader = header + header_Tmp;
						newHeader = newHeader.Replace("#", "");
						newHeader = newHeader.Replace("'", "");
						newHeader = newHeader.Replace("&", "");
						if (!ds.Tables[TableName].Columns.Contains(newHeader))
						{
                            ds.Tables[TableName].Columns.Add(newHeader);

							colAdded = true;
						}
						else
						{
							x++;
							header_Tmp = "_" + x.ToString();
						}
					}
				}

				string[] strArray;
				string strAll = sr.ReadToEnd();
				sr.Close();
				// Splits on each of '\r' and '\n' separately, and RemoveEmptyEntries drops the
				// empty piece between them and any blank line, so CRLF and LF files both work and
				// no field may contain a line break.
				string[] strTmp = strAll.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				foreach (string strTmpRow in strTmp)
				{
					strArray = strTmpRow.Split(delimiter.ToCharArray());
					// Values fill columns in order; a row with fewer fields leaves the rest unset,
					// while one with more fields than columns makes DataRowCollection.Add throw.
					ds.Tables[TableName].Rows.Add(strArray);
				}
				return ds;
			}
		}

		/// <summary>
		/// Disposes the designer container, if one was created, before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menu and five stacked buttons, each 48 pixels below the last, and routes each
		/// button's KeyDown to OnKeyDownHandler. The captions set here are replaced by
		/// adjustCulture once the culture is known.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.button1 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem6);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.MenuItems.Add(this.menuItem7);
			this.menuItem1.Text = "Jazyk";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "SK";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "CZ";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "EN";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "HU";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "RO";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "O aplikácii";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.button1.Location = new System.Drawing.Point(10, 32);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(220, 40);
			this.button1.TabIndex = 0;
			this.button1.Text = "Mazanie";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button3
			// 
			this.button3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.button3.Location = new System.Drawing.Point(10, 128);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(220, 40);
			this.button3.TabIndex = 2;
			this.button3.Text = "Sklad";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			this.button3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button2
			// 
			this.button2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.button2.Location = new System.Drawing.Point(10, 80);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(220, 40);
			this.button2.TabIndex = 1;
			this.button2.Text = "Laboratórne testy";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			this.button2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button4
			// 
			this.button4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.button4.Location = new System.Drawing.Point(10, 224);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(220, 40);
			this.button4.TabIndex = 4;
			this.button4.Text = "Koniec";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			this.button4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// button5
			// 
			this.button5.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.button5.Location = new System.Drawing.Point(10, 176);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(220, 40);
			this.button5.TabIndex = 3;
			this.button5.Text = "Odpady";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			this.button5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownHandler);
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button1);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Main";
			this.Text = "Elretix PocketOil";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Startup sequence. The order matters: controls must exist before adjustCulture sets their
		/// captions, and the data files and settings must be ready before any sub-form can open.
		/// </summary>
		public Main()
		{
			m_Splash = new SplashScreen();

			m_Splash.Owner = this;

			m_Splash.Show();

			// Lets the splash screen paint before the long synchronous startup work blocks the
			// message loop.
			Application.DoEvents();

			// Keeps the form from taking input until startup and the optional login finish.
			Enabled = false;

			InitializeComponent();

			AppFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); 
			pathL = AppFolder + @"/PocketOil.ini";
			pathL2 = AppFolder + @"/PocketOil.syd";
			path1 = AppFolder + @"/DATA_out/lubrication.txt";
			path2 = AppFolder + @"/DATA_out/inventory.txt";
			path3 = AppFolder + @"/DATA_in/machines_mm.txt";
			path4 = AppFolder + @"/DATA_in/warehouse.txt";
			path5 = AppFolder + @"/DATA_in/additives.txt";
			path6 = AppFolder + @"/DATA_in/users.txt";
			path7 = AppFolder + @"/DATA_out/receipt.txt";
			path8 = AppFolder + @"/DATA_out/issue.txt";
			path9 = AppFolder + @"/DATA_in/machines.txt";
			path10 = AppFolder + @"/DATA_in/departments.txt";
			path11 = AppFolder + @"/DATA_out/waste.txt";
			path12 = AppFolder + @"/DATA_out/labtest.txt";
			path13 = AppFolder + @"/DATA_in/rectypes.txt";
			path14 = AppFolder + @"/DATA_in/oils.txt";
			path15 = AppFolder + @"/DATA_in/greases.txt";
			path16 = AppFolder + @"/DATA_in/filters.txt";
			path17 = AppFolder + @"/DATA_in/cutoils.txt";
			path18 = AppFolder + @"/DATA_in/emulsions.txt";
			path19 = AppFolder + @"/DATA_in/washmedia.txt";
			path20 = AppFolder + @"/DATA_in/remarks.txt";

			fi1 = new FileInfo(path1);
			fi2 = new FileInfo(path2);
			fi3 = new FileInfo(path3);
			fi4 = new FileInfo(path4);
			fi5 = new FileInfo(path5);
			fi6 = new FileInfo(path6);
			fi7 = new FileInfo(path7);
			fi8 = new FileInfo(path8);
			fi9 = new FileInfo(path9);
			fi10 = new FileInfo(path10);
			fi11 = new FileInfo(path11);
			fi12 = new FileInfo(path12);
			fi13 = new FileInfo(path13);
			fi14 = new FileInfo(path14);
			fi15 = new FileInfo(path15);
			fi16 = new FileInfo(path16);
			fi17 = new FileInfo(path17);
			fi18 = new FileInfo(path18);
			fi19 = new FileInfo(path19);
			fi20 = new FileInfo(path20);
			// Missing output files are created empty, so later appends find a file to open.
			if (!(fi1.Exists))
			{
				FileStream fstream1 = new FileStream(path1, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi2.Exists))
			{
				FileStream fstream1 = new FileStream(path2, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi3.Exists))
			{
				FileStream fstream1 = new FileStream(path3, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				// Missing input files get a Unicode, tab-separated header row, the shape
				// TextToDataSet expects, so readers see an empty table rather than a missing file.
				StreamWriter writer = new StreamWriter(path3, true, System.Text.Encoding.Unicode);
				writer.Write("INVENTORY" + "\t" +
					"DSC" + "\t" +
					"MM" + "\t" + 
					"MM_DSC" + "\t" +
					"MC" + "\t" +
					"LUBR_MC" + "\t" +
					"LUBR_TP" + "\t" +
					"LUBR_ID" + "\t" +
					"LUBR_DSC" + "\t" +
					"LUBR_MJ" + "\t" +
                    "BARCODEMM" + "\t" +
                    "WADFLAG" + "\t" +
                    "QNTMM" +
                    "\r\n");
				writer.Close();
			}
			if (!(fi4.Exists))
			{
				FileStream fstream1 = new FileStream(path4, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path4, true, System.Text.Encoding.Unicode);
				writer.Write("LUBR_TP" + "\t" +
					"LUBR_ID" + "\t" +
					"LUBR_DSC" + "\t" + 
					"EAN" + "\t" +
					"ITEM" + "\t" +
					"MJ" + 
					"\r\n");
				writer.Close();
			}
			if (!(fi5.Exists))
			{
				FileStream fstream1 = new FileStream(path5, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path5, true, System.Text.Encoding.Unicode);
				writer.Write("ADDITID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" +
					"\r\n");
				writer.Close();
			}
			if (!(fi6.Exists))
			{
				FileStream fstream1 = new FileStream(path6, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path6, true, System.Text.Encoding.Unicode);
				writer.Write("USERID" + "\t" +
					"NAME" + "\t" +
					"SURNAME" + "\t" +
					"PASSWORD" + "\t" + 
					"AUTH" +
					"\r\n");
				writer.Close();
			}
			if (!(fi7.Exists))
			{
				FileStream fstream1 = new FileStream(path7, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi8.Exists))
			{
				FileStream fstream1 = new FileStream(path8, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi9.Exists))
			{
				FileStream fstream1 = new FileStream(path9, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path9, true, System.Text.Encoding.Unicode);
				writer.Write("INVENTORY" + "\t" +
					"DSC" + "\t" +
					"DEPARTMENT" + "\t" +
					"LINE" + "\t" +
					"BARCODE" +
					"\r\n");
				writer.Close();
			}
			if (!(fi10.Exists))
			{
				FileStream fstream1 = new FileStream(path10, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path10, true, System.Text.Encoding.Unicode);
				writer.Write("ID" + "\t" +
					"DSC" +
					"\r\n");
				writer.Close();
			}
			if (!(fi11.Exists))
			{
				FileStream fstream1 = new FileStream(path11, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi12.Exists))
			{
				FileStream fstream1 = new FileStream(path12, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
			}
			if (!(fi13.Exists))
			{
				FileStream fstream1 = new FileStream(path13, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path13, true, System.Text.Encoding.Unicode);
				writer.Write("RECTYPEID" + "\t" +
					"RECTYPEDSC" +
					"\r\n");
				writer.Close();
			}
			if (!(fi14.Exists))
			{
				FileStream fstream1 = new FileStream(path14, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path14, true, System.Text.Encoding.Unicode);
				writer.Write("OILID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" +
					"\r\n");
				writer.Close();
			}
			if (!(fi15.Exists))
			{
				FileStream fstream1 = new FileStream(path15, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path15, true, System.Text.Encoding.Unicode);
				writer.Write("GREASEID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" +
					"\r\n");
				writer.Close();
			}
			if (!(fi16.Exists))
			{
				FileStream fstream1 = new FileStream(path16, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path16, true, System.Text.Encoding.Unicode);
				writer.Write("FILTERID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" +
					"\r\n");
				writer.Close();
			}
			if (!(fi17.Exists))
			{
				FileStream fstream1 = new FileStream(path17, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path17, true, System.Text.Encoding.Unicode);
				writer.Write("CUTOILID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" +
					"\r\n");
				writer.Close();
			}
			if (!(fi18.Exists))
			{
				FileStream fstream1 = new FileStream(path18, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path18, true, System.Text.Encoding.Unicode);
				writer.Write("EMULID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" + "\t" +
					"PHMIN" + "\t" +
					"CONDMAX" + "\t" +
					"COEFREFR" + "\t" +
					"COEFTITR" +
					"\r\n");
				writer.Close();
			}
			if (!(fi19.Exists))
			{
				FileStream fstream1 = new FileStream(path19, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path19, true, System.Text.Encoding.Unicode);
				writer.Write("WASHID" + "\t" +
					"DSC" + "\t" +
					"SHORTDSC" + "\t" + 
					"COMPANY" + "\t" +
					"MJ" + "\t" +
					"PHMIN" + "\t" + 
					"CONDMAX" + "\t" +
					"COEFREFR" + "\t" +
					"COEFTITR" +
					"\r\n");
				writer.Close();
			}
			if (!(fi20.Exists))
			{
				FileStream fstream1 = new FileStream(path20, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fstream1);
				bw.Flush();
				bw.Close();
				fstream1.Close();
				StreamWriter writer = new StreamWriter(path20, true, System.Text.Encoding.Unicode);
				writer.Write("RMRKID" + "\t" +
					"DSC" + "\t" +
					"LUB" + "\t" + 
					"LAB" + "\t" +
					"WAS" +
					"\r\n");
				writer.Close();
			}
			// Reads exactly five lines, as SaveConfig writes them. Each line is split at '=' into
			// a key and the text up to any second '='. Unknown keys are ignored, but a file with
			// fewer than five lines makes ReadLine return null and Split fail.
			FileInfo fInfo = new FileInfo(pathL);
			if (fInfo.Exists)
			{
				TextReader readerL = new StreamReader(pathL, System.Text.Encoding.Unicode, true);
				// Slot 0 of LineIN stays unused, so the loop makes k - 1 = 5 reads; a new setting
				// needs k raised along with a new line in SaveConfig.
				int k = 6;
				string[] LineIN = new string[k];
				for (int i = 1; i < k; i++)
				{
					LineIN[i] = readerL.ReadLine();
					string[] words = LineIN[i].Split('=');
					switch (words[0])
					{
						case "language":
							CultureID = words[1];
							break;
						case "authorization":
							Authorization = (words[1] == "yes");
							break;
						case "lastloguserid":
							LastLogUserId = words[1];
							break;
						case "whidentification":
							WhIdentification = words[1];
							break;
						case "remarkwastemandatory":
							RemarkWasteMandatory = (words[1] == "yes");
							break;
					}
				}
				readerL.Close();
				culture = CultureInfo.CreateSpecificCulture(CultureID);
				adjustCulture();
			}
			else
			{
				// With no settings file, defaults are applied and written at once, so the next
				// start takes the reading branch.
				culture = CultureInfo.CreateSpecificCulture("en-US");
				adjustCulture();
				SaveConfig(pathL, "en-US", Authorization, LogUserId, WhIdentification, RemarkWasteMandatory);
			}

			FileInfo fInfo2 = new FileInfo(pathL2);

			if (fInfo2.Exists)
			{
				File.Delete(pathL2);
			}

			// The device identifier is rewritten on every start; if the control call fails, the
			// file holds an empty string.
			StreamWriter writer2 = new StreamWriter(pathL2, false, System.Text.Encoding.Unicode);
			writer2.Write(GetDeviceID().ToString());
			writer2.Close();

			// Keeps the splash visible for at least one more second before it closes.
			Thread.Sleep(1000);
			m_Splash.Close();

			bool rq = true;

			if (Authorization)
			{
				bool LoginOk = false;
				// The login dialog is prefilled with the last user; only an OK result stores the
				// new user id and persists it as the last user.
				Login Logon = new Login(CultureID, LastLogUserId);
				try
				{
					Logon.ShowDialog();

					if (Logon.DialogResult == DialogResult.OK)
					{
						LogUserId = Logon.UserId;
						SaveConfig(pathL, CultureID, Authorization, LogUserId, WhIdentification, RemarkWasteMandatory);
						LoginOk = true;
					}
				}
				finally
				{
					Logon.Dispose();
				}
				// Without a successful login, rq stays false so the form is never enabled or
				// shown.
				if (!LoginOk)
				{
					rq = false;
					this.Close();
				}
			}
			if (rq)
			{
				Enabled = true;
				Visible = true;
			}
		}

		/// <summary>
		/// Each language item passes one fixed culture name to changeCulture, which updates the
		/// captions and saves it.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			changeCulture("en-IE");
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			changeCulture("en-GB");
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			changeCulture("en-US");
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			changeCulture("en-CA");
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			changeCulture("en-AU");
		}

		/// <summary>
		/// Loads the captions of the menu and buttons from the embedded "OIL_PPC.OIL" resources for
		/// the current culture field. It must run after InitializeComponent, because it writes to
		/// the controls.
		/// </summary>
		private void adjustCulture()
		{
			ResourceManager r = new System.Resources.ResourceManager("OIL_PPC.OIL", Assembly.GetExecutingAssembly());
			menuItem1.Text = r.GetString("jazyk", culture);
			menuItem6.Text = r.GetString("o_aplikacii", culture);
			button1.Text = r.GetString("mazcin", culture);
			button2.Text = r.GetString("labtests", culture);
			button3.Text = r.GetString("sklad", culture);
			button4.Text = r.GetString("koniec", culture);
			button5.Text = r.GetString("odpady", culture);
		}

		/// <summary>
		/// The culture field changes before adjustCulture, while CultureID and the file change only
		/// after it succeeds. If the resource lookup throws, the captions may be partly updated and
		/// the saved language stays as before. Exceptions, including an unknown culture name, are
		/// swallowed.
		/// </summary>
		private void changeCulture(string newCulture)
		{
			try
			{
				culture = CultureInfo.CreateSpecificCulture(newCulture);
				adjustCulture();

				CultureID = newCulture;
				SaveConfig(pathL, CultureID, Authorization, LogUserId, WhIdentification, RemarkWasteMandatory);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Rewrites the whole settings file in the fixed key order the constructor reads back.
		/// Booleans are stored as "yes" or "no", matching the equality tests used when loading.
		/// </summary>
		static private void SaveConfig(string pathToIni, string CultureID, bool Authorization, string LogUserID, string WhId, bool RmrkWasteMand)
		{
			FileInfo fInfo = new FileInfo(pathToIni);
			if (fInfo.Exists)
			{
				fInfo.Delete();
			}
			StreamWriter writerL = new StreamWriter(pathToIni, false, System.Text.Encoding.Unicode);
			writerL.WriteLine("language=" + CultureID);
			writerL.WriteLine("authorization=" + (Authorization ? "yes" : "no"));
			writerL.WriteLine("lastloguserid=" + LogUserID);
			writerL.WriteLine("whidentification=" + WhId);
			writerL.WriteLine("remarkwastemandatory=" + (RmrkWasteMand ? "yes" : "no"));
			writerL.Close();
		}

		/// <summary>
		/// Each button opens its sub-form modally and disposes it after it closes; the sub-form
		/// gets the culture plus the user id, warehouse id or waste flag it needs.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
            Lbplans_rows_menu newFrm7 = new Lbplans_rows_menu(CultureID, LogUserId);
			newFrm7.ShowDialog();	
			newFrm7.Dispose();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Labtests_menu newFrm9 = new Labtests_menu(CultureID, LogUserId);
			newFrm9.ShowDialog();	
			newFrm9.Dispose();
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
            Warehouse_menu newFrm11 = new Warehouse_menu(CultureID, WhIdentification);
			newFrm11.ShowDialog();	
			newFrm11.Dispose();
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			Wastes_menu newFrm14 = new Wastes_menu(CultureID, LogUserId, RemarkWasteMandatory);
			newFrm14.ShowDialog();	
			newFrm14.Dispose();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			About_app newFrm15 = new About_app(CultureID);
			newFrm15.ShowDialog();	
			newFrm15.Dispose();
		}
		/// <summary>
		/// Enter on a focused button repeats that button's click action, so any change to a click
		/// handler has to be made here too. Other keys and Enter with no button focused do nothing.
		/// </summary>
		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (button1.Focused)
				{
                    Lbplans_rows_menu newFrm7 = new Lbplans_rows_menu(CultureID, LogUserId);
					newFrm7.ShowDialog();
					newFrm7.Dispose();
				}
				else if (button2.Focused)
				{
					Labtests_menu newFrm9 = new Labtests_menu(CultureID, LogUserId);
					newFrm9.ShowDialog();
					newFrm9.Dispose();
				}
				else if (button3.Focused)
				{
					Warehouse_menu newFrm11 = new Warehouse_menu(CultureID, WhIdentification);
					newFrm11.ShowDialog();
					newFrm11.Dispose();
				}
				else if (button4.Focused)
				{
					this.Close();
				}
				else if (button5.Focused)
				{
					Wastes_menu newFrm14 = new Wastes_menu(CultureID, LogUserId, RemarkWasteMandatory);
					newFrm14.ShowDialog();
					newFrm14.Dispose();
				}
			}
		}
		/// <summary>
		/// Asks the HAL for the device identifier through KernelIoControl and returns "" if the
		/// call fails. Offsets and sizes read from the start of the 256-byte buffer locate the
		/// preset and host parts, read in the machine's byte order.
		/// </summary>
		private static string GetDeviceID()
		{
			byte[] outbuf = new byte[256];
			int outsize = outbuf.Length;
			int retsize = 0;

			bool bRetVal =
				KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, outbuf, outsize, ref retsize);

			if (bRetVal == false)
				return "";

			int nPresetIDOffset = BitConverter.ToInt32(outbuf, 4);
			int nHostIDOffset = BitConverter.ToInt32(outbuf, 12);
			int nHostIDSize = BitConverter.ToInt32(outbuf, 16);

			StringBuilder sb = new StringBuilder();
			// Formats the preset part as 8-4-4-4 hex digits and ends with a dash; X4 on an Int16
			// prints its two bytes, so -2 shows as FFFE rather than a longer value.
			sb.Append(String.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
				BitConverter.ToInt32(outbuf, nPresetIDOffset),
				BitConverter.ToInt16(outbuf, nPresetIDOffset + 4),
				BitConverter.ToInt16(outbuf, nPresetIDOffset + 6),
				BitConverter.ToInt16(outbuf, nPresetIDOffset + 8)));

			// Appends each host byte as two uppercase hex digits, so bytes 0x0A and 0xFF add
			// "0AFF".
			for (int i = nHostIDOffset; i < nHostIDOffset + nHostIDSize; i++)
				sb.Append(String.Format("{0:X2}", outbuf[i]));

			return (sb.ToString());
		}
	}
}
