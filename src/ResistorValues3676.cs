/*
 * Holds the upper and lower feedback resistor of each of the four bucks and four LDOs, a second
 * "trnc" set beside them, and five output multipliers. LoadDefaultResistorValues fills both sets
 * with built-in values. StoreCurrentResistorValues and LoadStoredResistorValues copy all 32
 * resistor fields to and from a D36761.OBDEREN36761PersistentData object, field by field under the
 * same names. The multipliers are only declared here, and none of the three methods reads or
 * writes them.
 */
using System.Windows.Forms;

namespace TellaLix.DemoBoards.DC1976AB
{
	/// <summary>
	/// External feedback resistor values of the DC1976A outputs, in kOhm, and the output voltage
	/// multipliers that the main form works out from them.
	/// </summary>
	public class ResistorValues3676 : Form
	{
		/// <summary>
		/// One upper and one lower value per buck output, in the kOhm unit of the class summary.
		/// </summary>
		public float RupB1, RloB1, RupB2, RloB2, RupB3, RloB3, RupB4, RloB4;
		public float RupLDO1, RloLDO1, RupLDO2, RloLDO2, RupLDO3, RloLDO3, RupLDO4, RloLDO4;
		/// <summary>
		/// A second copy of every resistor. Only the defaults set it equal to the first set; after
		/// that it is saved and loaded on its own.
		/// </summary>
		public float RupB1trnc, RloB1trnc, RupB2trnc, RloB2trnc, RupB3trnc, RloB3trnc, RupB4trnc, RloB4trnc;
		public float RupLDO1trnc, RloLDO1trnc, RupLDO2trnc, RloLDO2trnc, RupLDO3trnc, RloLDO3trnc, RupLDO4trnc, RloLDO4trnc;
		/// <summary>
		/// These are not part of the defaults or the stored data, so they keep whatever value was
		/// last assigned to them.
		/// </summary>
		public float Vout2Mult, Vout3Mult, Vout4Mult, Vout5Mult, Vout6Mult;

		/// <summary>
		/// Every upper value is 1000, so only the lower ones change the ratio; for example, Buck2
		/// gives 1000/800 = 1.25.
		/// </summary>
		public void LoadDefaultResistorValues()
		{
			RupB1 = 1000;
			RloB1 = 1000;
			RupB2 = 1000;
			RloB2 = 800;
			RupB3 = 1000;
			RloB3 = 500;
			RupB4 = 1000;
			RloB4 = 400;
			RupLDO1 = 1000;
			RloLDO1 = 300;
			RupLDO2 = 1000;
			RloLDO2 = 600;
			RupLDO3 = 1000;
			RloLDO3 = 1000;
			RupLDO4 = 1000;
			RloLDO4 = 1000;
			// The trnc set starts as an exact copy, so both sets agree until something changes one
			// of them.
			RupB1trnc = RupB1;
			RloB1trnc = RloB1;
			RupB2trnc = RupB2;
			RloB2trnc = RloB2;
			RupB3trnc = RupB3;
			RloB3trnc = RloB3;
			RupB4trnc = RupB4;
			RloB4trnc = RloB4;
			RupLDO1trnc = RupLDO1;
			RloLDO1trnc = RloLDO1;
			RupLDO2trnc = RupLDO2;
			RloLDO2trnc = RloLDO2;
			RupLDO3trnc = RupLDO3;
			RloLDO3trnc = RloLDO3;
			RupLDO4trnc = RupLDO4;
			RloLDO4trnc = RloLDO4;
		}

		/// <summary>
		/// Writes into the caller's object and saves nothing by itself; when the object is
		/// persisted is up to the caller.
		/// </summary>
		public void StoreCurrentResistorValues(D36761.OBDEREN36761PersistentData data)
		{
			data.RupB1 = RupB1;
			data.RloB1 = RloB1;
			data.RupB2 = RupB2;
			data.RloB2 = RloB2;
			data.RupB3 = RupB3;
			data.RloB3 = RloB3;
			data.RupB4 = RupB4;
			data.RloB4 = RloB4;
			data.RupLDO1 = RupLDO1;
			data.RloLDO1 = RloLDO1;
			data.RupLDO2 = RupLDO2;
			data.RloLDO2 = RloLDO2;
			data.RupLDO3 = RupLDO3;
			data.RloLDO3 = RloLDO3;
			data.RupLDO4 = RupLDO4;
			data.RloLDO4 = RloLDO4;
			data.RupB1trnc = RupB1trnc;
			data.RloB1trnc = RloB1trnc;
			data.RupB2trnc = RupB2trnc;
			data.RloB2trnc = RloB2trnc;
			data.RupB3trnc = RupB3trnc;
			data.RloB3trnc = RloB3trnc;
			data.RupB4trnc = RupB4trnc;
			data.RloB4trnc = RloB4trnc;
			data.RupLDO1trnc = RupLDO1trnc;
			data.RloLDO1trnc = RloLDO1trnc;
			data.RupLDO2trnc = RupLDO2trnc;
			data.RloLDO2trnc = RloLDO2trnc;
			data.RupLDO3trnc = RupLDO3trnc;
			data.RloLDO3trnc = RloLDO3trnc;
			data.RupLDO4trnc = RupLDO4trnc;
			data.RloLDO4trnc = RloLDO4trnc;
		}

		/// <summary>
		/// Mirror of StoreCurrentResistorValues. A field added to one must be added to the other,
		/// or it will not survive a save and load.
		/// </summary>
		public void LoadStoredResistorValues(D36761.OBDEREN36761PersistentData data)
		{
			RupB1 = data.RupB1;
			RloB1 = data.RloB1;
			RupB2 = data.RupB2;
			RloB2 = data.RloB2;
			RupB3 = data.RupB3;
			RloB3 = data.RloB3;
			RupB4 = data.RupB4;
			RloB4 = data.RloB4;
			RupLDO1 = data.RupLDO1;
			RloLDO1 = data.RloLDO1;
			RupLDO2 = data.RupLDO2;
			RloLDO2 = data.RloLDO2;
			RupLDO3 = data.RupLDO3;
			RloLDO3 = data.RloLDO3;
			RupLDO4 = data.RupLDO4;
			RloLDO4 = data.RloLDO4;
			RupB1trnc = data.RupB1trnc;
			RloB1trnc = data.RloB1trnc;
			RupB2trnc = data.RupB2trnc;
			RloB2trnc = data.RloB2trnc;
			RupB3trnc = data.RupB3trnc;
			RloB3trnc = data.RloB3trnc;
			RupB4trnc = data.RupB4trnc;
			RloB4trnc = data.RloB4trnc;
			RupLDO1trnc = data.RupLDO1trnc;
			RloLDO1trnc = data.RloLDO1trnc;
			RupLDO2trnc = data.RupLDO2trnc;
			RloLDO2trnc = data.RloLDO2trnc;
			RupLDO3trnc = data.RupLDO3trnc;
			RloLDO3trnc = data.RloLDO3trnc;
			RupLDO4trnc = data.RupLDO4trnc;
			RloLDO4trnc = data.RloLDO4trnc;
		}
	}
}
