namespace TellaLix.DemoBoards.DC1976AB
{
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization.Formatters.Binary;

	public partial class D36761 : System.Windows.Forms.Form
	{

		#region Controls

		/// <summary>
		/// The backing field for the property <see cref="MSKPGreadBox" />
		/// </summary>
		private System.Windows.Forms.TextBox _MSKPGreadBox;

		/// <summary>
		/// The backing field for the property <see cref="USERreadBox" />
		/// </summary>
		private System.Windows.Forms.TextBox _USERreadBox;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTBuck1" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTBuck1;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTLDO3" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTLDO3;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTLDO2" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTLDO2;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTLDO1" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTLDO1;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTBuck3" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTBuck3;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTBuck4" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTBuck4;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTBuck2" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTBuck2;

		/// <summary>
		/// The backing field for the property <see cref="CheckPGSTATRTLDO4" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckPGSTATRTLDO4;

		/// <summary>
		/// The backing field for the property <see cref="PGSTATRTLabel" />
		/// </summary>
		private System.Windows.Forms.Label _PGSTATRTLabel;

		/// <summary>
		/// The backing field for the property <see cref="PGSTATRTBox" />
		/// </summary>
		private System.Windows.Forms.TextBox _PGSTATRTBox;

		/// <summary>
		/// The backing field for the property <see cref="comHardReset" />
		/// </summary>
		private System.Windows.Forms.Button _comHardReset;

		/// <summary>
		/// The backing field for the property <see cref="Buck4Mode" />
		/// </summary>
		private System.Windows.Forms.GroupBox _Buck4Mode;

		/// <summary>
		/// The backing field for the property <see cref="optBuck4Skip" />
		/// </summary>
		private System.Windows.Forms.RadioButton _optBuck4Skip;

		/// <summary>
		/// The backing field for the property <see cref="optBuck4Burst" />
		/// </summary>
		private System.Windows.Forms.RadioButton _optBuck4Burst;

		/// <summary>
		/// The backing field for the property <see cref="optBuck4Forced" />
		/// </summary>
		private System.Windows.Forms.RadioButton _optBuck4Forced;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxBuck4Phase" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxBuck4Phase;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxBuck4Freq" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxBuck4Freq;

		/// <summary>
		/// The backing field for the property <see cref="Buck4PhaseLabel" />
		/// </summary>
		private System.Windows.Forms.Label _Buck4PhaseLabel;

		/// <summary>
		/// The backing field for the property <see cref="Buck4FreqLabel" />
		/// </summary>
		private System.Windows.Forms.Label _Buck4FreqLabel;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxdvdtBuck1" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxdvdtBuck1;

		/// <summary>
		/// The backing field for the property <see cref="dvdtBuck1Label" />
		/// </summary>
		private System.Windows.Forms.Label _dvdtBuck1Label;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxdvdtBuck2" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxdvdtBuck2;

		/// <summary>
		/// The backing field for the property <see cref="dvdtBuck2Label" />
		/// </summary>
		private System.Windows.Forms.Label _dvdtBuck2Label;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxdvdtBuck3" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxdvdtBuck3;

		/// <summary>
		/// The backing field for the property <see cref="dvdtBuck3Label" />
		/// </summary>
		private System.Windows.Forms.Label _dvdtBuck3Label;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxdvdtBuck4" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxdvdtBuck4;

		/// <summary>
		/// The backing field for the property <see cref="dvdtBuck4Label" />
		/// </summary>
		private System.Windows.Forms.Label _dvdtBuck4Label;

		/// <summary>
		/// The backing field for the property <see cref="ComboUVWarning" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboUVWarning;

		/// <summary>
		/// The backing field for the property <see cref="UVWarningLabel" />
		/// </summary>
		private System.Windows.Forms.Label _UVWarningLabel;

		/// <summary>
		/// The backing field for the property <see cref="ComboOTWarning" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboOTWarning;

		/// <summary>
		/// The backing field for the property <see cref="OTWarningLabel" />
		/// </summary>
		private System.Windows.Forms.Label _OTWarningLabel;

