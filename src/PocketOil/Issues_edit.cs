/*
 * Reuses the Inventory_edit form for issue records by pointing its output path and file info at
 * issue.txt in the same folder and relabelling the heading.
 */
using System.IO;
using System.Globalization;
using System.Resources;

namespace OIL_PPC
{
	public class Issues_edit : Inventory_edit
	{
		public Issues_edit(string CultureID, string whid) : base(CultureID, whid)
		{
			path = Path.GetDirectoryName(path) + "/issue.txt";
			fi1 = new FileInfo(path);
			ResourceManager rm = new ResourceManager("OIL_PPC.OIL", typeof(Main).Assembly);
			label5.Text = rm.GetString("vydajky", CultureInfo.CreateSpecificCulture(CultureID));
		}
	}
}
