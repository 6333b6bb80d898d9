/*
 * Lubrication menu. Choose index 0 opens the entry form for the logged-in user, and any other
 * index opens the lubrication grid. Each form is modal and is disposed afterwards.
 */
namespace OIL_PPC
{
	public class Lbplans_rows_menu : Buttons_menu
	{
		private string LogUserID;

		public Lbplans_rows_menu(string CultureID, string userid)
			: base(CultureID, "mazcin", "zad_udajov", "prez_udajov", "navrat")
		{
			LogUserID = userid;
		}

		protected override void Choose(int index)
		{
			if (index == 0)
			{
				Lbplans_rows_edit datarecord = new Lbplans_rows_edit(CultureIDD, LogUserID);
				datarecord.ShowDialog();
				datarecord.Dispose();
			}
			else
			{
				Lbplans_rows_dataview datarecord2 = new Lbplans_rows_dataview(CultureIDD);
				datarecord2.ShowDialog();
				datarecord2.Dispose();
			}
		}
	}
}
