/*
 * Builds a window of sixteen drop-down lists, one row per output in the order Buck1 to Buck4, LDO2
 * to LDO4 and PWRON. Each row has a delay list in the first column and a start-input list in the
 * second. The constructor creates every box through AddComboBox and keeps each one in an internal
 * field, so code in the same assembly can read or set its choice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TellaLix.DemoBoards.DC1976AB
{
	/// <summary>
	/// Power-up sequencing: for each output, the delay and the input that starts it.
	/// </summary>
	public class Sequencing3676 : Form
	{
		/// <summary>
		/// Every row shares these lists; indexes 0 to 3 are delays in 100 ms steps.
		/// </summary>
		private static readonly string[] Delays = { "0 ms", "100 ms", "200 ms", "300 ms" };
		private static readonly string[] Inputs = { "Buck1", "Buck2", "Buck3", "Buck4", "LDO2", "LDO3", "LDO4", "PWRON" };

		internal ComboBox B1DelayComboBox, B2DelayComboBox, B3DelayComboBox, B4DelayComboBox;
		internal ComboBox LDO2DelayComboBox, LDO3DelayComboBox, LDO4DelayComboBox, PWRONDelayComboBox;
		internal ComboBox B1InputComboBox, B2InputComboBox, B3InputComboBox, B4InputComboBox;
		internal ComboBox LDO2InputComboBox, LDO3InputComboBox, LDO4InputComboBox, PWRONInputComboBox;

		public Sequencing3676()
		{
			Text = "Sequencing";
			B1DelayComboBox = AddComboBox(0, 0, Delays);
			B1InputComboBox = AddComboBox(0, 1, Inputs);
			B2DelayComboBox = AddComboBox(1, 0, Delays);
			B2InputComboBox = AddComboBox(1, 1, Inputs);
			B3DelayComboBox = AddComboBox(2, 0, Delays);
			B3InputComboBox = AddComboBox(2, 1, Inputs);
			B4DelayComboBox = AddComboBox(3, 0, Delays);
			B4InputComboBox = AddComboBox(3, 1, Inputs);
			LDO2DelayComboBox = AddComboBox(4, 0, Delays);
			LDO2InputComboBox = AddComboBox(4, 1, Inputs);
			LDO3DelayComboBox = AddComboBox(5, 0, Delays);
			LDO3InputComboBox = AddComboBox(5, 1, Inputs);
			LDO4DelayComboBox = AddComboBox(6, 0, Delays);
			LDO4InputComboBox = AddComboBox(6, 1, Inputs);
			PWRONDelayComboBox = AddComboBox(7, 0, Delays);
			PWRONInputComboBox = AddComboBox(7, 1, Inputs);
		}

		/// <summary>
		/// Places the box on a grid: row 3, column 1 lands at (140, 100). DropDownList allows only
		/// the listed items, and no item is preselected, so SelectedIndex starts at -1.
		/// </summary>
		private ComboBox AddComboBox(int row, int column, string[] items)
		{
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Location = new Point(10 + column * 130, 10 + row * 30);
			comboBox.Items.AddRange(items);
			Controls.Add(comboBox);
			return comboBox;
		}
	}
}
