/*
 * Tests the lab-test entry form and grid against fixture files written into a fresh data folder.
 * The entry test checks which points are accepted, the derived and coloured values, and the two
 * lines written to DATA_out/labtest.txt. The grid test checks the additive dialog and deletion by
 * position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

namespace PocketOil.Tests
{
	public class LabtestTests
	{
		static void Data()
		{
			Ui.Start().Dispose();
			Ui.Append("DATA_in/machines_mm.txt", "M1|Press 1|MM1|Gearbox|MC1|LMC1|1|OIL46|Oil HLP 46|L|P100|0|2.5",
				"M2|Lathe 2|MM2|Coolant|MC2|LMC2|5|EM1|Emulsion X|L|P200|0|10", "M3|Washer 3|MM3|Tank|MC3|LMC3|6|WM1|Wash Y|L|P300|0|50");
			Ui.Append("DATA_in/emulsions.txt", "EM1|Emulsion X|EMX|Chem|L|8.5|3000|1.2|1");
			Ui.Append("DATA_in/washmedia.txt", "WM1|Wash Y|WY|Chem|L|9|2000|0.5|1");
			Ui.Append("DATA_in/additives.txt", "A1|Biocide|BIO|Chem|L");
			Ui.Append("DATA_in/remarks.txt", "R1|Too dirty|0|1|0", "R2|Leak|1|0|1");
		}

		[Fact]
		public void RecordsEmulsionAndWashMediumTestsAndRefusesOthers()
		{
			Data();
			using (Labtests_edit edit = new Labtests_edit("en-US", "jan"))
			{
				Label error = Ui.Get<Label>(edit, "label1");
				Ui.Type(edit, "textBox1", "P100");
				// P100 exists with LUBR_TP 1 but is refused; only the type 5 and type 6 points
				// below are accepted.
				Assert.Equal("Not found", error.Text);

				Ui.Type(edit, "textBox1", "P200");
				Ui.Type(edit, "textBox2", "5,5");
				// The expected values equal the typed value times a value in the medium's fixture
				// row: 5.5 × 1.2 = 6.60 here, and 4 × 0.5 = 2.0 for P300.
				Assert.Equal("Concentration: 6.60", Ui.Get<Label>(edit, "labelCONC").Text);
				Ui.Type(edit, "textBox3", "8");
				Assert.Equal(Color.Red, Ui.Get<Label>(edit, "labelPH").ForeColor);
				Ui.Type(edit, "textBox4", "abc");
				Assert.Equal("Bad quantity", error.Text);
				Ui.Call(edit, "button1_Click");
				// While the quantity is bad, OK writes nothing.
				Assert.Empty(Ui.Rows("DATA_out/labtest.txt"));
				Ui.Type(edit, "textBox4", "2500");
				Assert.Equal(Color.Green, Ui.Get<Label>(edit, "labelCOND").ForeColor);
				Ui.Type(edit, "textBox5", "A1");
				Ui.Type(edit, "textBox6", "0.2");
				ComboBox remark = Ui.Get<ComboBox>(edit, "comboBox1");
				// Only "Too dirty" is offered here, while the lubrication tests see only the other
				// remark.
				Assert.Equal(new[] { "Too dirty" }, remark.Items.Cast<string>());
				remark.SelectedIndex = 0;
				Ui.Call(edit, "button1_Click");

				Ui.Type(edit, "textBox1", "P300");
				Ui.Type(edit, "textBox2", "4");
				Ui.Type(edit, "textBox3", "9.5");
				Ui.Type(edit, "textBox4", "2500");
				// The same 2500 that showed green for the emulsion is red for the wash medium, so
				// the colour depends on the chosen medium.
				Assert.Equal(Color.Red, Ui.Get<Label>(edit, "labelCOND").ForeColor);
				Ui.Call(edit, "button1_Click");
			}
			string[] rows = Ui.Rows("DATA_out/labtest.txt");
			Assert.Equal(2, rows.Length);
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Ui.Fields(rows[0])[0]);
			// Skip(2) drops the date and time. The wash row leaves the additive and remark fields
			// empty.
			Assert.Equal("M2|Lathe 2|MM2|Coolant|5|EM1|Emulsion X|5.5|6.60|8|2500|A1|Biocide|0.2|L|jan|Too dirty", string.Join("|", Ui.Fields(rows[0]).Skip(2)));
			Assert.Equal("M3|Washer 3|MM3|Tank|6|WM1|Wash Y|4|2.0|9.5|2500|||||jan|", string.Join("|", Ui.Fields(rows[1]).Skip(2)));
		}

		[Fact]
		public void DataviewShowsTheAdditiveAndDeletesTheSelectedRow()
		{
			Data();
			string[] rows = Enumerable.Range(1, 3).Select(i => "2026-12-0" + i + "\t10:00\tM2\tLathe 2\tMM2\tCoolant\t5\tEM1\tEmulsion X\t5\t6\t8.7\t2500\tA" + i + "\tAdditive " + i + "\t0." + i + "\tL\tjan\t").ToArray();
			Ui.Append("DATA_out/labtest.txt", rows);
			string[] shown = null;
			using (Labtests_dataview view = new Labtests_dataview("en-US"))
			{
				view.Show();
				// Row 1 holds additive A2, which the dialog must show.
				Ui.Get<DataGrid>(view, "dataGrid1").CurrentRowIndex = 1;
				Ui.OnNext<Labtests_view_info_additive>(f =>
				{
					shown = new[] { "textBoxAdd1ID", "labelAdd1Dsc", "textBoxAdd1Qnty", "labelAdd1MU" }.Select(c => Ui.Get<Control>(f, c).Text).ToArray();
					Ui.Call(f, "button3_Click");
				});
				Ui.Call(view, "button3_Click");
				Ui.Answer(DialogResult.Yes);
				Ui.Call(view, "button1_Click");
			}
			Assert.Equal(new[] { "A2", "Additive 2", "0.2", "L" }, shown);
			Assert.Equal(new[] { rows[0], rows[2] }, Ui.Rows("DATA_out/labtest.txt"));
		}
	}
}
