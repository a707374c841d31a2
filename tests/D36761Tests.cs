/*
 * Drives the main form end to end against the controller's in-memory board and checks register
 * bytes and displayed values. Each test gets a fresh working directory and IRQB high, starts the
 * form, and then changes controls or presets registers. It checks the results over I2C with raw
 * controller command strings. Read and Write move register bytes, SetIRQB drives the expander, and
 * Raise fires protected event handlers. Chip registers are static and carry over between tests, so
 * each test presets whatever it checks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TellaLix.DemoBoards.DC1976AB;
using Xunit;

// The board behind the controller is shared, and so is the working directory that holds the data file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the main form as Program does, in a fresh working directory, and reads or
/// presets the chip and the expander through a second controller with the controller's commands.
/// </summary>
public class D36761Tests : IDisposable
{
	/// <summary>
	/// A second controller on the same static board, used to preset and read back registers.
	/// </summary>
	private readonly FTDIinterface board = new FTDIinterface();
	/// <summary>
	/// The form of the current test, kept so Dispose can close it; it stays null when a test never
	/// calls Start.
	/// </summary>
	private D36761 form;

	public D36761Tests()
	{
		// A random temp directory per test keeps a data file stored by an earlier test from being
		// loaded at start.
		string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(directory);
		Directory.SetCurrentDirectory(directory);
		board.FTDIopenbyname("USB SERIAL CONTROLLER");
		// Expander ports are static, so a test that left IRQB low would otherwise leak into this
		// one.
		SetIRQB(true);
	}

	public void Dispose()
	{
		if (form != null)
		{
			form.Close();
		}
	}

	private D36761 Start()
	{
		form = new D36761();
		form.Show();
		return form;
	}

	/// <summary>
	/// "sS7A" addresses 0x3D for writing (0x7A &gt;&gt; 1) and the next byte sets the register
	/// pointer. "sS7B" restarts for reading, and R returns the byte as two hex digits. Z adds a
	/// newline, so three characters are received and the two digits are kept; for example, register
	/// 0x10 after start answers "19\n" and gives "19".
	/// </summary>
	private string Read(int register)
	{
		board.FTDIsend("MI");
		board.FTDIsend("sS7AS" + register.ToString("X2") + "sS7BRpZ");
		board.FTDIreceive(3);
		return board.strReadBuffer.Substring(0, 2);
	}

	private void Write(int register, string value)
	{
		board.FTDIsend("MI");
		board.FTDIsend("sS7AS" + register.ToString("X2") + "S" + value + "pZ");
		// Receiving one character drains the newline from Z, so it is not read back as the first
		// character of the next Read.
		board.FTDIreceive(1);
	}

	private void SetIRQB(bool high)
	{
		board.FTDIsend("MX");
		// "sSC0" addresses the expander at 0x60 on the auxiliary bus, then writes FF to its first
		// port and FF or 7F to its second. 7F clears the top bit, which the form shows as an
		// interrupt.
		board.FTDIsend("sSC0SFFS" + (high ? "FF" : "7F") + "p");
	}

	private static void Raise(object control, string method, EventArgs args)
	{
		// Calls a protected On handler by reflection to fake a click, scroll or tick. With a wrong
		// name GetMethod returns null and the call throws.
		control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
	}

	[Fact]
	public void StartWritesTheDefaultsAndShowsTheKnobs()
	{
		// Fills registers 0x01 to 0x14 with 55, so the asserts show that the form overwrote them
		// with its defaults.
		for (int register = 1; register <= 0x14; register++)
		{
			Write(register, "55");
		}
		Start();
		Assert.Equal("19", form.DVB4AwriteBox.Text);
		Assert.Equal("00", Read(0x01));
		Assert.Equal("00", Read(0x09));
		Assert.Equal("19", Read(0x10));
		Assert.Equal("FF", Read(0x13));
		Assert.Equal("No Interrupt", form.InterruptFlag.Text);
		Assert.Equal(6, form.Buck4NormDACslider.Value);
		Assert.Equal("725", form.Buck4NORMVrefBox.Text);
		// 2.538 is 0.725 V times 3.5, which equals 1 + 1000/400 with the default Buck4 resistors.
		Assert.Equal("2.538", form.Buck4NORMSetBox.Text);
	}

	[Fact]
	public void StartWithLinduinoHasNoInterruptFlag()
	{
		Write(0x10, "55");
		// With DC590_LINDUINO set to 1 the controller answers N to the expander's address, so the
		// form cannot read IRQB. The finally block clears the variable for later tests.
		Environment.SetEnvironmentVariable("DC590_LINDUINO", "1");
		try
		{
			Start();
		}
		finally
		{
			Environment.SetEnvironmentVariable("DC590_LINDUINO", null);
		}
		Assert.Equal("Unavailable w/ Linduino", form.InterruptFlag.Text);
		Assert.False(form.comClearInterrupt.Visible);
		Assert.Equal("19", Read(0x10));
	}

	[Fact]
	public void StoredSettingsComeBackOnLoadStoredAndAtTheNextStart()
	{
		Start();
		form.USERwriteBox.Text = "a5";
		// Checked before storing, so the stored settings also hold this startup choice; the reload
		// at the end of the test depends on it.
		form.OptStartupLoadStored.Checked = true;
		form.CommandStoreCurrent.PerformClick();
		form.USERwriteBox.Text = "3c";
		// Auto-update is on after start, so editing the box writes register 0x14 at once.
		Assert.Equal("3C", Read(0x14));
		form.commandLoadStored.PerformClick();
		Assert.Equal("a5", form.USERwriteBox.Text);
		Assert.Equal("A5", Read(0x14));

		form.OptShutdownStoreCurrent.Checked = true;
		form.USERwriteBox.Text = "77";
		// Closing with OptShutdownStoreCurrent saves 77, and clearing 0x14 afterwards shows that
		// the next start writes the value from the file.
		form.Close();
		Write(0x14, "00");
		Start();
		Assert.Equal("77", form.USERwriteBox.Text);
		Assert.Equal("77", Read(0x14));
	}

	[Fact]
	public void LDO4OnOffAndVoltageLandInLDOB()
	{
		Start();
		form.LDOBwriteBox.Text = "81";
		Raise(form.CheckLDO4OnOff, "OnClick", EventArgs.Empty);
		// 81 becomes 85, so the on/off check is bit 2. Index 2 then gives 95, which puts 10 into
		// bits 4:3.
		Assert.Equal("85", Read(0x06));
		form.ComboBoxLDO4.SelectedIndex = 2;
		Assert.Equal("95", Read(0x06));
	}

	[Fact]
	public void EditingAWriteBoxWritesTheChip()
	{
		Start();
		form.SQD1writeBox.Text = "3c";
		Assert.Equal("3C", Read(0x07));
	}

	[Fact]
	public void WithAutoUpdateOffUpdateSendsEveryRegister()
	{
		Start();
		// The Update and status readback buttons stay disabled while their auto-update box is
		// checked and become enabled once it is cleared.
		Assert.False(form.commandUpdatecommand.Enabled);
		form.checkAutoUpdateCommand.Checked = false;
		Assert.True(form.commandUpdatecommand.Enabled);
		form.SQD2writeBox.Text = "42";
		form.USERwriteBox.Text = "24";
		// With auto-update off, register 0x08 still holds the 00 from start until Update is
		// clicked.
		Assert.Equal("00", Read(0x08));
		form.commandUpdatecommand.PerformClick();
		Assert.Equal("42", Read(0x08));
		Assert.Equal("24", Read(0x14));

		Assert.False(form.commandStatusReadback.Enabled);
		form.checkAutoUpdateStatus.Checked = false;
		Assert.True(form.commandStatusReadback.Enabled);
	}

	[Fact]
	public void EachControlSetsOnlyItsOwnBits()
	{
		Start();
		form.BUCK4writeBox.Text = "ff";
		// Starting from FF, Burst, Forced and Skip give BF, DF and 9F, so the mode field is bits
		// 6:5 (01, 10, 00). Phase index 0 then clears bit 3, Freq index 0 clears bit 2 and dv/dt
		// index 0 clears bit 0, while every other bit stays set.
		form.optBuck4Burst.PerformClick();
		Assert.Equal("BF", Read(0x04));
		form.optBuck4Forced.PerformClick();
		Assert.Equal("DF", Read(0x04));
		form.optBuck4Skip.PerformClick();
		Assert.Equal("9F", Read(0x04));
		form.ComboBoxBuck4Phase.SelectedIndex = 0;
		Assert.Equal("97", Read(0x04));
		form.ComboBoxBuck4Freq.SelectedIndex = 0;
		Assert.Equal("93", Read(0x04));
		form.ComboBoxdvdtBuck4.SelectedIndex = 0;
		Assert.Equal("92", Read(0x04));
		form.ComboBoxdvdtBuck2.SelectedIndex = 1;
		Assert.Equal("01", Read(0x02));

		form.CNTRLwriteBox.Text = "e0";
		// Starting from E0, UV index 5 puts 101 into bits 4:2 and gives F4, and OT index 3 puts 11
		// into bits 1:0 and gives F7.
		form.ComboUVWarning.SelectedIndex = 5;
		Assert.Equal("F4", Read(0x09));
		form.ComboOTWarning.SelectedIndex = 3;
		Assert.Equal("F7", Read(0x09));
	}

	[Fact]
	public void KnobSetsItsDACAndShowsVrefAndSetPoint()
	{
		Start();
		form.DVB3BwriteBox.Text = "e5";
		Raise(form.Buck3STBYDACslider, "OnScroll", new ScrollEventArgs(ScrollEventType.EndScroll, 10));
		// The byte goes from E5 to F5. 2.025 is 0.675 V times 3, which equals 1 + 1000/500 with
		// the default Buck3 resistors.
		Assert.Equal("F5", Read(0x0F));
		Assert.Equal("675", form.Buck3STBYVrefBox.Text);
		Assert.Equal("2.025", form.Buck3STBYSetBox.Text);
	}

	[Fact]
	public void HardResetWritesHRSTAndReadsTheStatus()
	{
		Start();
		// Presetting 55 lets the later 00 show that the reset wrote register 0x1E, and presetting
		// 0x15 gives the status read a known value.
		Write(0x1E, "55");
		Write(0x15, "0A");
		form.comHardReset.PerformClick();
		Assert.Equal("00", Read(0x1E));
		Assert.Equal("0A", form.IRQSTATBox.Text);
	}

	[Fact]
	public void ReadStatusShowsRegistersAndPowerGood()
	{
		Start();
		// With auto-update off the button is the only reader, so every box shows this single
		// readback.
		form.checkAutoUpdateStatus.Checked = false;
		Write(0x03, "C3");
		Write(0x14, "5A");
		Write(0x15, "21");
		Write(0x16, "F0");
		Write(0x17, "A5");
		form.commandStatusReadback.PerformClick();
		Assert.Equal("C3", form.BUCK3readBox.Text);
		Assert.Equal("5A", form.USERreadBox.Text);
		Assert.Equal("21", form.IRQSTATBox.Text);
		Assert.Equal("F0", form.PGSTATLBox.Text);
		Assert.Equal("A5", form.PGSTATRTBox.Text);
		// A5 is 1010 0101; the expected flags read from bit 7 down, in the order Buck1 to LDO4.
		Assert.Equal(new[] { true, false, true, false, false, true, false, true }, new[] {
			form.CheckPGSTATRTBuck1.Checked, form.CheckPGSTATRTBuck2.Checked, form.CheckPGSTATRTBuck3.Checked, form.CheckPGSTATRTBuck4.Checked,
			form.CheckPGSTATRTLDO1.Checked, form.CheckPGSTATRTLDO2.Checked, form.CheckPGSTATRTLDO3.Checked, form.CheckPGSTATRTLDO4.Checked });
	}

	[Fact]
	public void IRQBLowShowsAnInterrupt()
	{
		Start();
		form.checkAutoUpdateStatus.Checked = false;
		// A low IRQB turns the flag red and reads Interrupt; raising it again brings back No
		// Interrupt.
		SetIRQB(false);
		form.commandStatusReadback.PerformClick();
		Assert.Equal("Interrupt", form.InterruptFlag.Text);
		Assert.Equal(Color.Red, form.InterruptFlag.BackColor);
		SetIRQB(true);
		form.commandStatusReadback.PerformClick();
		Assert.Equal("No Interrupt", form.InterruptFlag.Text);
	}

	[Fact]
	public void ClearInterruptWritesCLIRQ()
	{
		Start();
		// The same preset-then-check pattern, here for the clear-interrupt register 0x1F.
		Write(0x1F, "55");
		form.comClearInterrupt.PerformClick();
		Assert.Equal("00", Read(0x1F));
	}

	[Fact]
	public void TimerReadsTheStatusOnlyWhileAutoUpdateIsOn()
	{
		Start();
		Write(0x05, "6B");
		// OnTick is raised directly rather than waiting for the timer. The second tick must leave
		// 6B shown even though register 0x05 now holds 11.
		Raise(form.Timer1, "OnTick", EventArgs.Empty);
		Assert.Equal("6B", form.LDOAreadBox.Text);
		form.checkAutoUpdateStatus.Checked = false;
		Write(0x05, "11");
		Raise(form.Timer1, "OnTick", EventArgs.Empty);
		Assert.Equal("6B", form.LDOAreadBox.Text);
	}
}
