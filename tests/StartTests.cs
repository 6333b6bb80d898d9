/*
 * Start-up tests that run the Main form or the program's entry point against a prepared data
 * folder. They check the files and default ini created on an empty folder, the login loop and the
 * user it stores, switching language, About, and that every menu button reaches its form.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

namespace PocketOil.Tests
{
	public class StartTests
	{
		static void RunProgram()
		{
			// The entry point returns only when the program ends, so the handlers queued with
			// OnNext must close it first.
			typeof(Main).Assembly.EntryPoint.Invoke(null, null);
		}

		static string[] Ini()
		{
			return File.ReadAllLines(Ui.PathOf("PocketOil.ini"), Encoding.Unicode);
		}

		[Fact]
		public void StartOnEmptyFolderCreatesTheFilesAndShowsTheMenu()
		{
			using (Main main = Ui.Start())
			{
				Assert.Equal("INVENTORY\tDSC\tMM\tMM_DSC\tMC\tLUBR_MC\tLUBR_TP\tLUBR_ID\tLUBR_DSC\tLUBR_MJ\tBARCODEMM\tWADFLAG\tQNTMM", Ui.Rows("DATA_in/machines_mm.txt")[0]);
				Assert.Equal(14, Directory.GetFiles(Ui.PathOf("DATA_in")).Length);
				Assert.Equal(6, Directory.GetFiles(Ui.PathOf("DATA_out")).Length);
				Assert.Equal(new[] { "language=en-US", "authorization=no", "lastloguserid=", "whidentification=3", "remarkwastemandatory=no" }, Ini());
				// PocketOil.syd holds one uppercase GUID, stored in UTF-16.
				Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}$", File.ReadAllText(Ui.PathOf("PocketOil.syd"), Encoding.Unicode));
				Assert.True(main.Visible && main.Enabled);
				Assert.Equal("Lubrication", Ui.Get<Button>(main, "button1").Text);
				Assert.Equal("Exit", Ui.Get<Button>(main, "button4").Text);
			}
		}

		static void Users()
		{
			// With authorization=yes, Main shows the login form first.
			Ui.Fresh("language=en-GB", "authorization=yes", "lastloguserid=jan", "whidentification=3", "remarkwastemandatory=no");
			Ui.Append("DATA_in/users.txt", "USERID|NAME|SURNAME|PASSWORD|AUTH", "jan|Jan|Novak|secret|1", "eva|Eva|Kral|pass|1");
		}

		[Fact]
		public void LoginRefusesAWrongPasswordAndAcceptsTheRightOne()
		{
			Users();
			string last = null, empty = null, error = null;
			bool stays = false;
			Ui.OnNext<Login>(login =>
			{
				last = Ui.Get<TextBox>(login, "textBox1").Text;
				Ui.Get<TextBox>(login, "textBox1").Text = "";
				Ui.Call(login, "button1_Click");
				empty = Ui.Get<Label>(login, "label1").Text;
				Ui.Get<TextBox>(login, "textBox1").Text = "eva";
				// User eva with jan's password must be refused.
				Ui.Get<TextBox>(login, "textBox2").Text = "secret";
				Ui.Call(login, "button1_Click");
				error = Ui.Get<Label>(login, "label1").Text;
				stays = login.Visible;
				Ui.Get<TextBox>(login, "textBox2").Text = "pass";
				Ui.Call(login, "button1_Click");
			});
			using (Main main = new Main())
			{
				Assert.Equal("jan", last);
				Assert.Equal("Nesprávný uživatel nebo heslo", empty);
				Assert.Equal(empty, error);
				Assert.True(stays);
				Assert.True(main.Visible);
				// A successful login rewrites the third ini line with the new user.
				Assert.Equal("lastloguserid=eva", Ini()[2]);
			}
		}

		[Fact]
		public void CancelledLoginEndsTheProgram()
		{
			Users();
			Ui.OnNext<Login>(login => Ui.Call(login, "button2_Click"));
			RunProgram();
			// A cancelled login leaves the stored user unchanged.
			Assert.Equal("lastloguserid=jan", Ini()[2]);
		}

		[Fact]
		public void LanguageAboutAndExit()
		{
			Ui.Fresh();
			bool about = false;
			string language = null, label = null, english = null;
			Ui.OnNext<Main>(main =>
			{
				Ui.Call(main, "menuItem2_Click");
				language = Ini()[0];
				label = Ui.Get<Button>(main, "button3").Text;
				Ui.Call(main, "menuItem4_Click");
				english = Ui.Get<Button>(main, "button3").Text;
				Ui.OnNext<About_app>(f => { about = f.Visible; Ui.Call(f, "button1_Click"); });
				Ui.Call(main, "menuItem6_Click");
				Ui.Call(main, "button4_Click");
			});
			RunProgram();
			// menuItem2 stores en-IE and relabels the buttons at once; menuItem4 brings the
			// English labels back.
			Assert.Equal("language=en-IE", language);
			Assert.Equal("Sklad", label);
			Assert.Equal("Warehouse", english);
			Assert.True(about);
		}

		static void Explore(Form menu, List<Form> open, List<string> opened)
		{
			open.Add(menu);
			// Buttons are ordered top to bottom. The last one is treated as the return button and
			// clicked only after all the others.
			Button[] buttons = menu.Controls.OfType<Button>().OrderBy(b => b.Top).ToArray();
			foreach (Button button in buttons.Take(buttons.Length - 1))
			{
				// The predicate skips forms already open, so the handler catches only the form
				// this click opens. Submenus are explored recursively, and other forms are closed
				// at once.
				Ui.OnNext(f => !open.Contains(f), f =>
				{
					opened.Add(f.GetType().Name);
					if (f.Name.EndsWith("_menu"))
						Explore(f, open, opened);
					else
						f.Close();
				});
				button.PerformClick();
			}
			buttons.Last().PerformClick();
		}

		[Fact]
		public void EveryMenuButtonOpensItsForm()
		{
			List<string> opened = new List<string>();
			using (Main main = Ui.Start())
			{
				foreach (string button in new[] { "button1", "button2", "button3", "button5" })
				{
					Ui.OnNext(f => f != main, f => { opened.Add(f.GetType().Name); Explore(f, new List<Form> { main }, opened); });
					Ui.Get<Button>(main, button).PerformClick();
				}
			}
			// Depth-first order: each menu, followed by the forms of its buttons from top to
			// bottom.
			Assert.Equal(new[] { "Lbplans_rows_menu", "Lbplans_rows_edit", "Lbplans_rows_dataview", "Labtests_menu", "Labtests_edit",
				"Labtests_dataview", "Warehouse_menu", "Receipts_dataview", "Issues_menu", "Issues_edit", "Issues_dataview",
				"Inventory_edit", "Wastes_menu", "Wastes_edit", "Wastes_dataview" }, opened);
		}
	}
}
