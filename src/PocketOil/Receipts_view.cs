/*
 * Defines a receipts view that passes eleven fixed column names and eleven matching string values
 * to its base view.
 */
namespace OIL_PPC
{
	public class Receipts_view : Lbplans_rows_view
	{
		private static string[] Columns = {"DATE", "TIME", "LUBR_TP", "LUBR_ID", "LUBR_DSC", "EAN", "ITEM", "MJ", "QTT",
			"RECTYPEID", "RECTYPEDSC"};

		/// <summary>
		/// Values pair with Columns by position: p0 goes with DATE and p10 with RECTYPEDSC.
		/// </summary>
		public Receipts_view(string CultureID, string whid, string p0, string p1, string p2, string p3, string p4,
			string p5, string p6, string p7, string p8, string p9, string p10)
			: base(CultureID, Columns, new string[] {p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10})
		{
		}
	}
}
