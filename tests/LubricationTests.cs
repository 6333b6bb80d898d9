/*
 * Tests the lubrication entry form, its additives dialog and the lubrication grid, each starting
 * from fixture files. The entry test saves one oil point and one emulsion point, checks the
 * refusals and the cancelled-dialog path, then compares the fields of both written lines. The last
 * test puts three grid subclasses through the same case: a header click, then deleting the last
 * line.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OIL_PPC;
using Xunit;

namespace PocketOil.Tests
{
	public class LubricationTests
	{
		static void Data()
		{
			Ui.Start().Dispose();
			Ui.Append("DATA_in/machines_mm.txt", "M1|Press 1|MM1|Gearbox|MC1|LMC1|1|OIL46|Oil HLP 46|L|P100|0|2.5",
				"M2|Lathe 2|MM2|Coolant|MC2|LMC2|5|EM1|Emulsion X|L|P200|0|10");
			Ui.Append("DATA_in/additives.txt", "A1|Biocide|BIO|Chem|L", "A2|Antifoam|AF|Chem|kg");
			Ui.Append("DATA_in/remarks.txt", "R1|Leak found|1|0|1", "R2|Lab only|0|1|0");
		}

		[Fact]
		public void RecordsAnOilAndAnEmulsionPointAndRefusesAnUnknownCode()
		{
			Data();
			string[] remarks = null;
			using (Lbplans_rows_edit edit = new Lbplans_rows_edit("en-US", "jan"))
			{
				Ui.Type(edit, "textBox1", "P999");
				Assert.Equal("Not found", Ui.Get<Label>(edit, "label1").Text);
				// With no point loaded, OK writes nothing.
				Ui.Call(edit, "button1_Click");

				Ui.Type(edit, "textBox1", "P100");
				// The proposed quantity is the last field of the machine row, QNTMM.
				Assert.Equal("2.5", Ui.Get<TextBox>(edit, "textBox2").Text);
				// Typed with a comma; the written line must hold 3.5.
				Ui.Type(edit, "textBox2", "3,5");
				Ui.OnNext<Lbplans_rows_edit_additives>(d =>
				{
					ComboBox remark = Ui.Get<ComboBox>(d, "comboBox1");
					remarks = remark.Items.Cast<string>().ToArray();
					remark.SelectedIndex = 0;
					// button2 accepts the additives dialog and button3 cancels it.
					Ui.Call(d, "button2_Click");
				});
				Ui.Call(edit, "button1_Click");

				Ui.Type(edit, "textBox1", "P200");
				Ui.Type(edit, "textBox2", "-1");
				Assert.Equal("Bad quantity", Ui.Get<Label>(edit, "label1").Text);
				Ui.Type(edit, "textBox2", "12");
				// The cancelled dialog writes nothing but leaves P200 loaded, so the next OK
				// reopens the dialog for the same point.
				Ui.OnNext<Lbplans_rows_edit_additives>(d => Ui.Call(d, "button3_Click"));
				Ui.Call(edit, "button1_Click");
				Ui.OnNext<Lbplans_rows_edit_additives>(d =>
				{
					Ui.Type(d, "textBoxAdd1ID", "A1");
					Ui.Type(d, "textBoxAdd1Qnty", "0.5");
					Ui.Type(d, "textBoxAdd2ID", "A2");
					Ui.Type(d, "textBoxAdd2Qnty", "1");
					Ui.Type(d, "textBoxWater", "20");
					Ui.Call(d, "button2_Click");
				});
				Ui.Call(edit, "button1_Click");
				// After a save, Clear has unlocked the code box.
				Assert.True(Ui.Get<TextBox>(edit, "textBox1").Enabled);
			}

			Assert.Equal(new[] { "Leak found" }, remarks);
			string[] rows = Ui.Rows("DATA_out/lubrication.txt");
			Assert.Equal(2, rows.Length);
			string[] oil = Ui.Fields(rows[0]);
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), oil[0]);
			// Fields 1 to 21 are nine machine fields, barcode, quantity, unit and nine empty
			// additive fields. Field 22, the time of day, is not compared.
			Assert.Equal("M1|Press 1|MM1|Gearbox|MC1|LMC1|1|OIL46|Oil HLP 46|P100|3.5|L|||||||||", string.Join("|", oil, 1, 21));
			Assert.Equal(new[] { "jan", "Leak found" }, oil.Skip(23));
			string[] emulsion = Ui.Fields(rows[1]);
			Assert.Equal("M2|Lathe 2|MM2|Coolant|MC2|LMC2|5|EM1|Emulsion X|P200|12|L|A1|Biocide|0.5|L|A2|Antifoam|1|kg|20", string.Join("|", emulsion, 1, 21));
			Assert.Equal(new[] { "jan", "" }, emulsion.Skip(23));
		}

		[Fact]
		public void AdditivesOfAnEditedRowKeepItsRemarkAndDropAClearedAdditive()
		{
			Data();
			Lbplans_rows_edit_additives d = new Lbplans_rows_edit_additives("en-US", "A1", "Biocide", "0.5", "L", "A2", "Antifoam", "1", "kg", "20", "5", "Leak found");
			Ui.Type(d, "textBoxAdd1ID", "");
			Ui.Type(d, "textBoxAdd2ID", "");
			Ui.Call(d, "button2_Click");
			// Clearing an additive code empties its description, quantity and unit, while the
			// water and remark passed in are kept.
			Assert.Equal(new[] { "", "", "", "", "", "", "", "", "20", "Leak found" }, new[] { d._ADD1ID, d._ADD1DSC, d._ADD1QNTY, d._ADD1MU,
				d._ADD2ID, d._ADD2DSC, d._ADD2QNTY, d._ADD2MU, d._WATERQNTY, d._REMARK });
		}

		[Fact]
		public void DataviewShowsAndDeletesTheSelectedRow()
		{
			Data();
			string[] rows = Enumerable.Range(1, 3).Select(i => string.Join("\t", Enumerable.Range(0, 25).Select(c => "r" + i + "c" + c))).ToArray();
			Ui.Append("DATA_out/lubrication.txt", rows);
			string[] shown = null;
			using (Lbplans_rows_dataview view = new Lbplans_rows_dataview("en-US"))
			{
				view.Show();
				// Three rows, because the empty line after the final CRLF is dropped.
				Assert.Equal(3, Ui.Get<DataTableCollection>(view, "dt")[0].Rows.Count);
				Ui.Get<DataGrid>(view, "dataGrid1").CurrentRowIndex = 1;
				Ui.OnNext<Lbplans_rows_view>(f =>
				{
					shown = Ui.Get<Panel>(f, "panel1").Controls.OfType<TextBox>().Select(t => t.Text).ToArray();
					Ui.Call(f, "button1_Click");
				});
				Ui.Call(view, "button3_Click");
				Ui.Answer(DialogResult.Yes);
				Ui.Call(view, "button1_Click");
			}
			// The view dialog's text boxes show all 25 fields of the selected row, in file order.
			Assert.Equal(rows[1].Split('\t'), shown);
			Assert.Equal(new[] { rows[0], rows[2] }, Ui.Rows("DATA_out/lubrication.txt"));
		}

		[Fact]
		public void EveryGridDeletesTheRowTheUserSelectedAfterAHeaderClickOnTheLastLine()
		{
			Ui.Fresh();
			foreach (Tuple<string, int, Func<Form>> grid in new[] {
				Tuple.Create("lubrication", 25, (Func<Form>)(() => new Lbplans_rows_dataview("en-US"))),
				Tuple.Create("receipt", 11, (Func<Form>)(() => new Receipts_dataview("en-US", "3"))),
				Tuple.Create("labtest", 19, (Func<Form>)(() => new Labtests_dataview("en-US"))) })
			{
				string file = "DATA_out/" + grid.Item1 + ".txt";
				// The rows are written in the order 3, 1, 2, so a sorted grid would put a
				// different line at each position. The column counts match each grid's column
				// list.
				string[] rows = new[] { 3, 1, 2 }.Select(i => string.Join("\t", Enumerable.Range(0, grid.Item2).Select(c => "r" + i + "c" + c))).ToArray();
				Ui.Append(file, rows);
				object selected;
				using (Form view = grid.Item3())
				{
					view.Show();
					DataGrid dataGrid = Ui.Get<DataGrid>(view, "dataGrid1");
					// The y coordinate is the first one where HitTest reports the column header.
					// OnMouseDown and OnMouseUp are protected, so reflection is used to click
					// there.
					MouseEventArgs header = new MouseEventArgs(MouseButtons.Left, 1, 10, Enumerable.Range(0, 60).First(y => dataGrid.HitTest(10, y).Type == DataGrid.HitTestType.ColumnHeader), 0);
					typeof(DataGrid).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dataGrid, new object[] { header });
					typeof(DataGrid).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dataGrid, new object[] { header });
					dataGrid.CurrentRowIndex = 3;
					selected = dataGrid[dataGrid.CurrentRowIndex, 0];
					Ui.Answer(DialogResult.Yes);
					Ui.Call(view, "button1_Click");
				}
				// The grid's current row must be the last line, r2c0, and exactly that line must
				// be deleted.
				Assert.Equal("r2c0", selected);
				Assert.Equal(rows.Take(2), Ui.Rows(file));
			}
		}
	}
}
