using System;
using System.Windows.Forms;
namespace OIL_PPC
{
	internal static class Program
	{
		[MTAThread]
		private static void Main()
		{
			Application.Run(new Main());
		}
	}
}
