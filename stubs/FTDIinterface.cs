// Stand-in for the DC590 USB serial controller, its FTDI USB driver and the DC1976A demo board, so
// that the program runs with no hardware. It does the controller's work on a board held in memory:
// the OBDEREN3676-1 chip on the main I2C bus at 0x3D and the board's I/O expander on the auxiliary
// I2C bus at 0x60. The board is static, so every FTDIinterface talks to the same board.
using System;
using System.Globalization;

namespace TellaLix.DemoBoards.DC1976AB
{
	public class FTDIinterface
	{
		private const int ChipAddress = 0x3D;
		private const int ExpanderAddress = 0x60;

		private static readonly byte[] chipRegisters = new byte[32];
		private static int chipPointer;
		private static readonly byte[] expanderPorts = { 0xFF, 0xFF };

		public string strReadBuffer = "";

		private string pendingAnswer = "";
		private char mode = 'S'; // I main I2C bus, X auxiliary I2C bus, S SPI
		private bool linduino;
		private bool addressNext;
		private int device = -1; // address of the device in this transfer, -1 for none
		private bool pointerSet;
		private int expanderPort;

		public string FTDIopenbyname(string name)
		{
			if (name != "USB SERIAL CONTROLLER")
			{
				return "Open failed";
			}
			linduino = Environment.GetEnvironmentVariable("DC590_LINDUINO") == "1";
			mode = 'S';
			pendingAnswer = "";
			return "Opened";
		}

		public void FTDIsend(string command)
		{
			for (int i = 0; i < command.Length; i++)
			{
				switch (command[i])
				{
					case 'M':
						if (i + 1 < command.Length)
						{
							mode = command[++i];
						}
						break;
					case 's':
						addressNext = true;
						break;
					case 'S':
						byte value;
						if (i + 2 < command.Length && byte.TryParse(command.Substring(i + 1, 2), NumberStyles.AllowHexSpecifier, null, out value))
						{
							i += 2;
							WriteByte(value);
						}
						break;
					case 'Q':
					case 'R':
						pendingAnswer += ReadByte().ToString("X2");
						break;
					case 'p':
						device = -1;
						break;
					case 'Z':
						pendingAnswer += "\n";
						break;
				}
			}
		}

		public void FTDIreceive(int count)
		{
			int length = Math.Min(count, pendingAnswer.Length);
			strReadBuffer = pendingAnswer.Substring(0, length);
			pendingAnswer = pendingAnswer.Substring(length);
		}

		public void FTDIclose()
		{
			pendingAnswer = "";
			mode = 'S';
		}

		private void WriteByte(byte value)
		{
			if (mode == 'S')
			{
				return; // shifted out on SPI, nothing answers
			}
			if (addressNext)
			{
				addressNext = false;
				device = value >> 1;
				pointerSet = false;
				expanderPort = 0;
				if (!(mode == 'I' && device == ChipAddress) && !(mode == 'X' && device == ExpanderAddress && !linduino))
				{
					device = -1;
					pendingAnswer += "N";
				}
			}
			else if (device == ChipAddress)
			{
				if (pointerSet)
				{
					chipRegisters[chipPointer] = value;
					chipPointer = (chipPointer + 1) % chipRegisters.Length;
				}
				else
				{
					chipPointer = value % chipRegisters.Length;
					pointerSet = true;
				}
			}
			else if (device == ExpanderAddress && expanderPort < expanderPorts.Length)
			{
				expanderPorts[expanderPort++] = value;
			}
		}

		private byte ReadByte()
		{
			if (device == ChipAddress)
			{
				byte value = chipRegisters[chipPointer];
				chipPointer = (chipPointer + 1) % chipRegisters.Length;
				return value;
			}
			if (device == ExpanderAddress && expanderPort < expanderPorts.Length)
			{
				return expanderPorts[expanderPort++];
			}
			return 0xFF;
		}
	}
}
