/*
 * Runs the main D36761 form on a single-threaded apartment message loop.
 */
using System;
using System.Windows.Forms;

namespace TellaLix.DemoBoards.DC1976AB
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.Run(new D36761());
		}
	}
}