		/// <summary>
		/// The backing field for the property <see cref="CheckLDO4OnOff" />
		/// </summary>
		private System.Windows.Forms.CheckBox _CheckLDO4OnOff;

		/// <summary>
		/// The backing field for the property <see cref="ComboBoxLDO4" />
		/// </summary>
		private System.Windows.Forms.ComboBox _ComboBoxLDO4;

		/// <summary>
		/// [MethodImpl(Synchronized)] on an instance setter locks on this form instance while the
		/// field is replaced. Getters take no lock.
		/// </summary>
		public virtual System.Windows.Forms.TextBox MSKPGreadBox
		{
			get { return _MSKPGreadBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _MSKPGreadBox = value; }
		}

		public virtual System.Windows.Forms.TextBox USERreadBox
		{
			get { return _USERreadBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _USERreadBox = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTBuck1
		{
			get { return _CheckPGSTATRTBuck1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTBuck1 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTLDO3
		{
			get { return _CheckPGSTATRTLDO3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTLDO3 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTLDO2
		{
			get { return _CheckPGSTATRTLDO2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTLDO2 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTLDO1
		{
			get { return _CheckPGSTATRTLDO1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTLDO1 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTBuck3
		{
			get { return _CheckPGSTATRTBuck3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTBuck3 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTBuck4
		{
			get { return _CheckPGSTATRTBuck4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTBuck4 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTBuck2
		{
			get { return _CheckPGSTATRTBuck2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTBuck2 = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckPGSTATRTLDO4
		{
			get { return _CheckPGSTATRTLDO4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CheckPGSTATRTLDO4 = value; }
		}

		public virtual System.Windows.Forms.Label PGSTATRTLabel
		{
			get { return _PGSTATRTLabel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _PGSTATRTLabel = value; }
		}

		public virtual System.Windows.Forms.TextBox PGSTATRTBox
		{
			get { return _PGSTATRTBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _PGSTATRTBox = value; }
		}

		public virtual System.Windows.Forms.Button comHardReset
		{
			get { return _comHardReset; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the old control before the new one is stored. This
				// way a replaced control keeps no handler and a reassigned control is never wired
				// twice. Assigning null only detaches.
				if (_comHardReset != null)
				{
					_comHardReset.Click -= comHardReset_Click;
				}
				_comHardReset = value;
				if (_comHardReset != null)
				{
					_comHardReset.Click += comHardReset_Click;
				}
			}
		}

		public virtual System.Windows.Forms.GroupBox Buck4Mode
		{
			get { return _Buck4Mode; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Buck4Mode = value; }
		}

		public virtual System.Windows.Forms.RadioButton optBuck4Skip
		{
			get { return _optBuck4Skip; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_optBuck4Skip != null)
				{
					_optBuck4Skip.Click -= optBuck4skip_Click;
				}
				_optBuck4Skip = value;
				if (_optBuck4Skip != null)
				{
					_optBuck4Skip.Click += optBuck4skip_Click;
				}
			}
		}

		public virtual System.Windows.Forms.RadioButton optBuck4Burst
		{
			get { return _optBuck4Burst; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_optBuck4Burst != null)
				{
					_optBuck4Burst.Click -= optBuck4Burst_Click;
				}
				_optBuck4Burst = value;
				if (_optBuck4Burst != null)
				{
					_optBuck4Burst.Click += optBuck4Burst_Click;
				}
			}
		}

		public virtual System.Windows.Forms.RadioButton optBuck4Forced
		{
			get { return _optBuck4Forced; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_optBuck4Forced != null)
				{
					_optBuck4Forced.Click -= optBuck4Forced_Click;
				}
				_optBuck4Forced = value;
				if (_optBuck4Forced != null)
				{
					_optBuck4Forced.Click += optBuck4Forced_Click;
				}
			}
		}

		public virtual System.Windows.Forms.ComboBox ComboBoxBuck4Phase
		{
			get { return _ComboBoxBuck4Phase; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxBuck4Phase != null)
				{
					_ComboBoxBuck4Phase.SelectedIndexChanged -= ComboBoxBuck4Phase_SelectedIndexChanged;
				}
				_ComboBoxBuck4Phase = value;
				if (_ComboBoxBuck4Phase != null)
				{
					_ComboBoxBuck4Phase.SelectedIndexChanged += ComboBoxBuck4Phase_SelectedIndexChanged;
				}
			}
		}

		public virtual System.Windows.Forms.ComboBox ComboBoxBuck4Freq
		{
			get { return _ComboBoxBuck4Freq; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxBuck4Freq != null)
				{
					_ComboBoxBuck4Freq.SelectedIndexChanged -= ComboBoxBuck4Freq_SelectedIndexChanged;
				}
				_ComboBoxBuck4Freq = value;
				if (_ComboBoxBuck4Freq != null)
				{
					_ComboBoxBuck4Freq.SelectedIndexChanged += ComboBoxBuck4Freq_SelectedIndexChanged;
				}
			}
		}

		public virtual System.Windows.Forms.Label Buck4PhaseLabel
		{
			get { return _Buck4PhaseLabel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Buck4PhaseLabel = value; }
		}

		public virtual System.Windows.Forms.Label Buck4FreqLabel
		{
			get { return _Buck4FreqLabel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Buck4FreqLabel = value; }
		}

		internal virtual System.Windows.Forms.ComboBox ComboBoxdvdtBuck1
		{
			get { return _ComboBoxdvdtBuck1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxdvdtBuck1 != null)
				{
					_ComboBoxdvdtBuck1.SelectedIndexChanged -= ComboBoxdvdtBuck1_SelectedIndexChanged;
				}
				_ComboBoxdvdtBuck1 = value;
				if (_ComboBoxdvdtBuck1 != null)
				{
					_ComboBoxdvdtBuck1.SelectedIndexChanged += ComboBoxdvdtBuck1_SelectedIndexChanged;
				}
			}
		}

		internal virtual System.Windows.Forms.Label dvdtBuck1Label
		{
			get { return _dvdtBuck1Label; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _dvdtBuck1Label = value; }
		}

		internal virtual System.Windows.Forms.ComboBox ComboBoxdvdtBuck2
		{
			get { return _ComboBoxdvdtBuck2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxdvdtBuck2 != null)
				{
					_ComboBoxdvdtBuck2.SelectedIndexChanged -= ComboBoxdvdtBuck2_SelectedIndexChanged;
				}
				_ComboBoxdvdtBuck2 = value;
				if (_ComboBoxdvdtBuck2 != null)
				{
					_ComboBoxdvdtBuck2.SelectedIndexChanged += ComboBoxdvdtBuck2_SelectedIndexChanged;
				}
			}
		}

		internal virtual System.Windows.Forms.Label dvdtBuck2Label
		{
			get { return _dvdtBuck2Label; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _dvdtBuck2Label = value; }
		}

		internal virtual System.Windows.Forms.ComboBox ComboBoxdvdtBuck3
		{
			get { return _ComboBoxdvdtBuck3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxdvdtBuck3 != null)
				{
					_ComboBoxdvdtBuck3.SelectedIndexChanged -= ComboBoxdvdtBuck3_SelectedIndexChanged;
				}
				_ComboBoxdvdtBuck3 = value;
				if (_ComboBoxdvdtBuck3 != null)
				{
					_ComboBoxdvdtBuck3.SelectedIndexChanged += ComboBoxdvdtBuck3_SelectedIndexChanged;
				}
			}
		}

		internal virtual System.Windows.Forms.Label dvdtBuck3Label
		{
			get { return _dvdtBuck3Label; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _dvdtBuck3Label = value; }
		}

		internal virtual System.Windows.Forms.ComboBox ComboBoxdvdtBuck4
		{
			get { return _ComboBoxdvdtBuck4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxdvdtBuck4 != null)
				{
					_ComboBoxdvdtBuck4.SelectedIndexChanged -= ComboBoxdvdtBuck4_SelectedIndexChanged;
				}
				_ComboBoxdvdtBuck4 = value;
				if (_ComboBoxdvdtBuck4 != null)
				{
					_ComboBoxdvdtBuck4.SelectedIndexChanged += ComboBoxdvdtBuck4_SelectedIndexChanged;
				}
			}
		}

		internal virtual System.Windows.Forms.Label dvdtBuck4Label
		{
			get { return _dvdtBuck4Label; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _dvdtBuck4Label = value; }
		}

		public virtual System.Windows.Forms.ComboBox ComboUVWarning
		{
			get { return _ComboUVWarning; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboUVWarning != null)
				{
					_ComboUVWarning.SelectedIndexChanged -= ComboUVWarning_SelectedIndexChanged;
				}
				_ComboUVWarning = value;
				if (_ComboUVWarning != null)
				{
					_ComboUVWarning.SelectedIndexChanged += ComboUVWarning_SelectedIndexChanged;
				}
			}
		}

		public virtual System.Windows.Forms.Label UVWarningLabel
		{
			get { return _UVWarningLabel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _UVWarningLabel = value; }
		}

		public virtual System.Windows.Forms.ComboBox ComboOTWarning
		{
			get { return _ComboOTWarning; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboOTWarning != null)
				{
					_ComboOTWarning.SelectedIndexChanged -= ComboOTWarning_SelectedIndexChanged;
				}
				_ComboOTWarning = value;
				if (_ComboOTWarning != null)
				{
					_ComboOTWarning.SelectedIndexChanged += ComboOTWarning_SelectedIndexChanged;
				}
			}
		}

		public virtual System.Windows.Forms.Label OTWarningLabel
		{
			get { return _OTWarningLabel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _OTWarningLabel = value; }
		}

		public virtual System.Windows.Forms.CheckBox CheckLDO4OnOff
		{
			get { return _CheckLDO4OnOff; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_CheckLDO4OnOff != null)
				{
					_CheckLDO4OnOff.Click -= checkldo4onoff_click;
				}
				_CheckLDO4OnOff = value;
				if (_CheckLDO4OnOff != null)
				{
					_CheckLDO4OnOff.Click += checkldo4onoff_click;
				}
			}
		}

		public virtual System.Windows.Forms.ComboBox ComboBoxLDO4
		{
			get { return _ComboBoxLDO4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_ComboBoxLDO4 != null)
				{
					_ComboBoxLDO4.SelectedIndexChanged -= ComboBoxLDO4_SelectedIndexChanged;
				}
				_ComboBoxLDO4 = value;
				if (_ComboBoxLDO4 != null)
				{
					_ComboBoxLDO4.SelectedIndexChanged += ComboBoxLDO4_SelectedIndexChanged;
				}
			}
		}
		#endregion

		#region Form Event Handlers

		private void D36761_Load(object eventSender, System.EventArgs eventArgs)
		{
			// Timer1 stays off until the end of this method, so its Tick handler cannot run
			// against the board before the connection, the bus mode and the register values are in
			// place. It is turned back on at the bottom.
			Timer1.Enabled = false;
			//Set up device
			byte tmpword;


			// If the controller cannot be opened by that name, the form shows the error and
			// ProjectData.EndApp ends the application, so none of the later steps run without a
			// connection.
			if (Strings.StrComp(DC590B.FTDIopenbyname("USB SERIAL CONTROLLER"), "Open failed", CompareMethod.Binary) == 0)
			{
				MessageBox.Show("OBDEREN3676-1 GUI: DC590 board not found!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.EndApp();
			}
			
			Initing = false;

			DC590B.FTDIsend("sS6ES0CpZ"); //Set up shift registering
			// A negative status from TestFTDIStatus is treated as fatal here, so the program never
			// goes on with shift registering half set up.
			if (TestFTDIStatus(1) < 0)
			{
					ProjectData.EndApp();
			}
				

			ModeTextBox.Text = "Normal Mode";

			//Set up sequencing form
			Sequencing3676.B1DelayComboBox.SelectedIndex = 0;
			// Every delay starts at index 0, and each input combo gets a different index (0
			// through 7) in the order B1, B2, B3, B4, LDO2, LDO3, LDO4, PWRON. Changing one of
			// these indexes changes which default input that output gets.
			Sequencing3676.B1InputComboBox.SelectedIndex = 0;

			Sequencing3676.B2DelayComboBox.SelectedIndex = 0;
			Sequencing3676.B2InputComboBox.SelectedIndex = 1;

			Sequencing3676.B3DelayComboBox.SelectedIndex = 0;
			Sequencing3676.B3InputComboBox.SelectedIndex = 2;

			Sequencing3676.B4DelayComboBox.SelectedIndex = 0;
			Sequencing3676.B4InputComboBox.SelectedIndex = 3;

			Sequencing3676.LDO2DelayComboBox.SelectedIndex = 0;
			Sequencing3676.LDO2InputComboBox.SelectedIndex = 4;

			Sequencing3676.LDO3DelayComboBox.SelectedIndex = 0;
			Sequencing3676.LDO3InputComboBox.SelectedIndex = 5;

			Sequencing3676.LDO4DelayComboBox.SelectedIndex = 0;
			Sequencing3676.LDO4InputComboBox.SelectedIndex = 6;

			Sequencing3676.PWRONDelayComboBox.SelectedIndex = 0;
			Sequencing3676.PWRONInputComboBox.SelectedIndex = 7;
			

			
			
			DC590B.FTDIsend("MX"); //Tell DC590 to talk to SMBus Master
			DC590B.FTDIsend("sSC1QRp"); //Write to SMBus address 0x60 (write address) register 0x01
			DC590B.FTDIreceive(4); //Get back acknowledgements and read back address with read bit set
			// A reply whose first character is "N" is taken as no answer on the I2C bus. Any other
			// first character means the bus answered, and the mode bit is written back. Indexing
			// the buffer assumes FTDIreceive left at least one character in it.
			if (Strings.StrComp(Conversions.ToString(DC590B.strReadBuffer[0]), "N", CompareMethod.Binary) != 0) 
			{
				//Means the I2C bus is there
				tmpword = Conversions.ToByte("&H" +Strings.Mid(DC590B.strReadBuffer, 3, 2));
				// Strings.Mid is 1-based, so Mid(buffer, 3, 2) is the third and fourth characters,
				// parsed as a hex byte through "&H". OR-ing with 64 (0x40) sets bit 6 and keeps
				// the other bits. For example, a readback of "05" becomes 0x45 (69).
				tmpword = Conversions.ToByte(tmpword | 64);

				if (tmpword < 16)
				{
					DC590B.FTDIsend("sSC0S" + Strings.Mid(DC590B.strReadBuffer, 1, 2) + "S0" + Convert.ToString(tmpword, 16) + "p");
				}
					//Put OBDEREN3676-1 in i2c and software switching mode
				else
				{
					// Convert.ToString(value, 16) gives lowercase hex with no leading zero, so
					// 0x45 is sent as "45". The first two characters of the reply are sent back
					// unchanged in front of it.
					DC590B.FTDIsend("sSC0S" + Strings.Mid(DC590B.strReadBuffer, 1, 2) + 'S' + Convert.ToString(tmpword, 16) + "p");
				}
					//Put OBDEREN3676-1 in i2c and software switching mode
			}
			else
			{
				// With no I2C answer, the interrupt flag cannot be shown, so its box is greyed out
				// and the clear button is hidden.
				Linduino = true;
				InterruptFlag.Text = "Unavailable w/ Linduino";
				InterruptFlag.BackColor = Color.LightGray;
				comClearInterrupt.Visible = false;
			}

			// This switches the DC590 off SMBus master mode. It runs on both branches, so later
			// traffic always starts from the same mode.
			DC590B.FTDIsend("MI"); //Tell DC590 to talk to SMBus

			// The version is appended to whatever the title already holds, so running Load twice
			// would append it twice.
			Text = Text + " -- Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

	        //Load Data file
			if (File.Exists("OBDEREN36761Data.dat"))
			{
			    //Read Data File
			  OBDEREN36761PersistentData tmpstatestruct;
			  // This read only pulls SaveConfig to choose the startup path.
			  // commandLoadStored_Click opens and deserializes the same file again to apply the
			  // values.
			  System.IO.Stream openfilestream = new System.IO.FileStream("OBDEREN36761Data.dat", System.IO.FileMode.Open);
			  BinaryFormatter deserializer = new BinaryFormatter();
			  try {
			      tmpstatestruct = (OBDEREN36761PersistentData) deserializer.Deserialize(openfilestream);
			      OptStartupLoadStored.Checked = tmpstatestruct.SaveConfig;
			  } finally {
			      // The finally block closes the stream even when Deserialize or the cast throws.
			      // The exception still leaves Load, so no configuration is loaded and Timer1
			      // stays disabled.
			      openfilestream.Close();
			  }
				if (OptStartupLoadStored.Checked) {
					// The stored values go through the same handler as the button, so a file
					// deleted in between gives the same "could not be found" warning.
					commandLoadStored_Click(commandLoadStored, System.EventArgs.Empty);
				} else {
					commandLoadDefaults_Click( commandLoadDefaults, System.EventArgs.Empty);
				}
			}
			
			else //Otherwise, load defaults
			{
				commandLoadDefaults_Click(commandLoadDefaults, System.EventArgs.Empty);
			}
			
			//Initialize this timer, so it automatically pause updating
			Timer1.Interval = 100;
			// From here on, Timer1 fires every 100 ms.
			Timer1.Enabled = true;
		}

		/// <summary>
		/// This fills every write box with its reset value, sets the options tabs, recomputes the
		/// output voltages, and then writes everything to the device. It always writes to the
		/// device, whatever the auto update boxes say.
		/// </summary>
		private void commandLoadDefaults_Click(object eventSender, System.EventArgs eventArgs)
		{
			
			
			//Set current regval boxes to default values		
			BUCK1writeBox.Text = "00"; //Default is 25mV resolution, Buck1 off, 0.6V
			BUCK2writeBox.Text = "00"; //Default is 25mV resolution, Buck2 off, 0.6V
			BUCK3writeBox.Text = "00"; //Default is 25mV resolution, Buck3 off, 0.6V
			BUCK4writeBox.Text = "00"; //Default is 25mV resolution, Buck4 off, 0.6V
			LDOAwriteBox.Text = "00"; //Default is all off and 1.8V
			LDOBwriteBox.Text = "00"; //Default is all off and 1.8V
			SQD1writeBox.Text = "00"; //Everything is off
			SQD2writeBox.Text = "00"; //Everything is off
			// The value is hex 0x19, like the other write boxes.
			DVB1AwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB1BwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB2AwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB2BwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB3AwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB3BwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB4AwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			DVB4BwriteBox.Text = "19"; //Default is minimum deglitch on falling edges, maximum on rising edges
			MSKIRQwriteBox.Text = "00"; //Default is no interrupt masks
			MSKPGwriteBox.Text =  Reg3676MSKPGDef;
			USERwriteBox.Text = "00"; //Arbitrary starting value
			
			// Resistor values must be loaded before the multipliers below are computed from them.
			ResistorValues3676.LoadDefaultResistorValues();

			//Default to having both auto update options checked
			checkAutoUpdateCommand.CheckState = System.Windows.Forms.CheckState.Checked;
			// With auto update checked, the manual Update and Readback buttons are disabled, so
			// each action has only one way to start.
			commandUpdatecommand.Enabled = false;
			checkAutoUpdateStatus.CheckState = System.Windows.Forms.CheckState.Checked;
			commandStatusReadback.Enabled = false;

			//Startup/Shutdown Tab
			OptStartupLoadStored.Checked = false;
			OptStartupLoadDefault.Checked = true;
			OptShutdownStoreCurrent.Checked = false;
			OptShutdownStoreNone.Checked = true;

			// External Resistor Values Tab
			ResistorValues3676.Vout2Mult = ResistorValues3676.RupB2 / ResistorValues3676.RloB2 + 1;
			ResistorValues3676.Vout3Mult = ResistorValues3676.RupB3 / ResistorValues3676.RloB3 + 1;
			ResistorValues3676.Vout4Mult = ResistorValues3676.RupB4 / ResistorValues3676.RloB4 + 1;
			ResistorValues3676.Vout5Mult = ResistorValues3676.RupLDO1 / ResistorValues3676.RloLDO1 + 1;
			ResistorValues3676.Vout6Mult = ResistorValues3676.RupLDO2 / ResistorValues3676.RloLDO2 + 1;
			// The Vref text is parsed as a number (non-numeric text throws), scaled by the
			// multiplier, divided by 1000, and rounded to 3 decimals. For example, multiplier 2
			// and Vref "800" give 1.6.
			LDO1SetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout5Mult * Conversions.ToSingle(LDO1VrefBox.Text) / 1000, 3));
			LDO2SetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout6Mult * Conversions.ToSingle(LDO2VrefBox.Text) / 1000, 3));
			// LDO3 is always shown as the fixed "1.800" and does not depend on any resistor value.
			LDO3SetBox.Text = "1.800";
			
			// Setting SelectedIndex raises ComboBoxLDO4_SelectedIndexChanged (wired in the
			// ComboBoxLDO4 setter), but only when the index actually changes. Index 0 matches LDOB
			// "00", because 0 & 24 is 0.
			ComboBoxLDO4.SelectedIndex = 0;
			

			//Update indicator boxes and write default values to device:
			commandUpdatecommand_Click(commandUpdatecommand, System.EventArgs.Empty);
			// Order matters: the registers are written first, then the interrupt is cleared, then
			// the status is read back. This way the readback reflects the values just written.
			// updateknobs runs last so it sees the final box contents.
			comClearInterrupt_Click(comClearInterrupt, System.EventArgs.Empty);
			commandStatusReadback_Click(commandStatusReadback, System.EventArgs.Empty);
			updateknobs();

		}

