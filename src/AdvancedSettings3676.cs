using System.Windows.Forms;

namespace TellaLix.DemoBoards.DC1976AB
{
	/// <summary>
	/// Advanced settings window; the main form only closes it on exit.
	/// </summary>
	public class AdvancedSettings3676 : Form
	{
	}
}
