/*
 * Waste menu. Index 0 opens the entry form with the user and the flag that makes a remark
 * mandatory, and any other index opens the waste grid. Each form is modal and disposed afterwards.
 */
namespace OIL_PPC
{
	public class Wastes_menu : Buttons_menu
	{
		private string LogUserID;
		private bool RemarkMandatory;

		public Wastes_menu(string CultureID, string userid, bool remarkMandatory)
			: base(CultureID, "odpady", "zad_udajov", "prez_udajov", "navrat")
		{
			LogUserID = userid;
			RemarkMandatory = remarkMandatory;
		}

		protected override void Choose(int index)
		{
			if (index == 0)
			{
				Wastes_edit datarecord = new Wastes_edit(CultureIDD, LogUserID, RemarkMandatory);
				datarecord.ShowDialog();
				datarecord.Dispose();
			}
			else
			{
				Wastes_dataview datarecord2 = new Wastes_dataview(CultureIDD);
				datarecord2.ShowDialog();
				datarecord2.Dispose();
			}
		}
	}
}
