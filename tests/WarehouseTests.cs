/*
 * Tests the inventory, issue and receipt screens. Each test seeds warehouse.txt, builds the forms
 * directly with a culture and a lookup mode, and drives them through Ui. It then reads the files
 * in DATA_out back and compares them after skipping the first two fields, the date and the time.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

namespace PocketOil.Tests
{
	public class WarehouseTests
	{
		static void Data()
		{
			// Start resets the folders and builds Main once, and that instance is disposed at
			// once. Each warehouse row has six columns.
			Ui.Start().Dispose();
			Ui.Append("DATA_in/warehouse.txt", "1|OIL46|Oil HLP 46|8580001|IT-1|L", "2|GR2|Grease EP2|8580002|IT-2|kg");
		}

		/// <summary>
		/// Returns the text of label1, where an empty result means the row was saved. When the code
		/// lookup leaves button1 disabled, the quantity is never typed.
		/// </summary>
		static string Count(Inventory_edit edit, string code, string quantity)
		{
			Ui.Type(edit, "textBox1", code);
			if (!Ui.Get<Button>(edit, "button1").Enabled)
				return Ui.Get<Label>(edit, "label1").Text;
			Ui.Type(edit, "textBox2", quantity);
			string error = Ui.Get<Label>(edit, "label1").Text;
			if (error == "")
				Ui.Call(edit, "button1_Click");
			return error;
		}

		[Fact]
		public void InventoryFindsItemsByEanItemOrEither()
		{
			Data();
			// Mode "1" finds items only by EAN, so the item code "IT-1" is not found.
			using (Inventory_edit byEan = new Inventory_edit("en-US", "1"))
			{
				Assert.Equal("EAN code", Ui.Get<Label>(byEan, "label3").Text);
				Assert.Equal("Not found", Count(byEan, "IT-1", "1"));
				Assert.Equal("", Count(byEan, "8580001", "5"));
			}
			// Mode "2" finds items only by item code.
			using (Inventory_edit byItem = new Inventory_edit("en-US", "2"))
			{
				Assert.Equal("Not found", Count(byItem, "8580002", "1"));
				Assert.Equal("", Count(byItem, "IT-2", "2,5"));
			}
			// Mode "3" accepts either kind of code.
			using (Inventory_edit either = new Inventory_edit("en-US", "3"))
			{
				Assert.Equal("Bad quantity", Count(either, "IT-1", "x"));
				// A click after a bad quantity must not write a row, and the count of three rows
				// checked below depends on this.
				Ui.Call(either, "button1_Click");
				Assert.Equal("", Count(either, "8580002", "7"));
			}
			// The warehouse file must still hold its two rows after the counting.
			Assert.Equal(2, Main.TextToDataSet.Convert(Ui.PathOf("DATA_in/warehouse.txt"), "warehouse", "\t").Tables[0].Rows.Count);
			Ui.Append("DATA_in/warehouse.txt");
			string[] rows = Ui.Rows("DATA_out/inventory.txt");
			Assert.Equal(3, rows.Length);
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Ui.Fields(rows[0])[0]);
			Assert.Equal("1|OIL46|Oil HLP 46|8580001|IT-1|L|5", string.Join("|", Ui.Fields(rows[0]).Skip(2)));
			// The quantity typed as "2,5" is stored as "2.5".
			Assert.Equal("2|GR2|Grease EP2|8580002|IT-2|kg|2.5", string.Join("|", Ui.Fields(rows[1]).Skip(2)));
			Assert.Equal("2|GR2|Grease EP2|8580002|IT-2|kg|7", string.Join("|", Ui.Fields(rows[2]).Skip(2)));
		}

		[Fact]
		public void IssuesAreRecordedListedAndDeleted()
		{
			Data();
			using (Issues_edit edit = new Issues_edit("en-US", "3"))
			{
				Assert.Equal("Issues", Ui.Get<Label>(edit, "label5").Text);
				Count(edit, "IT-1", "4");
				Count(edit, "8580002", "1");
			}
			// Issues go to issue.txt only, and inventory.txt stays empty.
			Assert.Equal("", System.IO.File.ReadAllText(Ui.PathOf("DATA_out/inventory.txt")));
			string[] rows = Ui.Rows("DATA_out/issue.txt");
			Assert.Equal("1|OIL46|Oil HLP 46|8580001|IT-1|L|4", string.Join("|", Ui.Fields(rows[0]).Skip(2)));
			using (Issues_dataview view = new Issues_dataview("en-US", "3"))
			{
				view.Show();
				Assert.Equal(2, Ui.Get<DataTable>(view, "dt").Rows.Count);
				// The Yes answer is armed before the delete click, which blocks on the
				// confirmation box. With the current row left at the top, the first issue is
				// removed.
				Ui.Answer(DialogResult.Yes);
				Ui.Call(view, "button1_Click");
			}
			Assert.Equal(new[] { rows[1] }, Ui.Rows("DATA_out/issue.txt"));
		}

		[Fact]
		public void ReceiptsAreListedShownAndDeleted()
		{
			Data();
			// These receipt rows are written straight into the output file, with eleven
			// tab-separated columns each.
			string[] rows = { "2026-12-01\t08:00:00\t1\tOIL46\tOil HLP 46\t8580001\tIT-1\tL\t20\tR1\tPurchase",
				"2026-12-02\t09:00:00\t2\tGR2\tGrease EP2\t8580002\tIT-2\tkg\t5\tR2\tReturn" };
			Ui.Append("DATA_out/receipt.txt", rows);
			string[] shown = null;
			using (Receipts_dataview view = new Receipts_dataview("en-US", "3"))
			{
				view.Show();
				Ui.Get<DataGrid>(view, "dataGrid1").CurrentRowIndex = 1;
				// Captures the text boxes in panel1 of the detail form that button3_Click opens
				// for the selected row, then closes that form.
				Ui.OnNext<Receipts_view>(f =>
				{
					shown = Ui.Get<Panel>(f, "panel1").Controls.OfType<TextBox>().Select(t => t.Text).ToArray();
					f.Close();
				});
				Ui.Call(view, "button3_Click");
				// Answering No leaves the file unchanged, and the assertion after the click checks
				// this.
				Ui.Answer(DialogResult.No);
				Ui.Call(view, "button1_Click");
				Assert.Equal(rows, Ui.Rows("DATA_out/receipt.txt"));
				// Answering Yes deletes the selected second row and keeps the first.
				Ui.Answer(DialogResult.Yes);
				Ui.Call(view, "button1_Click");
			}
			Assert.Equal(rows[1].Split('\t'), shown);
			Assert.Equal(new[] { rows[0] }, Ui.Rows("DATA_out/receipt.txt"));
		}
	}
}