	    /// <summary>
	    /// This applies the saved file to every write box, the resistor values and the options, and
	    /// then writes to the device. A missing file leaves the form unchanged and only shows a
	    /// warning. A file holding another type throws InvalidCastException from the cast.
	    /// </summary>
	    private void commandLoadStored_Click(object eventSender, System.EventArgs eventArgs)
		{
			//Checks to see if there is a data file
		    if (File.Exists("OBDEREN36761Data.dat")) {
                //Read and deserialize data file
				OBDEREN36761PersistentData tmpstatestruct;
                System.IO.Stream openfilestream = new System.IO.FileStream("OBDEREN36761Data.dat", System.IO.FileMode.Open);
                BinaryFormatter deserializer = new BinaryFormatter();
                try {
                    tmpstatestruct = (OBDEREN36761PersistentData) deserializer.Deserialize(openfilestream);
                } finally {
                    openfilestream.Close();
                }

                //Assign data to form
                BUCK1writeBox.Text = tmpstatestruct.BUCK1regval;
				BUCK2writeBox.Text = tmpstatestruct.BUCK2regval;
				BUCK3writeBox.Text = tmpstatestruct.BUCK3regval;
				BUCK4writeBox.Text = tmpstatestruct.BUCK4regval;
				LDOAwriteBox.Text = tmpstatestruct.LDOAregval;
				LDOBwriteBox.Text = tmpstatestruct.LDOBregval;
				SQD1writeBox.Text = tmpstatestruct.SQD1regval;
				SQD2writeBox.Text = tmpstatestruct.SQD2regval;
				CNTRLwriteBox.Text = tmpstatestruct.CNTRLregval;
				DVB1AwriteBox.Text = tmpstatestruct.DVB1Aregval;
				DVB1BwriteBox.Text = tmpstatestruct.DVB1Bregval;
				DVB2AwriteBox.Text = tmpstatestruct.DVB2Aregval;
				DVB2BwriteBox.Text = tmpstatestruct.DVB2Bregval;
				DVB3AwriteBox.Text = tmpstatestruct.DVB3Aregval;
				DVB3BwriteBox.Text = tmpstatestruct.DVB3Bregval;
				DVB4AwriteBox.Text = tmpstatestruct.DVB4Aregval;
				DVB4BwriteBox.Text = tmpstatestruct.DVB4Bregval;
				MSKIRQwriteBox.Text = tmpstatestruct.MSKIRQregval;
				MSKPGwriteBox.Text = tmpstatestruct.MSKPGregval;
				USERwriteBox.Text = tmpstatestruct.USERregval; //user register

                //External Resistor Values
			    ResistorValues3676.LoadStoredResistorValues(tmpstatestruct);
				
				//Startup/Shutdown Tab
				OptStartupLoadStored.Checked = tmpstatestruct.SaveConfig;
				checkAutoUpdateStatus.Checked = tmpstatestruct.UpdateStatus;
				checkAutoUpdateCommand.Checked = tmpstatestruct.UpdateCommand;
				OptShutdownStoreCurrent.Checked = tmpstatestruct.ShutdownSave;
	
				// External Resistor Values Tab
				ResistorValues3676.Vout2Mult = ResistorValues3676.RupB2 / ResistorValues3676.RloB2 + 1;
			    ResistorValues3676.Vout3Mult = ResistorValues3676.RupB3 / ResistorValues3676.RloB3 + 1;
			    ResistorValues3676.Vout4Mult = ResistorValues3676.RupB4 / ResistorValues3676.RloB4 + 1;
			    ResistorValues3676.Vout5Mult = ResistorValues3676.RupLDO1 / ResistorValues3676.RloLDO1 + 1;
			    ResistorValues3676.Vout6Mult = ResistorValues3676.RupLDO2 / ResistorValues3676.RloLDO2 + 1;
			    LDO1SetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout5Mult *Conversions.ToSingle(LDO1VrefBox.Text)/1000,3));
			    LDO2SetBox.Text = Conversions.ToString(Math.Round(ResistorValues3676.Vout6Mult *Conversions.ToSingle(LDO2VrefBox.Text)/1000,3));
			    LDO3SetBox.Text = "1.800";
			    //The following statements are used to update the LDO4 selection
			    byte tmpword;
			    // The mask 24 (0x18) keeps bits 3 and 4 of LDOB, so the only possible results are
			    // 0, 8, 16 and 24. These map to indexes 0 to 3, and the final else covers only 24.
			    // For example, "1A" (26) & 24 gives 24, so index 3. Convert.ToByte(text, 16)
			    // throws on empty or non-hex text.
			    tmpword = Conversions.ToByte(Convert.ToByte(LDOBwriteBox.Text, 16) & 24);
			    if (tmpword == 0)
			    {
				    ComboBoxLDO4.SelectedIndex = 0;
			    }

