using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace TellaLix.DemoBoards.DC1976AB
{
	public partial class D36761 : System.Windows.Forms.Form
	{
		#region Class-level Declarations

        /// <summary>
        /// Data structure for form-specific info to be saved.
        /// </summary>
        [Serializable()]
        public class OBDEREN36761PersistentData
        {
            /// <summary>
            /// The field names and types of this serialized class define the layout of the saved
            /// file. Renaming, retyping or removing a field stops earlier files from loading with
            /// BinaryFormatter.
            /// </summary>
            public bool SaveConfig; // store or restore GUI at startup or shutdown
            public bool UpdateStatus; // Update status as commands are issued
            public bool UpdateCommand; // Update commands when dependent fields are changed

            public bool ShutdownSave; // store GUI to GUI file on exit

            /// <summary>
            /// Register values are stored as the hex text of the matching write box.
            /// </summary>
            public string BUCK1regval;
            public string BUCK2regval;
            public string BUCK3regval;
            public string BUCK4regval;

            public string LDOAregval;
            public string LDOBregval;
            public string SQD1regval;
            public string SQD2regval;

            public string CNTRLregval;

            public string DVB1Aregval;
            public string DVB1Bregval;
            public string DVB2Aregval;
            public string DVB2Bregval;
            public string DVB3Aregval;
            public string DVB3Bregval;
            public string DVB4Aregval;
            public string DVB4Bregval;

            public string MSKIRQregval;
            public string MSKPGregval;

            public string USERregval;
            /// <summary>
            /// Resistor and multiplier values are filled by
            /// ResistorValues3676.StoreCurrentResistorValues and saved in the same file.
            /// </summary>
            public float RupB1;
            public float RloB1;
            public float RupB2;
            public float RloB2;
            public float RupB3;
            public float RloB3;
            public float RupB4;
            public float RloB4;

            public float RupLDO1;
            public float RloLDO1;
            public float RupLDO2;
            public float RloLDO2;
            public float RupLDO3;
            public float RloLDO3;
            public float RupLDO4;
            public float RloLDO4;

            public float RupB1trnc;
            public float RloB1trnc;
            public float RupB2trnc;
            public float RloB2trnc;
            public float RupB3trnc;
            public float RloB3trnc;
            public float RupB4trnc;
            public float RloB4trnc;

            public float RupLDO1trnc;
            public float RloLDO1trnc;
            public float RupLDO2trnc;
            public float RloLDO2trnc;
            public float RupLDO3trnc;
            public float RloLDO3trnc;
            public float RupLDO4trnc;
            public float RloLDO4trnc;
        }

        /// <summary>
        /// The DC590 controller that talks to the board.
        /// </summary>
        private FTDIinterface DC590B = new FTDIinterface();
        /// <summary>
        /// True until D36761_Load has opened the controller, so the boxes' initial texts are not sent.
        /// </summary>
        private bool Initing = true;
        /// <summary>
        /// True when the controller is a Linduino, which has no I/O expander to read IRQB from.
        /// </summary>
        private bool Linduino;
        /// <summary>
        /// DAC code 0 is DACminV mV and each code adds DACstep mV.
        /// </summary>
        private float DACstep = 12.5f;
        private float DACminV = 412.5f;
        private const string Reg3676MSKPGDef = "FF";

        private ResistorValues3676 ResistorValues3676 = new ResistorValues3676();
        private Sequencing3676 Sequencing3676 = new Sequencing3676();
        private AdvancedSettings3676 AdvancedSettings3676 = new AdvancedSettings3676();
        #endregion


        #region Class Event Handlers

        /// <summary>
        /// Read DAC ranges and adjust Vref and Voltage set point accordingly.
        /// Change may come from control or from mouse wheel action.
        /// </summary>
        /// <param name="EventSender"></param>
        /// <param name="EventArgs"></param>
		private void Buck3STBYDACslider_Change(int value)
		{
			// The slider runs opposite to the DAC code: slider 0 gives DAC code 31 and slider 31
			// gives code 0.
			int tempDACValue = 31 - value;
			// The Vref is shown in millivolts: code times DACstep plus DACminV.
			Buck3STBYVrefBox.Text = Conversions.ToString(tempDACValue * DACstep + DACminV);
			// The set point is read back from the Vref box, converted from mV to V, scaled by the
			// buck 3 output multiplier and rounded to 3 decimals.
			Buck3STBYSetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout3Mult * (Conversions.ToSingle(Buck3STBYVrefBox.Text) / 1000f), 3));

            // Only the low 5 bits (mask 31) take the DAC code. The top 3 bits (mask 224) keep what
            // the register box already holds. For example, box "e5" and slider 10 give code 21
            // (0x15), 0xE5 & 0xE0 = 0xE0, and the result is 0xF5. The box must hold valid hex or
            // Convert.ToByte throws.
            byte tempbyte = (byte)((tempDACValue & 31) | (Convert.ToByte(DVB3BwriteBox.Text, 16) & 224));

			// Pad to two hex digits so every register string sent to the adapter has the same
			// width, for example 0x0A becomes "0a".
			if (tempbyte < 16)
			{
				DVB3BwriteBox.Text = "0" + Convert.ToString(tempbyte, 16);
			}
			else
			{
				DVB3BwriteBox.Text = Convert.ToString(tempbyte, 16);
			}
		}

		/// <summary>
		/// Acting only on EndScroll means a drag produces one register update and one send, not one
		/// for every step of the drag.
		/// </summary>
		private void Buck4NormDACslider_Scroll(Object eventSender, ScrollEventArgs eventArgs)
		{
			if (eventArgs.Type == ScrollEventType.EndScroll)
			{
				Buck4NormDACslider_Change(eventArgs.NewValue);
			}
		}

        /// <summary>
        /// Read DAC ranges and adjust Vref and Voltage set point accordingly.
        /// Change may come from control or from mouse wheel action.
        /// </summary>
        /// <param name="EventSender"></param>
        /// <param name="EventArgs"></param>
		private void Buck4NormDACslider_Change(int value)
		{
			// Same inverted mapping as the other DAC sliders: slider 0 gives code 31.
			int tempDACValue = 31 - value;

			Buck4NORMVrefBox.Text = Conversions.ToString(tempDACValue * DACstep + DACminV);
			// Uses the buck 4 multiplier, shared with the standby slider for buck 4.
			Buck4NORMSetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout4Mult * (Conversions.ToSingle(Buck4NORMVrefBox.Text) / 1000f), 3));

            // Keeps the top 3 bits of DVB4A and replaces only the 5-bit DAC field.
            byte tempbyte = (byte)((tempDACValue & 31) | (Convert.ToByte(DVB4AwriteBox.Text, 16) & 224));

			if (tempbyte < 16)
			{
                DVB4AwriteBox.Text = "0" + Convert.ToString(tempbyte, 16);
			}
			else
			{
                DVB4AwriteBox.Text = Convert.ToString(tempbyte, 16);
			}
		}

        /// <summary>
        /// Read DAC ranges and adjust Vref and Voltage set point accordingly.
        /// Change may come from control or from mouse wheel action.
        /// </summary>
        /// <param name="EventSender"></param>
        /// <param name="EventArgs"></param>
		private void Buck4STBYDACslider_Scroll(object eventSender, ScrollEventArgs eventArgs)
        {
            // Only the final scroll position is applied.
            if (eventArgs.Type == ScrollEventType.EndScroll) {
                Buck4STBYDACslider_Change(eventArgs.NewValue);
			}
		}

        /// <summary>
        /// Read DAC ranges and adjust Vref and Voltage set point accordingly.
        /// Change may come from control or from mouse wheel action.
        /// </summary>
        /// <param name="EventSender"></param>
        /// <param name="EventArgs"></param>
		private void Buck4STBYDACslider_Change(int value)
		{
			// Same inverted mapping: slider value v gives DAC code 31 - v.
			int tempDACValue = 31 - value;
			Buck4STBYVrefBox.Text = Conversions.ToString(tempDACValue * DACstep + DACminV);
			Buck4STBYSetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout4Mult * (Conversions.ToSingle(Buck4STBYVrefBox.Text) / 1000f), 3));

            // Keeps the top 3 bits of DVB4B and replaces only the 5-bit DAC field.
            byte tempbyte = (byte)((tempDACValue & 31) | (Convert.ToByte(DVB4BwriteBox.Text, 16) & 224));

			if (tempbyte < 16)
			{
                DVB4BwriteBox.Text = "0" + Convert.ToString(tempbyte, 16);
			}
			else
			{
                DVB4BwriteBox.Text = Convert.ToString(tempbyte, 16);
			}
		}
		
        /// <summary> 
		/// Writes a BUCK1 command.
		/// </summary>
		/// <param name="EventSender"></param>
		/// <param name="EventArgs"></param>
		private void BUCK1writeBox_TextChanged(object eventSender, System.EventArgs eventArgs)
		{

			// Initing suppresses sends while the form fills its boxes during setup. Without it,
			// loading values would write every register to the chip.
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendBUCK1();
			}
		}

		/// <summary>
		/// Sends the BUCK1 command and reports any status errors.
		/// </summary>
		private void SendBUCK1()
		{
			// The field after "S7AS" selects the register: 01 for BUCK1, up to 14 for USER. The
			// box text follows as two hex digits.
			DC590B.FTDIsend("sS7AS01S" + BUCK1writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

        /// <summary>
        /// Writes the BUCK2 command.
        /// </summary>
        /// <param name="EventSender"></param>
        /// <param name="EventArgs"></param>
		private void BUCK2writeBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendBUCK2();
			}
		}

		private void SendBUCK2()
		{
			DC590B.FTDIsend("sS7AS02S" + BUCK2writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void BUCK3writeBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendBUCK3();
			}
		}

		private void SendBUCK3()
		{
			DC590B.FTDIsend("sS7AS03S" + BUCK3writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void BUCK4writeBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendBUCK4();
			}
		}

		private void SendBUCK4()
		{
			DC590B.FTDIsend("sS7AS04S" + BUCK4writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

        private void LDOAwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (checkAutoUpdateCommand.Checked & !Initing)
            {
                SendLDOA();
            }
        }

        private void SendLDOA()
        {
            DC590B.FTDIsend("sS7AS05S" + LDOAwriteBox.Text + "pZ");
            TestFTDIStatus(1);
        }

        private void checkldo4onoff_click(Object sender, EventArgs e)
        {
            // Bit 2 (value 4) of LDOB is the LDO4 on/off bit. The other bits keep their current
            // values.
            byte tempLDOB = Convert.ToByte(LDOBwriteBox.Text, 16);
            string tempstr;

            if (CheckLDO4OnOff.Checked == true)
            {
                tempLDOB = (byte)(tempLDOB | 4);
            }
            else
            {
                tempLDOB = (byte)(tempLDOB & ~4);
            }

            if (tempLDOB < 16)
            {
                // Padded to two upper-case hex digits.
                tempstr = "0" + Convert.ToString(tempLDOB, 16).ToUpper();
            }
            else
            {
                tempstr = Convert.ToString(tempLDOB, 16).ToUpper();
            }
            LDOBwriteBox.Text = tempstr;

            // When auto-update is on, setting the box text already sends through
            // LDOBwriteBox_TextChanged. Sending here only when it is off avoids sending twice.
            if (!checkAutoUpdateCommand.Checked)
            {
                SendLDOB();
            }
        }

        private void ComboBoxLDO4_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            byte tempLDOB;
            {
                // Bits 3 and 4 (mask 24) hold the LDO4 selection. They are cleared first, so index
                // 0 or no selection leaves both bits at zero. Index 1 sets 8, index 2 sets 16 and
                // index 3 sets 24.
                tempLDOB = (byte)(Convert.ToByte(LDOBwriteBox.Text, 16) & ~24);
                if (ComboBoxLDO4.SelectedIndex == 1)
                {
                    tempLDOB = (byte)(tempLDOB | 8);
                }
                else if (ComboBoxLDO4.SelectedIndex == 2)
                {
                    tempLDOB = (byte)(tempLDOB | 16);
                }
                else if (ComboBoxLDO4.SelectedIndex == 3)
                {
                    tempLDOB = (byte)(tempLDOB | 24);
                }

                // No send happens here. The change reaches the chip only through the TextChanged
                // handler when auto-update is on.
                if (tempLDOB < 16)
                {
                    LDOBwriteBox.Text = "0" + Convert.ToString(tempLDOB, 16);
                }
                else
                {
                    LDOBwriteBox.Text = Convert.ToString(tempLDOB, 16);
                }
            }

        }

        private void LDOBwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendLDOB();
			}
		}

		private void SendLDOB()
		{
			DC590B.FTDIsend("sS7AS06S" + LDOBwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void SQD1writeBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendSQD1();
			}
		}

		private void SendSQD1()
		{
			DC590B.FTDIsend("sS7AS07S" + SQD1writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void SQD2writeBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendSQD2();
			}
		}

		private void SendSQD2()
		{
			DC590B.FTDIsend("sS7AS08S" + SQD2writeBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void CNTRLwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendCNTRL();
			}
		}

		private void SendCNTRL()
		{
			DC590B.FTDIsend("sS7AS09S" + CNTRLwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB1AwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB1A();
			}
		}

		private void SendDVB1A()
		{
			DC590B.FTDIsend("sS7AS0AS" + DVB1AwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB1BwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB1B();
			}
		}

		private void SendDVB1B()
		{
			DC590B.FTDIsend("sS7AS0BS" + DVB1BwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB2AwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB2A();
			}
		}

		private void SendDVB2A()
		{
			DC590B.FTDIsend("sS7AS0CS" + DVB2AwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB2BwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB2B();
			}
		}

		private void SendDVB2B()
		{
			DC590B.FTDIsend("sS7AS0DS" + DVB2BwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB3AwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB3A();
			}
		}

		private void SendDVB3A()
		{
			DC590B.FTDIsend("sS7AS0ES" + DVB3AwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB3BwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB3B();
			}
		}

		private void SendDVB3B()
		{
			DC590B.FTDIsend("sS7AS0FS" + DVB3BwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB4AwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB4A();
			}
		}

		private void SendDVB4A()
		{
			DC590B.FTDIsend("sS7AS10S" + DVB4AwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void DVB4BwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendDVB4B();
			}
		}

		private void SendDVB4B()
		{
			DC590B.FTDIsend("sS7AS11S" + DVB4BwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void MSKIRQwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
            if (checkAutoUpdateCommand.Checked & !Initing)
            {
                SendMSKIRQ();
            }
		}

		private void SendMSKIRQ()
		{
			DC590B.FTDIsend("sS7AS12S" + MSKIRQwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void MSKPGwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendMSKPG();
			}
		}

		private void SendMSKPG()
		{
			DC590B.FTDIsend("sS7AS13S" + MSKPGwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		private void USERwriteBox_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateCommand.Checked & !Initing)
			{
				SendUSER();
			}
		}

		private void SendUSER()
		{
			DC590B.FTDIsend("sS7AS14S" + USERwriteBox.Text + "pZ");
			TestFTDIStatus(1);
		}

		/// <summary>
		///  Sets parameters to the value indicated by the controls
		/// </summary>
		/// <param name="EventSender"></param>
		/// <param name="EventArgs"></param>
        private void CommandStoreCurrent_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
            // Saves the register boxes, the resistor values and the option checkboxes to
            // OBDEREN36761Data.dat in the working directory.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b;
            System.IO.Stream s;

            // create a new persistent form data object
            OBDEREN36761PersistentData edf = new OBDEREN36761PersistentData();
            
            // open a stream for writing to disk
            s = new System.IO.FileStream("OBDEREN36761Data.dat", System.IO.FileMode.OpenOrCreate);

            // get a serialize object
            b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // get state of the values on this form
            edf.BUCK1regval = BUCK1writeBox.Text;
            // Register values are saved as the hex text shown in the boxes, not as parsed bytes.
            edf.BUCK2regval = BUCK2writeBox.Text;
            edf.BUCK3regval = BUCK3writeBox.Text;
            edf.BUCK4regval = BUCK4writeBox.Text;
            edf.LDOAregval = LDOAwriteBox.Text;
            edf.LDOBregval = LDOBwriteBox.Text;
            edf.SQD1regval = SQD1writeBox.Text;
            edf.SQD2regval = SQD2writeBox.Text;
            edf.CNTRLregval = CNTRLwriteBox.Text;
            edf.DVB1Aregval = DVB1AwriteBox.Text;
            edf.DVB1Bregval = DVB1BwriteBox.Text;
            edf.DVB2Aregval = DVB2AwriteBox.Text;
            edf.DVB2Bregval = DVB2BwriteBox.Text;
            edf.DVB3Aregval = DVB3AwriteBox.Text;
            edf.DVB3Bregval = DVB3BwriteBox.Text;
            edf.DVB4Aregval = DVB4AwriteBox.Text;
            edf.DVB4Bregval = DVB4BwriteBox.Text;
            edf.MSKIRQregval = MSKIRQwriteBox.Text;
            edf.MSKPGregval = MSKPGwriteBox.Text;
            edf.USERregval = USERwriteBox.Text;
            // store resistor values. These are in another form but serialized in the same file.
            ResistorValues3676.StoreCurrentResistorValues(edf);

            // now get the current state of configuration controls
            edf.UpdateCommand = checkAutoUpdateCommand.Checked;
            // These flags decide, on the next load, whether edits auto-send and whether settings
            // are saved on exit and loaded at startup.
            edf.UpdateStatus = checkAutoUpdateStatus.Checked;
            edf.ShutdownSave = OptShutdownStoreCurrent.Checked;
            edf.SaveConfig = OptStartupLoadStored.Checked;

            // do the actual writing
            b.Serialize(s, edf);
            // The stream is closed only after a successful Serialize. An exception before this
            // point leaves the file open.
            s.Close();

		}
		
		/// <summary>
		/// Before unloading the form, store the settings if requested and close the interface.
		/// </summary>
		/// <param name="EventSender"></param>
		/// <param name="EventArgs"></param>
		private void D36761_FormClosed(System.Object eventSender, System.Windows.Forms.FormClosedEventArgs eventArgs)
		{
            // Settings are saved first, while the other forms are still open, because the resistor
            // values are read from ResistorValues3676.
            if (OptShutdownStoreCurrent.Checked) {
                CommandStoreCurrent_Click(CommandStoreCurrent, new System.EventArgs());
			}
            
            // unload all forms opened for this demo boards
            if (ResistorValues3676.Created) {
                ResistorValues3676.Close();
            }
            
            // unload all forms opened for this demo boards
            if (Sequencing3676.Created) {
                Sequencing3676.Close();
            }
            
            if (AdvancedSettings3676.Created)
            {
                AdvancedSettings3676.Close();
            }
            // The timer stops before the adapter is closed, so no tick runs against a closed
            // adapter.
            Timer1.Enabled = false;
            DC590B.FTDIclose();
		}

		/// <summary>
		/// Reads the controller's answer to the command just sent, up to the count-th newline.
		/// Returns 1 when the chip acknowledged; shows a warning and returns -1 when the answer
		/// holds an "N".
		/// </summary>
		private int TestFTDIStatus(int count)
		{
			string answer;
			return TestFTDIStatus(count, out answer);
		}

		private int TestFTDIStatus(int count, out string answer)
		{
			answer = "";
			while (count > 0)
			{
				DC590B.FTDIreceive(1);
				if (DC590B.strReadBuffer.Length == 0)
				{
					break;
				}
				answer += DC590B.strReadBuffer;
				if (DC590B.strReadBuffer == "\n")
				{
					count--;
				}
			}
			if (answer.Contains("N"))
			{
				MessageBox.Show("OBDEREN3676-1 did not acknowledge.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// Reads one register into a box as two hex digits; the box keeps its text when the chip
		/// does not acknowledge.
		/// </summary>
		private bool ReadRegister(int register, TextBox box)
		{
			string answer;
			DC590B.FTDIsend("sS7AS" + register.ToString("X2") + "sS7BRpZ");
			if (TestFTDIStatus(1, out answer) != 1)
			{
				return false;
			}
			box.Text = Strings.Left(answer, 2);
			return true;
		}

		private void ReadAllRegisters()
		{
			TextBox[] readBoxes = { BUCK1readBox, BUCK2readBox, BUCK3readBox, BUCK4readBox, LDOAreadBox, LDOBreadBox, SQD1readBox, SQD2readBox, CNTRLreadBox, DVB1AreadBox,
				DVB1BreadBox, DVB2AreadBox, DVB2BreadBox, DVB3AreadBox, DVB3BreadBox, DVB4AreadBox, DVB4BreadBox, MSKIRQreadBox, MSKPGreadBox, USERreadBox };
			for (int register = 1; register <= readBoxes.Length; register++)
			{
				ReadRegister(register, readBoxes[register - 1]);
			}
		}

		private void ParseIRQSTAT()
		{
			ReadRegister(0x15, IRQSTATBox);
		}

		private void ParsePGSTATL()
		{
			ReadRegister(0x16, PGSTATLBox);
		}

		/// <summary>
		/// Bits 0-3 of PGSTATRT are Buck1-Buck4 and bits 4-7 LDO1-LDO4; 1 means power good.
		/// </summary>
		private void ParsePGSTATRT()
		{
			if (ReadRegister(0x17, PGSTATRTBox))
			{
				byte tempbyte = Convert.ToByte(PGSTATRTBox.Text, 16);
				CheckBox[] checkBoxes = { CheckPGSTATRTBuck1, CheckPGSTATRTBuck2, CheckPGSTATRTBuck3, CheckPGSTATRTBuck4,
					CheckPGSTATRTLDO1, CheckPGSTATRTLDO2, CheckPGSTATRTLDO3, CheckPGSTATRTLDO4 };
				for (int bit = 0; bit < checkBoxes.Length; bit++)
				{
					checkBoxes[bit].Checked = (tempbyte & (1 << bit)) != 0;
				}
			}
		}

		/// <summary>
		/// Reads the chip's IRQB pin, bit 7 of the board's I/O expander port 1 (low means an
		/// interrupt is pending). A Linduino has no expander.
		/// </summary>
		private void PollIRQB()
		{
			if (Linduino)
			{
				return;
			}
			DC590B.FTDIsend("MX");
			DC590B.FTDIsend("sSC1QRp");
			DC590B.FTDIreceive(4);
			DC590B.FTDIsend("MI");
			if ((Convert.ToByte(Strings.Mid(DC590B.strReadBuffer, 3, 2), 16) & 128) == 0)
			{
				InterruptFlag.Text = "Interrupt";
				InterruptFlag.BackColor = Color.Red;
			}
			else
			{
				InterruptFlag.Text = "No Interrupt";
				InterruptFlag.BackColor = Color.LightGreen;
			}
		}

		private void comClearInterrupt_Click(object eventSender, System.EventArgs eventArgs)
		{
			DC590B.FTDIsend("sS7AS1FS00pZ"); //Write CLIRQ
			TestFTDIStatus(1);
		}

		private void comHardReset_Click(object eventSender, System.EventArgs eventArgs)
		{
			DC590B.FTDIsend("sS7AS1ES00pZ"); //Write HRST
			TestFTDIStatus(1);
			commandStatusReadback_Click(commandStatusReadback, System.EventArgs.Empty);
		}

		private void Timer1_Tick(object eventSender, System.EventArgs eventArgs)
		{
			if (checkAutoUpdateStatus.Checked)
			{
				commandStatusReadback_Click(commandStatusReadback, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Sends every register, for when auto-update is off.
		/// </summary>
		private void commandUpdatecommand_Click(object eventSender, System.EventArgs eventArgs)
		{
			SendBUCK1();
			SendBUCK2();
			SendBUCK3();
			SendBUCK4();
			SendLDOA();
			SendLDOB();
			SendSQD1();
			SendSQD2();
			SendCNTRL();
			SendDVB1A();
			SendDVB1B();
			SendDVB2A();
			SendDVB2B();
			SendDVB3A();
			SendDVB3B();
			SendDVB4A();
			SendDVB4B();
			SendMSKIRQ();
			SendMSKPG();
			SendUSER();
		}

		private void checkAutoUpdateCommand_CheckedChanged(object eventSender, System.EventArgs eventArgs)
		{
			commandUpdatecommand.Enabled = !checkAutoUpdateCommand.Checked;
		}

		private void checkAutoUpdateStatus_CheckedChanged(object eventSender, System.EventArgs eventArgs)
		{
			commandStatusReadback.Enabled = !checkAutoUpdateStatus.Checked;
		}

		/// <summary>
		/// Replaces the bits of mask in a register box with value, keeping the other bits, and
		/// writes the box back as two hex digits; its TextChanged sends it when auto-update is on.
		/// </summary>
		private void SetRegisterBits(TextBox writeBox, int mask, int value)
		{
			byte tempbyte = (byte)((Convert.ToByte(writeBox.Text, 16) & ~mask) | (value & mask));
			writeBox.Text = tempbyte.ToString("x2");
		}

		// BUCK4 bits 6-5: 00 pulse-skipping, 01 Burst, 10 forced continuous
		private void optBuck4skip_Click(object eventSender, System.EventArgs eventArgs)
		{
			SetRegisterBits(BUCK4writeBox, 96, 0);
		}

		private void optBuck4Burst_Click(object eventSender, System.EventArgs eventArgs)
		{
			SetRegisterBits(BUCK4writeBox, 96, 32);
		}

		private void optBuck4Forced_Click(object eventSender, System.EventArgs eventArgs)
		{
			SetRegisterBits(BUCK4writeBox, 96, 64);
		}

		// BUCK4 bit 3: phase; bit 2: clock rate. No selection counts as index 0.
		private void ComboBoxBuck4Phase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK4writeBox, 8, Math.Max(ComboBoxBuck4Phase.SelectedIndex, 0) << 3);
		}

		private void ComboBoxBuck4Freq_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK4writeBox, 4, Math.Max(ComboBoxBuck4Freq.SelectedIndex, 0) << 2);
		}

		// Bit 0 of BUCK1-BUCK4: switch dv/dt
		private void ComboBoxdvdtBuck1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK1writeBox, 1, Math.Max(ComboBoxdvdtBuck1.SelectedIndex, 0));
		}

		private void ComboBoxdvdtBuck2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK2writeBox, 1, Math.Max(ComboBoxdvdtBuck2.SelectedIndex, 0));
		}

		private void ComboBoxdvdtBuck3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK3writeBox, 1, Math.Max(ComboBoxdvdtBuck3.SelectedIndex, 0));
		}

		private void ComboBoxdvdtBuck4_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(BUCK4writeBox, 1, Math.Max(ComboBoxdvdtBuck4.SelectedIndex, 0));
		}

		// CNTRL bits 4-2: UV warning threshold; bits 1-0: OT warning level
		private void ComboUVWarning_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(CNTRLwriteBox, 28, Math.Max(ComboUVWarning.SelectedIndex, 0) << 2);
		}

		private void ComboOTWarning_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetRegisterBits(CNTRLwriteBox, 3, Math.Max(ComboOTWarning.SelectedIndex, 0));
		}

		private void Buck3STBYDACslider_Scroll(object eventSender, ScrollEventArgs eventArgs)
		{
			if (eventArgs.Type == ScrollEventType.EndScroll)
			{
				Buck3STBYDACslider_Change(eventArgs.NewValue);
			}
		}

		/// <summary>
		/// Sets each DAC knob from its register (knob = 31 minus the low 5 bits) and shows its
		/// Vref and set point.
		/// </summary>
		private void updateknobs()
		{
			Buck3STBYDACslider.Value = 31 - (Convert.ToByte(DVB3BwriteBox.Text, 16) & 31);
			Buck3STBYDACslider_Change(Buck3STBYDACslider.Value);
			Buck4NormDACslider.Value = 31 - (Convert.ToByte(DVB4AwriteBox.Text, 16) & 31);
			Buck4NormDACslider_Change(Buck4NormDACslider.Value);
			Buck4STBYDACslider.Value = 31 - (Convert.ToByte(DVB4BwriteBox.Text, 16) & 31);
			Buck4STBYDACslider_Change(Buck4STBYDACslider.Value);
		}
		#endregion

	}
}
