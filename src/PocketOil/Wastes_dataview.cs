/*
 * A rows data view over waste.txt with the ten columns Wastes_edit writes per line.
 */
namespace OIL_PPC
{
	public class Wastes_dataview : Rows_dataview
	{
		public Wastes_dataview(string CultureID)
			: base(CultureID, "waste.txt", "pr_ud_odpadov", new string[] {"DATE", "TIME", "LUBR_TP", "LUBR_ID",
				"LUBR_DSC", "MJ", "QTT", "DEPARTMENT", "USERID", "REMARK"})
		{
		}
	}
}