			    else if (tmpword == 8)
			    {
				    ComboBoxLDO4.SelectedIndex = 1;
			    }
			    else if (tmpword == 16)
			    {
				    ComboBoxLDO4.SelectedIndex = 2;
			    }
			    else 
			    {
				    ComboBoxLDO4.SelectedIndex = 3;
			    }
			    
			   
				//Update indicator boxes and write stored values to device:
			    commandUpdatecommand_Click( commandUpdatecommand, System.EventArgs.Empty);
			    comClearInterrupt_Click( comClearInterrupt, System.EventArgs.Empty);
			    commandStatusReadback_Click( commandStatusReadback, System.EventArgs.Empty);
			    updateknobs();
		    }	else {
			        //Let the user know that the file doesn't exist
				MessageBox.Show("Data file could not be found." + Environment.NewLine + "Data was not changed.",
				                "Warning", MessageBoxButtons.OK);
			}
		}

		private void commandStatusReadback_Click(object eventSender, System.EventArgs eventArgs)
		{
			

				// ReadAllRegisters has to come first, because the parse calls after it and
				// PollIRQB read what it leaves behind.
				ReadAllRegisters(); //Read all Reg and parse them on form
				ParseIRQSTAT(); //Parse value for IRQSTAT (it won't be updated in the above call)
				ParsePGSTATL(); //Parse value for PGSTATL (it won't be updated in the above call)
				ParsePGSTATRT(); //Parse value for PGSTATRT (it won't be updated in the above call)
				PollIRQB(); //Call the PollIRQB sub to look for interrupts
			
		}

		#endregion
	}
} //end of root namespace section
