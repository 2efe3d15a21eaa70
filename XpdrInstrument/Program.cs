/*
 * Starts the Windows Forms app and runs an InstrumentPanel window until it closes.
 */
using System;
using System.Windows.Forms;

internal static class Program
{
	[STAThread]
	private static void Main()
	{
		Application.EnableVisualStyles();
		// Must run before any window is created, so it precedes Application.Run.
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new InstrumentPanel());
	}
}
