/*
 * Warehouse menu whose forms all receive the warehouse identification. Index 0 opens receipts, 1
 * opens the issues submenu, and any other index opens the inventory form; each is modal and
 * disposed afterwards.
 */
namespace OIL_PPC
{
	public class Warehouse_menu : Buttons_menu
	{
		private string WhIdentification;

		public Warehouse_menu(string CultureID, string whid)
			: base(CultureID, "sklad", "prijmy", "vydajky", "inventura", "navrat")
		{
			WhIdentification = whid;
		}

		protected override void Choose(int index)
		{
			if (index == 0)
			{
				Receipts_dataview datarecord = new Receipts_dataview(CultureIDD, WhIdentification);
				datarecord.ShowDialog();
				datarecord.Dispose();
			}
			else if (index == 1)
			{
				Issues_menu datarecord2 = new Issues_menu(CultureIDD, WhIdentification);
				datarecord2.ShowDialog();
				datarecord2.Dispose();
			}
			else
			{
				Inventory_edit datarecord3 = new Inventory_edit(CultureIDD, WhIdentification);
				datarecord3.ShowDialog();
				datarecord3.Dispose();
			}
		}
	}
}
