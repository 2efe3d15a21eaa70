/*
 * Shows a transponder instrument in a borderless, always-on-top window, keeps it in step with
 * shared memory maps on a timer, and sends commands through InstrumentLink when the user turns the
 * code knobs, presses ident or moves the power switch. The constructor reads the command line,
 * picks the ini path and sets the remote endpoint before Load runs any ini read. Load finds the
 * named sliders, joints and groups in the widget, restores bezel, position and scale, opens the
 * memory maps, and only then starts the read timer. acPower and pwrON together decide whether
 * code, ident and external-button commands go out. mouseDown stops the timer from overwriting the
 * sliders while a knob is held.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net;
using PerpetuumSoft.Instrumentation.Model;
using Utility;

public sealed class InstrumentPanel : Form {
    /// <summary>
    /// Used together in indicatorWidget_MouseDown when the form is unlocked and the left button
    /// goes down outside both knobs and the ident area.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    [DllImport("user32.dll")]
	public static extern bool ReleaseCapture();

	#region DECS

    /// <summary>
    /// Element 0 is the program path, so the constructor's length test counts it along with the
    /// real arguments.
    /// </summary>
    public string[] commandLineArgs = Environment.GetCommandLineArgs();
	/// <summary>
	/// Scale relative to the 250 x 280 base size; 1 is the base size. The mouse wheel, the +/- keys
	/// and Reset Size change it, and svScale saves it under SECTION_XPDR.
	/// </summary>
	private double scaleFactorDouble = 1;
	/// <summary>
	/// While true, mouse-wheel zoom and dragging the window are refused. Set from the settings,
	/// from the saved ini value, or by the Locked menu item.
	/// </summary>
	private bool locked = false;
    private Slider sliderA = null;
    private Slider sliderB = null;
    private Slider sliderC = null;
    private Slider sliderD = null;
	private Slider sliderEnder = null;
    private Slider sliderIdentLightMode = null;
    private Slider sliderPowerMode = null;
	/// <summary>
	/// Knob joints whose radius grows by 1.3 while pressed; the paired sliders carry the knob
	/// position that is read for direction.
	/// </summary>
	private Joint jointDegrees = null;
	private Slider sliderDegrees = null;
	private Joint jointTens = null;
	private Slider sliderTens = null;
	private Group bezelGroup = null;
	/// <summary>
	/// Night-lighting groups; tmrDataRead_Tick shows one of them in the dark, depending on
	/// InstrumentSettings.instrumentLighting.
	/// </summary>
	private Group alt_highlight_group = null;
	private Group vfr_lowlight_group = null;
	private Group powerOffGroup = null;
    /// <summary>
    /// True from a mouse press until its release; while set, the timer does not copy radio data
    /// into the sliders.
    /// </summary>
    private bool mouseDown = false;
    /// <summary>
    /// Last knob positions seen, both starting at 0; comparing the new position with these gives
    /// the turn direction.
    /// </summary>
    private double prevCodeDegreesValue;
    private double prevCodeTensValue;
    /// <summary>
    /// acPower holds the last avionics power state passed to setPower; pwrON is false only while
    /// the power-mode slider is at 0.
    /// </summary>
    private bool acPower = true;
    private bool pwrON = true;
    /// <summary>
    /// Top position of the two knob sliders; a step straight between 0 and this value counts as a
    /// wrap, not a jump of four.
    /// </summary>
    private const double MAXVALUE = 4;

    private System.ComponentModel.IContainer components;
    private PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget indicatorWidget;
    private Timer tmrDataRead;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem lockedToolStripMenuItem;
    private ToolStripMenuItem showBezelToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem resetSizeToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem exitToolStripMenuItem;
    #endregion

	public InstrumentPanel()
	{
		InitializeComponent();
        // Twelve or more arguments means a launch with full settings: each panel and instrument
        // number gets its own ini file, the Exit item and its separator are hidden, and the
        // interface address is taken from the parsed settings.
        if (commandLineArgs.Length >= 12)
        {
        
            StartUp.parseCommandLine(commandLineArgs);
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "\\" + InstrumentSettings.panelName + "\\" + InstrumentSettings.instrumentNumber + "\\XpdrInstrument.ini";
            exitToolStripMenuItem.Visible = false;
            toolStripSeparator1.Visible = false;

            //settup transponder ACF
            InstrumentLink.remoteAddress = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            InstrumentLink.remotePort = InstrumentSettings.interfacePortNumber;
            InstrumentLink.remoteEndPoint = new IPEndPoint(InstrumentLink.remoteAddress, InstrumentLink.remotePort);

            // Load also clears ContextMenuStrip when lockInstrument is set, so a locked instrument
            // has no context menu at all.
            if (InstrumentSettings.lockInstrument)
            {
                indicatorWidget.ContextMenu = null;
                locked = true;
            }
        }
        else
        {
            //Default case for debugging.
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "XpdrInstrument.ini";
	        // Without arguments, InstrumentLink keeps whatever address and port it already holds.
	        InstrumentLink.remoteEndPoint = new IPEndPoint(InstrumentLink.remoteAddress, InstrumentLink.remotePort);
        
        }

        // Unlicensed copies hide the widget when the first tick comes, 10 minutes after start;
        // later ticks only hide it again.
        if (InstrumentSettings.instrumentLicensed == false)
        {
            Timer stopTimer = new Timer();
            stopTimer.Tick += new EventHandler(stopTimer_Tick);
            stopTimer.Interval = 1000 * 60 * 10; // 10 minutes
            stopTimer.Enabled = true;
        
        }
        // The wheel handler is attached to the widget here rather than in InitializeComponent.
        indicatorWidget.MouseWheel += new MouseEventHandler(InstrumentPanel_MouseWheel);
	}
    void stopTimer_Tick(object sender, EventArgs e)
    {
        this.indicatorWidget.Visible = false;
    }

	/// <summary>Sets Size of Instrument</summary>
	/// <param name="Factor">Factor to scale instrument</param>
	private void setSize(double Factor)
	{
		// Rounded base size times the factor; for example 1.2 gives 300 x 336. The widget takes
		// the whole form and ZoomScale scales its drawing to match.
		this.Size = new Size((int)System.Math.Round(250 * Factor), (int)System.Math.Round(280 * Factor));
		this.indicatorWidget.Size = this.Size;
		this.indicatorWidget.ZoomScale = Factor;
	}
	
    private void InstrumentPanel_MouseWheel(Object sender, MouseEventArgs e)
    {
        if (!locked)
        {
            // A standard wheel notch has a Delta of 120, so one notch changes the scale by 120 /
            // 1000 / 16 = 0.0075, the same step as the + and - keys. Nothing sets a lower limit.
            double zoomFactor = e.Delta / 1000.0 / 16.0;
            scaleFactorDouble += zoomFactor;
            setSize(scaleFactorDouble);
            svScale();
        }
    }

    private void InstrumentPanel_KeyDown(object sender, KeyEventArgs e)
    {
        // Only the numeric keypad Add and Subtract keys change the scale; any other key adds 0 but
        // still resizes and saves.
        double zoomFactor = 0;
        if (e.KeyCode == Keys.Add)
            zoomFactor = .0075;
        else if (e.KeyCode == Keys.Subtract)
            zoomFactor = -.0075;
        scaleFactorDouble += zoomFactor;
        setSize(scaleFactorDouble);
        svScale();
    }

	private void svScale()
	{
		// The position is saved relative to the origin of the screen the form is on, together with
		// that screen's index, so that getPosition can rebuild it on the same screen.
		Screen screen = Screen.FromControl(this);
		int screenNumber = Array.IndexOf(Screen.AllScreens, screen);
		int screenX = screen.Bounds.X;
		int screenY = screen.Bounds.Y;
		int xPosition = this.Location.X - screenX;
		int yPosition = this.Location.Y - screenY;
		IniFiles.WriteInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_NUMBER_KEY, screenNumber.ToString());
		IniFiles.WriteInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_X_KEY, xPosition.ToString());
		IniFiles.WriteInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_Y_KEY, yPosition.ToString());
		IniFiles.WriteInstrumentIni(Constants.SECTION_VALUES, Constants.INSTRUMENT_LOCKED_KEY, this.lockedToolStripMenuItem.Checked.ToString());
		IniFiles.WriteInstrumentIni(Constants.SECTION_XPDR, Constants.SCALE_FACTOR_KEY, this.scaleFactorDouble.ToString());
	}

	private void getPosition()
    {
        // Position, lock and scale are restored only when a saved X position exists; otherwise the
        // defaults stay and only the size is applied.
        if (IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_X_KEY) != null)
        {
            int screenNumber = 0;
            if (IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_NUMBER_KEY) != null)
            {
                screenNumber = int.Parse(IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_NUMBER_KEY));
            }
            // A saved screen index beyond the current screens falls back to the primary list
            // entry; for example index 2 with one monitor becomes 0.
            if (screenNumber > Screen.AllScreens.Count() - 1) { screenNumber = 0; }
            Screen screen = Screen.AllScreens[screenNumber];
            int screenX = screen.Bounds.X;
            int screenY = screen.Bounds.Y;

            // Turns the saved offset back into desktop coordinates; for example a screen at X =
            // 1920 and a saved X of 100 gives 2020.
            int xPosition = int.Parse(IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_X_KEY)) + screenX;
            int yPosition = int.Parse(IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.SCREEN_Y_KEY)) + screenY;
            this.Location = new Point(xPosition, yPosition);

            if (IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.INSTRUMENT_LOCKED_KEY) != null)
            {
                // The settings lock wins: when lockInstrument is true, a saved "False" still
                // leaves the form locked.
                this.locked = bool.Parse(IniFiles.ReadInstrumentIni(Constants.SECTION_VALUES, Constants.INSTRUMENT_LOCKED_KEY)) || InstrumentSettings.lockInstrument;

            }
            else
            {
                this.locked = InstrumentSettings.lockInstrument;
            }

            // Setting Checked raises CheckedChanged, which disables Reset Size while locked.
            this.lockedToolStripMenuItem.Checked = this.locked;

            if (IniFiles.ReadInstrumentIni(Constants.SECTION_XPDR, Constants.SCALE_FACTOR_KEY) != null)
            {
                scaleFactorDouble = double.Parse(IniFiles.ReadInstrumentIni(Constants.SECTION_XPDR, Constants.SCALE_FACTOR_KEY));
            }
        }

        // Runs in both cases, so a first start still gets the 250 x 280 base size.
        setSize(scaleFactorDouble);
    }

    private void getReadSpeed()
    {
    }

	private void InstrumentPanel_Load(object sender, EventArgs e)
	{
        // GetObject looks up widget elements by name and the as cast yields null when an element
        // is absent or of another type; the handler hookups below dereference the results
        // directly.
        sliderA = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_A) as Slider;
        sliderB = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_B) as Slider;
        sliderC = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_C) as Slider;
        sliderD = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_D) as Slider;
		sliderEnder = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_ENDER) as Slider;
        sliderIdentLightMode = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_IDENTLIGHTMODE) as Slider;
        sliderPowerMode = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_POWERMODE) as Slider;
        // powerOffGroup is the overlay setPower shows while the unit is unpowered or switched off.
        powerOffGroup = indicatorWidget.Instrument.GetObject(Constants.XPDR_GROUP_VFRHIGHLIGHT) as Group;
		jointDegrees = indicatorWidget.Instrument.GetObject(Constants.XPDR_JOINT_DEGREES) as Joint;
		sliderDegrees = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_DEGREES) as Slider;
		jointTens = indicatorWidget.Instrument.GetObject(Constants.XPDR_JOINT_TENS) as Joint;
		sliderTens = indicatorWidget.Instrument.GetObject(Constants.XPDR_SLIDER_TENS) as Slider;
		sliderDegrees.ValueChanged += new global::PerpetuumSoft.Framework.Model.PropertyEventHandler(sliderDegrees_ValueChanged);
		sliderTens.ValueChanged += new global::PerpetuumSoft.Framework.Model.PropertyEventHandler(sliderTens_ValueChanged);

        sliderPowerMode.ValueChanged += new global::PerpetuumSoft.Framework.Model.PropertyEventHandler(sliderPowerMode_ValueChanged);


        // bezelGroup must be set before showBezel runs below, and powerOffGroup before setPower.
        bezelGroup = indicatorWidget.Instrument.GetObject(Constants.XPDR_GROUP_ALTLOWLIGHT) as Group;
        alt_highlight_group = indicatorWidget.Instrument.GetObject(Constants.XPDR_GROUP_ALTHIGHLIGHT) as Group;
        vfr_lowlight_group = indicatorWidget.Instrument.GetObject(Constants.XPDR_GROUP_VFRLOWLIGHT) as Group;
		// Both night groups start hidden; the timer decides later whether one of them shows.
		alt_highlight_group.Visible = false;
		vfr_lowlight_group.Visible = false;
		
        // showBezel and getPosition read the ini, and initializeMemoryMaps must finish before the
        // timer is enabled because every tick reads the maps.
        showBezel();
		getReadSpeed();
		getPosition();
        initializeMemoryMaps();
        if (InstrumentSettings.lockInstrument)
        {
            indicatorWidget.ContextMenuStrip = null;
        }

		// Timer.Interval is in milliseconds, so valueReadInterval sets how often the maps are
		// polled.
		tmrDataRead.Interval = InstrumentSettings.valueReadInterval;
		tmrDataRead.Enabled = true;

		// Starts with the power-off overlay shown until the first tick reports avionics power.
		setPower(false);
    }

    /// <summary>
    /// Slider positions 0 to 3 send OFF, ALT, STANDBY and TEST. Only 0 clears pwrON, and any other
    /// value sends nothing but still re-applies the overlay.
    /// </summary>
    private void sliderPowerMode_ValueChanged(object sender, EventArgs e)
    {
        if (sliderPowerMode.Value == 0)
        {
            InstrumentLink.SendAcfCommand(Constants.COMMAND_OFF);
            pwrON = false;
        }
        else if (sliderPowerMode.Value == 1)
        {
            InstrumentLink.SendAcfCommand(Constants.COMMAND_ALT);
            pwrON = true;
        }
        else if (sliderPowerMode.Value == 2)
        {
            InstrumentLink.SendAcfCommand(Constants.COMMAND_STANDBY);
            pwrON = true;
        }
        else if (sliderPowerMode.Value == 3)
        {
            InstrumentLink.SendAcfCommand(Constants.COMMAND_TEST);
            pwrON = true;
        }
        // Re-applies the last known avionics power so that the overlay follows the new pwrON at
        // once.
        setPower(acPower);
    }

    /// <summary>
    /// Direction comes from the knob slider: for example 3 to 4 is up, 0 to 4 is down across the
    /// wrap, and 4 to 0 is up. An unchanged value gives NONE, and the pair is written back as it
    /// was.
    /// </summary>
    private void sliderDegrees_ValueChanged(object sender, EventArgs e)
    {
        double currentCodeDegreesValue = sliderDegrees.Value;
        string command = Constants.NONE;

        if (currentCodeDegreesValue == MAXVALUE && prevCodeDegreesValue == 0)
        {
            command = Constants.DECREMENT_LEFT;

        }
        else if (currentCodeDegreesValue == 0 && prevCodeDegreesValue == MAXVALUE)
        {
            command = Constants.INCREMENT_LEFT;
        }
        else if (prevCodeDegreesValue > currentCodeDegreesValue)
        {
            command = Constants.DECREMENT_LEFT;
        }
        else if (prevCodeDegreesValue < currentCodeDegreesValue)
        {
            command = Constants.INCREMENT_LEFT;
        }
        prevCodeDegreesValue = currentCodeDegreesValue;
        // This relies on each digit slider printing as exactly one character. The first two
        // characters are the left digit pair, for example 1,2,0,0 gives "1200", then "12", and one
        // step down gives 11. Each digit runs from 0 to 7, so 10 steps down to 07 and 07 up
        // to 10. The pair wraps from 0 to 77 and from 77 to 0.
        string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(0, 2);
        int codePair = Convert.ToInt32(strCodePair);
        if (command == Constants.DECREMENT_LEFT)
        {

            if (codePair > 0)
            {
                codePair -= codePair % 10 == 0 ? 3 : 1;
            }else if (codePair == 0)
            {
                codePair = 77;
            }
        }
        else if (command == Constants.INCREMENT_LEFT)
        {
            if (codePair < 77)
            {
                codePair += codePair % 10 == 7 ? 3 : 1;
            }
            else if (codePair == 77)
            {
                codePair = 0;
            }
        }

        // The two Substring calls need at least two characters, so ZERO_FORMAT must pad values
        // below 10, such as 7 to "07". The new digits only change the display; the code is sent on
        // mouse-up.
        strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
        sliderA.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
        sliderB.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
    }

    /// <summary>
    /// Same stepping as the left knob, applied to the last two digits and sliders C and D; for
    /// example 1277 turned up wraps the pair to 00 and shows 1200.
    /// </summary>
    private void sliderTens_ValueChanged(object sender, EventArgs e)
	{
		double currentCodeTensValue = sliderTens.Value;
		string command = Constants.NONE;

		if(currentCodeTensValue == MAXVALUE && prevCodeTensValue == 0)
		{
			command = Constants.DECREMENT_RIGHT;

		}
		else if (currentCodeTensValue == 0 && prevCodeTensValue == MAXVALUE)
		{
			command = Constants.INCREMENT_RIGHT;
		}
		else if (prevCodeTensValue > currentCodeTensValue )
		{
			 command = Constants.DECREMENT_RIGHT;
		}
		else if (prevCodeTensValue < currentCodeTensValue)
		{
            command = Constants.INCREMENT_RIGHT;
		}
		prevCodeTensValue = currentCodeTensValue;

        string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(2, 2);
        int codePair = Convert.ToInt32(strCodePair);
        if (command == Constants.DECREMENT_RIGHT)
        {

            if (codePair > 0)
            {
                codePair -= codePair % 10 == 0 ? 3 : 1;
            }
            else if (codePair == 0)
            {
                codePair = 77;
            }
        }
        else if (command == Constants.INCREMENT_RIGHT)
        {
            if (codePair < 77)
            {
                codePair += codePair % 10 == 7 ? 3 : 1;
            }
            else if (codePair == 77)
            {
                codePair = 0;
            }
        }

        strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
        sliderC.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
        sliderD.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
    }

    /// <summary>
    /// The overlay is hidden only when avionics power is on and the switch is not at OFF. state is
    /// stored even while the switch is off, so turning the switch on later can clear the overlay.
    /// </summary>
    private void setPower(bool state)
	{
        if (state && pwrON)
        {
            powerOffGroup.Visible = false;
        }
        else
        {
            powerOffGroup.Visible = true;
        }
        acPower = state;
	}


	/// <summary>
	/// A saved ini value overrides InstrumentSettings.showBezel, and the menu check marks that an
	/// override exists. The menu text always offers the opposite of the current visibility.
	/// </summary>
	private void showBezel()
	{
        if (IniFiles.ReadInstrumentIni(Constants.SECTION_BEZEL, Constants.BEZEL_SHOW_KEY) != null)
        {
            bezelGroup.Visible = Convert.ToBoolean(IniFiles.ReadInstrumentIni(Constants.SECTION_BEZEL, Constants.BEZEL_SHOW_KEY));
            if (!bezelGroup.Visible)
            {
                showBezelToolStripMenuItem.Text = Constants.SHOW_BEZEL_TEXT;
            }
            else
            {
                showBezelToolStripMenuItem.Text = Constants.HIDE_BEZEL_TEXT;
            }
            showBezelToolStripMenuItem.Checked = true;

        }
        else
        {
            bezelGroup.Visible = InstrumentSettings.showBezel;
            if (bezelGroup.Visible)
            {
                showBezelToolStripMenuItem.Text = Constants.HIDE_BEZEL_TEXT;
            }
            else
            {
                showBezelToolStripMenuItem.Text = Constants.SHOW_BEZEL_TEXT;
            }
            showBezelToolStripMenuItem.Checked = false;
        }
        // Recalculate makes the widget take up the new group visibility.
        indicatorWidget.Instrument.Recalculate();

    }


    /// <summary>
    /// Each map is opened or created and then initialized; tmrDataRead_Tick reads three of them and
    /// polls ButtonData for presses.
    /// </summary>
    private void initializeMemoryMaps()
    {
        MemoryMap.AcfSystemsData.openOrCreate();
        MemoryMap.AcfSystemsData.initialize();

        MemoryMap.EnviroData.openOrCreate();
        MemoryMap.EnviroData.initialize();

        MemoryMap.RadioData.openOrCreate();
        MemoryMap.RadioData.initialize();

        MemoryMap.ButtonData.openOrCreate();
        MemoryMap.ButtonData.initialize();
        
    }

    /// <summary>
    /// mouseDown is set for every button, so any press pauses the timer's slider updates until
    /// release.
    /// </summary>
    private void indicatorWidget_MouseDown(object sender, MouseEventArgs e)
    {
        mouseDown = true;
        Element element = indicatorWidget.GetElementAt(e.X, e.Y);
        if (string.Compare(element.Name, Constants.XPDR_JOINT_DEGREES) != 0
            && string.Compare(element.Name, Constants.XPDR_JOINT_TENS) != 0
            && string.Compare(element.Name, Constants.XPDR_GROUP_IDENT) != 0)
        {
            if(e.Button == MouseButtons.Left)
            {
                if (locked)
                {
                    Cursor.Current = Cursors.No;
                }
                else
                {
                    Cursor.Current = Cursors.Hand;
                    ReleaseCapture();
                    // Hands the left-button press on an unlocked form to Windows, after releasing
                    // mouse capture, so that the window moves.
                    SendMessage(this.Handle, 0xA1, 0x2, 0);
                }
            }
        }
        else {
            if (string.Compare(element.Name, Constants.XPDR_JOINT_DEGREES) == 0)
            {
                // The knob grows only from its rest radius (125, or 87.5 for tens), so repeated
                // presses do not enlarge it again; 125 becomes 162.5 and 87.5 becomes 113.75.
                if (jointDegrees.Radius == 125)
                {
                    jointDegrees.Radius = jointDegrees.Radius * 1.3;
                }
            }
            else if (string.Compare(element.Name, Constants.XPDR_JOINT_TENS) == 0)
            {
                if (jointTens.Radius == 87.5)
                {
                    jointTens.Radius = jointTens.Radius * 1.3;
                }
            }
            else if (string.Compare(element.Name, Constants.XPDR_GROUP_IDENT) == 0 && acPower && pwrON)
            {
                InstrumentLink.SendAcfCommand("ident");
            }
        }
    }

	private string updateNeedle(double i)
	{
		return i.ToString();
	}

	private void indicatorWidget_MouseUp(object sender, MouseEventArgs e)
	{
        // Divides by the same 1.3 used on press to bring an enlarged knob back toward its rest
        // radius.
        if (jointDegrees.Radius != 125)
		{
            jointDegrees.Radius = jointDegrees.Radius / 1.3;
		}
        if (jointTens.Radius != 87.5)
		{
            jointTens.Radius = jointTens.Radius / 1.3;
		}
         Cursor.Current = Cursors.Default;
        mouseDown = false;
		// Sends the shown code on every release, including releases after a window drag or a right
		// click; sendCode itself checks power.
		sendCode();
	}

	private void lockedToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// With CheckOnClick set, Checked has already toggled when Click runs, so the new state is
		// both saved and applied.
		IniFiles.WriteInstrumentIni(Constants.SECTION_VALUES, Constants.INSTRUMENT_LOCKED_KEY, lockedToolStripMenuItem.Checked.ToString());
		this.locked = lockedToolStripMenuItem.Checked;
	}

	/// <summary>
	/// Shorter codes are padded on the left with zero digits; for example XPNDR 42 gives 0, 0, 4,
	/// 2. Lengths 0 or above 4 leave the sliders as they are. A non-digit makes double.Parse throw,
	/// and the tick handler that calls this catches it.
	/// </summary>
	private void setCode(string newCode)
	{
        if (newCode.Length == 4)
        {
            sliderA.Value = double.Parse(newCode.Substring(0, 1));
            sliderB.Value = double.Parse(newCode.Substring(1, 1));
            sliderC.Value = double.Parse(newCode.Substring(2, 1));
            sliderD.Value = double.Parse(newCode.Substring(3, 1));
        }
        else if (newCode.Length == 3)
        {
            sliderA.Value = 0;
            sliderB.Value = double.Parse(newCode.Substring(0, 1));
            sliderC.Value = double.Parse(newCode.Substring(1, 1));
            sliderD.Value = double.Parse(newCode.Substring(2, 1));
        }
        else if (newCode.Length == 2)
        {
            sliderA.Value = 0;
            sliderB.Value = 0;
            sliderC.Value = double.Parse(newCode.Substring(0, 1));
            sliderD.Value = double.Parse(newCode.Substring(1, 1));
        }
        else if (newCode.Length == 1)
        {
            sliderA.Value = 0;
            sliderB.Value = 0;
            sliderC.Value = 0;
            sliderD.Value = double.Parse(newCode.Substring(0, 1));
        }
	}

    /// <summary>
    /// The four digit values are joined and added after the squawk prefix; for example digits 1, 2,
    /// 0, 0 send COMMAND_SQUAWK + "1200".
    /// </summary>
    private void sendCode()
    {
        if (acPower && pwrON)
        {
            string code = sliderA.Value.ToString();
            code += sliderB.Value.ToString();
            code += sliderC.Value.ToString();
            code += sliderD.Value.ToString();
            InstrumentLink.SendAcfCommand(Constants.COMMAND_SQUAWK + code);
        }
    }

	private void resetSizeToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// Not saved here; svScale saves the scale the next time the form is deactivated. The item
		// is disabled while locked.
		scaleFactorDouble = 1;
		setSize(scaleFactorDouble);
	}

	private void lockedToolStripMenu_CheckedChanged(object sender, EventArgs e)
	{
        if (lockedToolStripMenuItem.Checked)
        {
            resetSizeToolStripMenuItem.Enabled = false;
        }
        else
        {
            resetSizeToolStripMenuItem.Enabled = true;
        }
	}

	private void exitToolStripMenuItem_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	/// <summary>
	/// CheckOnClick has already flipped Checked. A newly checked item stores the opposite of the
	/// current visibility as an override; a newly unchecked item passes a null key and value, after
	/// which showBezel uses the settings default if the key is gone. Clicking therefore moves
	/// between the override and the default.
	/// </summary>
	private void bezelShow_Click(object sender, EventArgs e)
	{
        if (showBezelToolStripMenuItem.Checked && showBezelToolStripMenuItem.Text == Constants.HIDE_BEZEL_TEXT)
        {
            IniFiles.WriteInstrumentIni(Constants.SECTION_BEZEL, Constants.BEZEL_SHOW_KEY, false.ToString());
        }
        else if (showBezelToolStripMenuItem.Checked && showBezelToolStripMenuItem.Text == Constants.SHOW_BEZEL_TEXT)
        {
            IniFiles.WriteInstrumentIni(Constants.SECTION_BEZEL, Constants.BEZEL_SHOW_KEY, true.ToString());
        }
        else
        {
            IniFiles.WriteInstrumentIni(Constants.SECTION_BEZEL, null, null);
        }
		showBezel();
	}

	private void tmrDataRead_Tick(object sender, EventArgs e)
	{
        try
        {
            MemoryMap.EnviroData.read();
            MemoryMap.AcfSystemsData.read();
            MemoryMap.RadioData.read();

            // acPower here still holds the previous tick's value, because setPower runs after this
            // block.
            if (acPower && !mouseDown)
            {
                sliderEnder.Value = MemoryMap.RadioData.data.XIDNT;
                sliderIdentLightMode.Value = MemoryMap.RadioData.data.XLIGHT;
                sliderPowerMode.Value = MemoryMap.RadioData.data.XPMODE;
                setCode(MemoryMap.RadioData.data.XPNDR.ToString());
            }

            setPower(MemoryMap.AcfSystemsData.data.AvionicsPowerOn > 0);
            // Only these button IDs are handled and cleared; any other pressed ID stays in
            // ButtonData.
            string[] acceptedIDs = {Constants.XPDR_SYS_LTS, Constants.XPDR_OUTER_LOCK, Constants.XPDR_ENDER_LOCK, Constants.XPDR_SLIDER_A_LOCK, Constants.XPDR_SLIDER_B_LOCK,
                                                                     Constants.XPDR_SLIDER_C_LOCK, Constants.XPDR_SLIDER_D_LOCK, Constants.XPDR_PWR_LOCK, Constants.XPDR_IDENT_LOCK}; 
            
            MemoryMap.ButtonData.getButtonPress();
            // Each accepted press is handled once and then removed, so the next tick does not
            // repeat it.
            if (acceptedIDs.Contains(MemoryMap.ButtonData.data.ButtonPressed))
            {
                ACFButtonDisplayListener(MemoryMap.ButtonData.data.ButtonPressed);
                MemoryMap.ButtonData.removeButtonPress();

            }


            // List of Elements to change Visable property with a Modular Switch depending on daylight sensor value.
            if (InstrumentSettings.instrumentLighting == Constants.NVG_MODULAR_SWITCH)
            {
                alt_highlight_group.Visible = (MemoryMap.EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode == true);
            }
            else if (InstrumentSettings.instrumentLighting == Constants.NVG_FILTERS)
            {
                vfr_lowlight_group.Visible = (MemoryMap.EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode == true);
            }
        }
        catch
        {
        }

    }

	/// <summary>
	/// Saves screen, position, lock state and scale each time the form loses activation.
	/// </summary>
	private void InstrumentPanel_Deactivate(object sender, EventArgs e)
	{
		svScale();
	}

    private void indicatorWidget_MouseMove(object sender, MouseEventArgs e)
    {
        Element element = indicatorWidget.GetElementAt(e.X, e.Y);
        // The hand cursor marks the same three elements that indicatorWidget_MouseDown treats as
        // controls and not as drag areas.
        if (string.Compare(element.Name, Constants.XPDR_JOINT_DEGREES) == 0
            || string.Compare(element.Name, Constants.XPDR_JOINT_TENS) == 0 
            || string.Compare(element.Name, Constants.XPDR_GROUP_IDENT) == 0)
        {
            this.Cursor = Cursors.Hand;
        } else
        {           
            this.Cursor = Cursors.Default;
        } 
    }

    /// <summary>
    /// Handles the ACF command buttons pressed on an external display.
    /// </summary>
    private void ACFButtonDisplayListener(string idString)
    {
        // Every external command needs both avionics power and the power switch on. The four code
        // branches repeat the knob arithmetic for one step in a fixed direction: B_LOCK moves the
        // left pair up, C_LOCK the left pair down, D_LOCK the right pair up and PWR_LOCK the right
        // pair down.
        if (acPower && pwrON)
        {
            if (idString == Constants.XPDR_SYS_LTS)
            {
                InstrumentLink.SendAcfCommand(Constants.COMMAND_TEST);
            }
            else if (idString == Constants.XPDR_OUTER_LOCK)
            {
                InstrumentLink.SendAcfCommand(Constants.COMMAND_STANDBY);

            }
            else if (idString == Constants.XPDR_ENDER_LOCK)
            {
                InstrumentLink.SendAcfCommand(Constants.COMMAND_ALT);
            }
            else if (idString == Constants.XPDR_SLIDER_A_LOCK)
            {
                InstrumentLink.SendAcfCommand(Constants.COMMAND_OFF);
            }
            else if (idString == Constants.XPDR_IDENT_LOCK)
            {
                InstrumentLink.SendAcfCommand("ident");
            }
            else if (idString == Constants.XPDR_SLIDER_B_LOCK)
            {
                string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(0, 2);
                int codePair = Convert.ToInt32(strCodePair);
                if (codePair < 77)
                {
                    codePair += codePair % 10 == 7 ? 3 : 1;
                }
                else if (codePair == 77)
                {
                    codePair = 0;
                }

                strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
                sliderA.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
                sliderB.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
            }
            else if (idString == Constants.XPDR_SLIDER_C_LOCK)
            {
                string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(0, 2);
                int codePair = Convert.ToInt32(strCodePair);
                if (codePair > 0)
                {
                    codePair -= codePair % 10 == 0 ? 3 : 1;
                }
                else if (codePair == 0)
                {
                    codePair = 77;
                }

                strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
                sliderA.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
                sliderB.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
            }
            else if (idString == Constants.XPDR_SLIDER_D_LOCK)
            {
                string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(2, 2);
                int codePair = Convert.ToInt32(strCodePair);
                if (codePair < 77)
                {
                    codePair += codePair % 10 == 7 ? 3 : 1;
                }
                else if (codePair == 77)
                {
                    codePair = 0;
                }

                strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
                sliderC.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
                sliderD.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
            }
            else if (idString == Constants.XPDR_PWR_LOCK)
            {
                string strCodePair = (sliderA.Value.ToString() + sliderB.Value.ToString() + sliderC.Value.ToString() + sliderD.Value.ToString()).Substring(2, 2);
                int codePair = Convert.ToInt32(strCodePair);
                if (codePair > 0)
                {
                    codePair -= codePair % 10 == 0 ? 3 : 1;
                }
                else if (codePair == 0)
                {
                    codePair = 77;
                }

                strCodePair = codePair.ToString(Constants.ZERO_FORMAT);
                sliderC.Value = Convert.ToDouble(strCodePair.Substring(0, 1));
                sliderD.Value = Convert.ToDouble(strCodePair.Substring(1, 1));
          
            }
        }
    }

    /// <summary>
    /// Disposes the components container, which owns the context menu and the read timer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// TransparencyKey equals BackColor, so the form background is transparent and only the
    /// instrument shows. MouseDown and KeyDown are wired to both the form and the widget.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentPanel));
        this.indicatorWidget = new PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget();
        this.contextMenuStrip1 = new ContextMenuStrip(this.components);
        this.lockedToolStripMenuItem = new ToolStripMenuItem();
        this.showBezelToolStripMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator2 = new ToolStripSeparator();
        this.resetSizeToolStripMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator1 = new ToolStripSeparator();
        this.exitToolStripMenuItem = new ToolStripMenuItem();
        this.tmrDataRead = new Timer(this.components);
        this.contextMenuStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // indicatorWidget
        // 
        this.indicatorWidget.AutoValidate = AutoValidate.EnablePreventFocusChange;
        this.indicatorWidget.ContextMenuStrip = this.contextMenuStrip1;
        this.indicatorWidget.Cursor = Cursors.Default;
        this.indicatorWidget.HideFocusRectangle = true;
        this.indicatorWidget.InstrumentationStream = resources.GetString("indicatorWidget.InstrumentationStream");
        this.indicatorWidget.Location = new System.Drawing.Point(0, 0);
        this.indicatorWidget.Maximum = 0D;
        this.indicatorWidget.Minimum = 0D;
        this.indicatorWidget.Name = "indicatorWidget";
        this.indicatorWidget.Size = new System.Drawing.Size(250, 280);
        this.indicatorWidget.TabIndex = 2;
        this.indicatorWidget.KeyDown += new KeyEventHandler(this.InstrumentPanel_KeyDown);
        this.indicatorWidget.MouseDown += new MouseEventHandler(this.indicatorWidget_MouseDown);
        this.indicatorWidget.MouseMove += new MouseEventHandler(this.indicatorWidget_MouseMove);
        this.indicatorWidget.MouseUp += new MouseEventHandler(this.indicatorWidget_MouseUp);
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip1.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.lockedToolStripMenuItem,
            this.showBezelToolStripMenuItem,
            this.toolStripSeparator2,
            this.resetSizeToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.Size = new System.Drawing.Size(186, 104);
        // 
        // lockedToolStripMenuItem
        // 
        this.lockedToolStripMenuItem.CheckOnClick = true;
        this.lockedToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lockedToolStripMenuItem.Image")));
        this.lockedToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lockedToolStripMenuItem.Name = "lockedToolStripMenuItem";
        this.lockedToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.lockedToolStripMenuItem.Text = "Locked";
        this.lockedToolStripMenuItem.ToolTipText = "Lock the instrument position";
        this.lockedToolStripMenuItem.CheckedChanged += new EventHandler(this.lockedToolStripMenu_CheckedChanged);
        this.lockedToolStripMenuItem.Click += new EventHandler(this.lockedToolStripMenuItem_Click);
        // 
        // showBezelToolStripMenuItem
        // 
        this.showBezelToolStripMenuItem.CheckOnClick = true;
        this.showBezelToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showBezelToolStripMenuItem.Image")));
        this.showBezelToolStripMenuItem.Name = "showBezelToolStripMenuItem";
        this.showBezelToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.showBezelToolStripMenuItem.Text = Constants.SHOW_BEZEL_TEXT;
        this.showBezelToolStripMenuItem.Click += new EventHandler(this.bezelShow_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
        // 
        // resetSizeToolStripMenuItem
        // 
        this.resetSizeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("resetSizeToolStripMenuItem.Image")));
        this.resetSizeToolStripMenuItem.Name = "resetSizeToolStripMenuItem";
        this.resetSizeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.resetSizeToolStripMenuItem.Text = "Reset Size";
        this.resetSizeToolStripMenuItem.Click += new EventHandler(this.resetSizeToolStripMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
        // 
        // exitToolStripMenuItem
        // 
        this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
        this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        this.exitToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.exitToolStripMenuItem.Text = "Exit";
        this.exitToolStripMenuItem.ToolTipText = "Close the instrument";
        this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
        // 
        // tmrDataRead
        // 
        this.tmrDataRead.Tick += new EventHandler(this.tmrDataRead_Tick);
        // 
        // InstrumentPanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.DarkSlateGray;
        this.ClientSize = new System.Drawing.Size(250, 280);
        this.ControlBox = false;
        this.Controls.Add(this.indicatorWidget);
        this.DoubleBuffered = true;
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "InstrumentPanel";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.TopMost = true;
        this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
        this.Deactivate += new EventHandler(this.InstrumentPanel_Deactivate);
        this.Load += new EventHandler(this.InstrumentPanel_Load);
        this.KeyDown += new KeyEventHandler(this.InstrumentPanel_KeyDown);
        this.MouseDown += new MouseEventHandler(this.indicatorWidget_MouseDown);
        this.contextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
