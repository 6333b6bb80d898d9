/*
 * Passes issue.txt and a caption key to Rows_dataview, then reads the resulting path as one
 * tab-separated table.
 */
using System.Data;

namespace OIL_PPC
{
	public class Issues_dataview : Rows_dataview
	{
		public Issues_dataview(string CultureID, string whid)
			: base(CultureID, "issue.txt", "pr_ud_vydaja", null)
		{
		}

		protected override DataSet Read()
		{
			return TextToDataSet1.Convert(path, "MyNewTable", "\t");
		}
	}
}
