/*
 * Lab-test grid over DATA_out/labtest.txt with nineteen columns. It shows the base form's hidden
 * Show button, and ShowRow opens a dialog with the current row's four additive fields.
 */
using System.Data;

namespace OIL_PPC
{
	public class Labtests_dataview : Rows_dataview
	{
		public Labtests_dataview(string CultureID)
			: base(CultureID, "labtest.txt", "pr_ud_labtestov", new string[] {"DATE", "TIME", "INVENTORY", "DSC", "MM",
				"MM_DSC", "LUBR_TP", "LUBR_ID", "LUBR_DSC", "REFR", "CONC", "PH", "COND", "ADDITID", "ADDITDSC",
				"ADDITQNTY", "ADDITMU", "USERID", "REMARK"})
		{
			button3.Visible = true;
		}

		protected override void ShowRow(DataRow row)
		{
			Labtests_view_info_additive frmT = new Labtests_view_info_additive(CultureIDD, row["ADDITID"].ToString(),
				row["ADDITDSC"].ToString(), row["ADDITQNTY"].ToString(), row["ADDITMU"].ToString());
			frmT.ShowDialog();
			frmT.Dispose();
		}
	}
}
