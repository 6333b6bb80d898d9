/*
 * Tests the waste screens. The first test starts Main with ini settings that make the remark
 * mandatory, then records a grease and a filter through the menu. The menu and the edit form open
 * modally, so their actions are nested OnNext registrations, each armed before the click that
 * opens its form. Values are captured inside and asserted afterwards, because a failed assert
 * inside a tick is only logged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

namespace PocketOil.Tests
{
	public class WasteTests
	{
		[Fact]
		public void RecordsAGreaseAndAFilterAndRefusesAMissingMandatoryRemark()
		{
			Main main = Ui.Start("language=en-US", "authorization=no", "lastloguserid=", "whidentification=3", "remarkwastemandatory=yes");
			Ui.Append("DATA_in/greases.txt", "GR2|Grease EP2|EP2|Shell|kg");
			Ui.Append("DATA_in/filters.txt", "F10|Oil filter 10|OF10|Bosch|pcs");
			Ui.Append("DATA_in/departments.txt", "D1|Maintenance", "D2|Paint shop");
			Ui.Append("DATA_in/remarks.txt", "R2|Leak|1|0|1", "R3|Spent|0|0|1", "R4|Lab|0|1|0");
			string notFound = null, noRemark = null;
			int rowsWithoutRemark = -1;
			Ui.OnNext<Wastes_menu>(menu =>
			{
				Ui.OnNext<Wastes_edit>(edit =>
				{
					// Kind index 1 is the grease list, so the filter code is not found. The rows
					// written show the kinds as "2" and "3".
					Ui.Get<ComboBox>(edit, "comboBox1").SelectedIndex = 1;
					Ui.Type(edit, "textBox1", "F10");
					notFound = Ui.Get<Label>(edit, "label1").Text;
					Ui.Type(edit, "textBox1", "GR2");
					Ui.Type(edit, "textBox2", "3");
					Ui.Get<ComboBox>(edit, "comboBox2").SelectedIndex = 0;
					// Saving without a remark shows "Choose a remark" and writes no row.
					Ui.Call(edit, "button1_Click");
					noRemark = Ui.Get<Label>(edit, "label1").Text;
					rowsWithoutRemark = Ui.Rows("DATA_out/waste.txt").Length;
					Ui.Get<ComboBox>(edit, "comboBox3").SelectedIndex = 1;
					Ui.Call(edit, "button1_Click");

					Ui.Get<ComboBox>(edit, "comboBox1").SelectedIndex = 2;
					Ui.Type(edit, "textBox1", "F10");
					Ui.Type(edit, "textBox2", "2");
					Ui.Get<ComboBox>(edit, "comboBox2").SelectedIndex = 1;
					Ui.Get<ComboBox>(edit, "comboBox3").SelectedIndex = 0;
					Ui.Call(edit, "button1_Click");
					edit.Close();
				});
				// PerformClick blocks until the edit form closes, and then the menu is closed.
				Ui.Get<Button[]>(menu, "buttons")[0].PerformClick();
				menu.Close();
			});
			Ui.Call(main, "button5_Click");
			main.Dispose();

			Assert.Equal("Not found", notFound);
			Assert.Equal("Choose a remark", noRemark);
			Assert.Equal(0, rowsWithoutRemark);
			string[] rows = Ui.Rows("DATA_out/waste.txt");
			Assert.Equal(2, rows.Length);
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Ui.Fields(rows[0])[0]);
			// The remark is stored as its text, after an empty field that follows the department.
			Assert.Equal("2|GR2|Grease EP2|kg|3|D1||Spent", string.Join("|", Ui.Fields(rows[0]).Skip(2)));
			Assert.Equal("3|F10|Oil filter 10|pcs|2|D2||Leak", string.Join("|", Ui.Fields(rows[1]).Skip(2)));
		}

		[Fact]
		public void DataviewListsAndDeletesTheSelectedRow()
		{
			Ui.Start().Dispose();
			// Builds three rows, and row i has quantity i.
			string[] rows = Enumerable.Range(1, 3).Select(i => "2026-12-0" + i + "\t10:00\t2\tGR2\tGrease EP2\tkg\t" + i + "\tD1\tjan\tSpent").ToArray();
			Ui.Append("DATA_out/waste.txt", rows);
			using (Wastes_dataview view = new Wastes_dataview("en-US"))
			{
				view.Show();
				Assert.Equal(3, Ui.Get<System.Data.DataTable>(view, "dt").Rows.Count);
				// Selecting the third row and confirming removes only that row.
				Ui.Get<DataGrid>(view, "dataGrid1").CurrentRowIndex = 2;
				Ui.Answer(DialogResult.Yes);
				Ui.Call(view, "button1_Click");
			}
			Assert.Equal(new[] { rows[0], rows[1] }, Ui.Rows("DATA_out/waste.txt"));
		}
	}
}
