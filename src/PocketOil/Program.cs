/*
 * Runs Main as the application's form unless it already disposed itself.
 */
using System;
using System.Windows.Forms;
namespace OIL_PPC
{
	internal static class Program
	{
		[MTAThread]
		private static void Main()
		{
			Main main = new Main();
			if (!main.IsDisposed)
				Application.Run(main);
		}
	}
}
