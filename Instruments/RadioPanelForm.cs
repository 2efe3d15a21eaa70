/*
 * Draws a gauge that shows an active and a standby frequency, using an IndicatorWidget scene in a
 * borderless top-most window. It keeps the display in step with shared memory and sends knob, swap
 * and selector changes to a simulator as UDP text messages. The constructor picks the ini file and
 * UDP endpoint, either from a command line of twelve or more entries or from defaults. Load then
 * binds scene objects and handlers, applies the bezel, options and saved window placement, opens
 * the memory maps and starts timer1. Each tick reads shared memory, copies the frequencies unless
 * a mouse press is in progress, updates power, handles queued panel button names and sets night
 * lighting. Every standby edit treats the value as four digits: a high pair cycling 02..17 and a
 * low pair cycling 00..99.
 */
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Utility;

/// <summary>
/// timer1 and trialTimer are Windows Forms timers, so ticks, mouse handlers and menu clicks all run
/// on the UI thread and never overlap while they share powerOn, mouseDown, strSimulator and the
/// slider values.
/// </summary>
public sealed class RadioPanelForm : Form
{
    /// <summary>
    /// ADF_Collins_MouseDown uses these two imports together: it releases mouse capture, then sends
    /// a message to this form's own handle when a left press lands outside the knobs and the arrow.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    public static extern bool ReleaseCapture();

    /// <summary>
    /// The constructor treats twelve or more entries as a launch with settings and passes the whole
    /// array to StartUp.parseCommandLine.
    /// </summary>
    public string[] CommandLineArgs = Environment.GetCommandLineArgs();
    /// <summary>
    /// Set from lockInstrument, the ini DisableDrag entry or the menu item; when true, left-button
    /// drags and mouse-wheel scaling are refused, but keypad scaling is not.
    /// </summary>
    private bool blnDisableDrag = false;
    /// <summary>
    /// Zoom factor where 1 means a 250 x 280 window; changed by the wheel, the keypad, the ini
    /// ScaleValue entry and the restore menu item.
    /// </summary>
    private double dblScale = 1;
    Slider adfActive;
    Slider adfStandby;
    Slider freqSelector;
    /// <summary>
    /// Only 1 or 2 have any effect: it picks the ADF1 or ADF2 shared-memory pair in timer1_Tick and
    /// the set of button names panelButtonPressed accepts; loaded from ini ADF_Gauge.
    /// </summary>
    int iAdfNumber = 1;
    /// <summary>
    /// Maximum given to both knob scales by readOptions; defaults to 4 when ini Largest_Gauge is
    /// absent.
    /// </summary>
    int iLargestValue = 4;
    /// <summary>
    /// While true, timer1_Tick leaves the sliders alone, so values being edited or swapped are not
    /// overwritten from shared memory; set on every press and cleared on mouse up or after a swap.
    /// </summary>
    private bool mouseDown = false;
    Joint smallKnobJoint;
    Slider smallKnobSlider;
    Joint largeKnobJoint;
    Slider largeKnobSlider;
    Group objBezel;
    Group grpLightingLeft;
    Group grpPowerOff;
    Group objOffLighting;
    /// <summary>
    /// Taken from the small scale's maximum; both knob handlers compare against it to spot a wrap
    /// between the top value and 0.
    /// </summary>
    private double scaleMaximum = 0;
    /// <summary>
    /// Last seen knob positions; each handler compares the new position with its own stored value
    /// to find the turn direction.
    /// </summary>
    private double oldSmallKnobValue = 0;
    private double oldLargeKnobValue = 0;
    /// <summary>
    /// Refreshed every tick from AvionicsPowerOn; when false, sendStandby and sendActiveAndStandby
    /// send nothing and panelButtonPressed ignores buttons.
    /// </summary>
    private bool powerOn = true;
    /// <summary>
    /// False only when the selector sits at position 0; Power reads it to decide whether the right
    /// lighting group shows.
    /// </summary>
    private bool stbyOn = true;
    /// <summary>
    /// Copied from MiscData on each tick and used to pick value scaling and send format; until the
    /// first good tick it is empty, so sends use the plain "0000" branch.
    /// </summary>
    private string strSimulator = string.Empty;
    private IContainer components;
    private IndicatorWidget indicatorWidget1;
    private Timer timer1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem dpDisableDragging;
    private ToolStripMenuItem dpDisplayPanel;
    private ToolStripMenuItem dpBezel;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem restoreWindowsPositions;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem closeToolStripMenuItem1;

    /// <summary>
    /// With a settings command line, parseCommandLine fills InstrumentSettings first, because the
    /// per-instrument ini path and the endpoint are built from what it parsed. IPAddress.Parse
    /// throws here if the address text is not valid. Otherwise a fixed ini file is used and the
    /// endpoint comes from SimulatorLink's current address and port. A locked instrument loses the
    /// older ContextMenu here, and Load clears ContextMenuStrip later.
    /// </summary>
    public RadioPanelForm()
    {
        this.InitializeComponent();
        if (this.CommandLineArgs.Length >= 12)
        {
            StartUp.parseCommandLine(CommandLineArgs);
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + @"\" + InstrumentSettings.panelName + @"_Number" + InstrumentSettings.instrumentNumber + ".ini";
            // Close and its separator are hidden only when launched with settings.
            this.closeToolStripMenuItem1.Visible = false;
            this.toolStripSeparator2.Visible = false;
            SimulatorLink.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            SimulatorLink.port = InstrumentSettings.interfacePortNumber;
            SimulatorLink.iPEndPoint = new IPEndPoint(SimulatorLink.address, SimulatorLink.port);
            if (InstrumentSettings.lockInstrument)
            {
                this.indicatorWidget1.ContextMenu = null;
                blnDisableDrag = true;
            }
        }
        else
        {
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + @"\ACF_Collins_RadioADF.ini";
            SimulatorLink.iPEndPoint = new IPEndPoint(SimulatorLink.address, SimulatorLink.port);
        }
        // Without a licence, a separate timer hides the widget at its first tick, 600000 ms (ten
        // minutes) after construction; it is never stopped, so it keeps hiding the widget every
        // ten minutes.
        if (!InstrumentSettings.instrumentLicensed)
        {
            Timer trialTimer = new Timer();
            trialTimer.Tick += new EventHandler(trialTimer_Tick);
            trialTimer.Interval = 600000;
            trialTimer.Enabled = true;
        }
        // The wheel handler is attached to the widget, since the widget covers the whole form.
        this.indicatorWidget1.MouseWheel += new MouseEventHandler(this.RadioADFCollins_MouseWheel);
    }

    private void trialTimer_Tick(object sender, EventArgs e)
    {
        indicatorWidget1.Visible = false;
    }

    /// <summary>
    /// The window and widget are sized from a 250 x 280 base with rounding, e.g. scale 1.2 gives
    /// 300 x 336, and the widget zoom follows so the scene fills the new size.
    /// </summary>
    private void SetNewScale(double nDblScale)
    {
        Size = new Size((int)Math.Round(250d * nDblScale), (int)Math.Round(280d * nDblScale));
        indicatorWidget1.Size = Size;
        indicatorWidget1.ZoomScale = nDblScale;
    }

    /// <summary>
    /// One standard wheel notch has Delta 120, giving 120 / 1000 / 16 = 0.0075, the same step as
    /// the keypad keys; the new scale and position are saved after each notch.
    /// </summary>
    private void RadioADFCollins_MouseWheel(object sender, MouseEventArgs e)
    {
        if (!blnDisableDrag)
        {
            double increment = e.Delta / 1000d / 16d;
            dblScale = dblScale + increment;
            SetNewScale(dblScale);
            writeWindowPos();
        }
    }

    /// <summary>
    /// Keys.Add and Keys.Subtract are the numeric keypad plus and minus. Any other key adds 0 but
    /// still resizes and rewrites the ini, and the drag lock does not stop this handler.
    /// </summary>
    private void RadioADFCollins_KeyDown(object sender, KeyEventArgs e)
    {
        double increment = 0d;
        if (e.KeyCode == Keys.Add)
        {
            increment = 7.5d / 1000d;
        }
        else if (e.KeyCode == Keys.Subtract)
        {
            increment = -7.5d / 1000d;
        }
        dblScale = dblScale + increment;
        SetNewScale(dblScale);
        writeWindowPos();
    }

    /// <summary>
    /// Saves the position relative to the top-left of the screen the form is on, together with that
    /// screen's index, so readWindowPosAndScale can restore it on the same monitor. For example, a
    /// screen starting at X 1920 with the form at X 2000 stores xPosition 80. Also stores the
    /// menu's drag setting and the current scale. Runs on deactivate and after each wheel or key
    /// scale change.
    /// </summary>
    private void writeWindowPos()
    {
        Screen currentScreen = Screen.FromControl(this);
        int[] screenNumber = 
        {
            Array.IndexOf(Screen.AllScreens, currentScreen),
            currentScreen.Bounds.X,
            currentScreen.Bounds.Y};
        int xPos = Location.X - screenNumber[1];
        int yPos = Location.Y - screenNumber[2];

        IniFiles.WriteInstrumentIni("Window Position", "ScreenNumber", screenNumber[0].ToString());
        IniFiles.WriteInstrumentIni("Window Position", "xPosition", xPos.ToString());
        IniFiles.WriteInstrumentIni("Window Position", "yPosition", yPos.ToString());
        IniFiles.WriteInstrumentIni("Window Position", "DisableDrag", dpDisableDragging.Checked.ToString());
        IniFiles.WriteInstrumentIni("WindowScale", "ScaleValue", dblScale.ToString());
    }

    /// <summary>
    /// Nothing is restored unless xPosition exists, but SetNewScale still runs, so a first start
    /// gets the default 250 x 280. A saved screen index past the last screen falls back to index 0.
    /// int.Parse and double.Parse throw on malformed entries, and nothing here catches that.
    /// </summary>
    private void readWindowPosAndScale()
    {
        if (IniFiles.ReadInstrumentIni("Window Position", "xPosition") != null)
        {
            int screenNumber = 0;
            if (IniFiles.ReadInstrumentIni("Window Position", "ScreenNumber") != null)
            {
                screenNumber = int.Parse(IniFiles.ReadInstrumentIni("Window Position", "ScreenNumber"));
            }
            if (screenNumber > Screen.AllScreens.Count() - 1)
            {
                screenNumber = 0;
            }
            Screen screen = Screen.AllScreens[screenNumber];
            int screenXPosition = screen.Bounds.X;
            int screenYPosition = screen.Bounds.Y;
            int windowXPosition = int.Parse(IniFiles.ReadInstrumentIni("Window Position", "xPosition")) + screenXPosition;
            int windowYPosition = int.Parse(IniFiles.ReadInstrumentIni("Window Position", "yPosition")) + screenYPosition;
            Location = new Point(windowXPosition, windowYPosition);
            if (IniFiles.ReadInstrumentIni("Window Position", "DisableDrag") != null)
            {
                // lockInstrument overrides a saved false, so a locked instrument cannot be
                // unlocked through the ini.
                blnDisableDrag = bool.Parse(IniFiles.ReadInstrumentIni("Window Position", "DisableDrag")) || InstrumentSettings.lockInstrument;
            }
            else
            {
                blnDisableDrag = InstrumentSettings.lockInstrument;
            }
            this.dpDisableDragging.Checked = blnDisableDrag;
            if (IniFiles.ReadInstrumentIni("WindowScale", "ScaleValue") != null)
            {
                dblScale = double.Parse(IniFiles.ReadInstrumentIni("WindowScale", "ScaleValue"));
            }
        }
        SetNewScale(dblScale);
    }

    /// <summary>
    /// Knob scales are looked up by scene name. ADF_Gauge and Largest_Gauge replace the defaults
    /// when present, both scales get the same maximum, and scaleMaximum copies it for the wrap
    /// checks. Any exception, such as a missing scene object or a non-numeric entry, is swallowed,
    /// leaving fields as they were. dpDisplayPanel_Click calls this again after the settings dialog
    /// closes.
    /// </summary>
    private void readOptions()
    {
        try
        {
            Scale objLargeScale = indicatorWidget1.Instrument.GetObject("LargeMajor") as Scale;
            Scale objSmallScale = indicatorWidget1.Instrument.GetObject("SmallMajor") as Scale;
            indicatorWidget1.Instrument.GetObject("SmallMinor");
            if (IniFiles.ReadInstrumentIni("Save_Values", "ADF_Gauge") != null)
            {
                iAdfNumber = Convert.ToInt32(IniFiles.ReadInstrumentIni("Save_Values", "ADF_Gauge"));
            }
            if (IniFiles.ReadInstrumentIni("Save_Values", "Largest_Gauge") != null)
            {
                iLargestValue = Convert.ToInt32(IniFiles.ReadInstrumentIni("Save_Values", "Largest_Gauge"));
            }
            objLargeScale.Maximum = iLargestValue;
            objSmallScale.Maximum = iLargestValue;
            scaleMaximum = objSmallScale.Maximum;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Handlers are attached before freqSelector is set to 2. If the value changes, the assignment
    /// runs freqSelector_ValueChanged, which sets stbyOn and sends the selector message.
    /// </summary>
    private void ADF_Collins_Load(object sender, EventArgs e)
    {
        // Scene objects are found by name with "as", so a name or type mismatch gives null, and
        // the handler attachment or Visible assignment that follows will throw.
        adfActive = indicatorWidget1.Instrument.GetObject("ADF_Active") as Slider;
        adfStandby = indicatorWidget1.Instrument.GetObject("ADF_Stby50") as Slider;
        freqSelector = indicatorWidget1.Instrument.GetObject("FreqSelector") as Slider;
        objBezel = indicatorWidget1.Instrument.GetObject("Bezel") as Group;
        grpPowerOff = indicatorWidget1.Instrument.GetObject("LightRight") as Group;
        smallKnobJoint = indicatorWidget1.Instrument.GetObject("Small_Freq01") as Joint;
        smallKnobSlider = indicatorWidget1.Instrument.GetObject("Small_Freq100") as Slider;
        largeKnobJoint = indicatorWidget1.Instrument.GetObject("Large_Freq01") as Joint;
        largeKnobSlider = indicatorWidget1.Instrument.GetObject("Large_Freq100") as Slider;
        smallKnobSlider.ValueChanged += new PerpetuumSoft.Framework.Model.PropertyEventHandler(smallKnobSlider_ValueChanged);
        largeKnobSlider.ValueChanged += new PerpetuumSoft.Framework.Model.PropertyEventHandler(largeKnobSlider_ValueChanged);
        freqSelector.ValueChanged += new PerpetuumSoft.Framework.Model.PropertyEventHandler(freqSelector_ValueChanged);
        freqSelector.Value = 2;
        // Both lighting groups start hidden; timer1_Tick shows at most one of them, chosen by
        // instrumentLighting.
        objOffLighting = indicatorWidget1.Instrument.GetObject("Off_Lighting") as Group;
        grpLightingLeft = indicatorWidget1.Instrument.GetObject("LightLeft") as Group;
        objOffLighting.Visible = false;
        grpLightingLeft.Visible = false;
        // showBezel needs objBezel, and readOptions must set scaleMaximum before any knob
        // moves. Shared memory is opened before the timer starts reading it.
        showBezel();
        readOptions();
        readWindowPosAndScale();
        initializeMemoryMaps();
        // The constructor cleared only the older ContextMenu property, so the strip is removed
        // here for a locked instrument.
        if (InstrumentSettings.lockInstrument)
        {
            this.indicatorWidget1.ContextMenuStrip = null;
        }
        timer1.Interval = InstrumentSettings.valueReadInterval;
        timer1.Enabled = true;
    }

    /// <summary>
    /// The right lighting group is hidden only while powered with the selector away from position
    /// 0. powerOn also gates every send in sendActiveAndStandby and sendStandby.
    /// </summary>
    private void Power(bool blnPower)
    {
        if (blnPower && stbyOn)
        {
            grpPowerOff.Visible = false;
        }
        else
        {
            grpPowerOff.Visible = true;
        }
        powerOn = blnPower;
    }

    /// <summary>
    /// Positions 0 to 3 send the DOWN, STBY, TST and UP selector messages; both iAdfNumber branches
    /// send the same text. Any other value sends nothing and leaves stbyOn alone. These sends do
    /// not check powerOn. The closing Power call reapplies the current power state so the right
    /// lighting follows stbyOn at once instead of at the next tick.
    /// </summary>
    private void freqSelector_ValueChanged(object sender, EventArgs e)
    {
        if (freqSelector.Value == 0)
        {
            stbyOn = false;
            if (iAdfNumber == 1)
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_DOWN");
            }
            else
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_DOWN");
            }
        }
        else if (freqSelector.Value == 1)
        {
            stbyOn = true;
            if (iAdfNumber == 1)
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_STBY");
            }
            else
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_STBY");
            }
        }
        else if (freqSelector.Value == 2)
        {
            stbyOn = true;
            if (iAdfNumber == 1)
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_TST");
            }
            else
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_TST");
            }
        }
        else if (freqSelector.Value == 3)
        {
            stbyOn = true;
            if (iAdfNumber == 1)
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_UP");
            }
            else
            {
                SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_FUEL_SEL_UP");
            }
        }
        Power(powerOn);
    }

    /// <summary>
    /// mouseDown is set for every press; on a knob it stays true until ADF_Collins_MouseUp, which
    /// keeps the timer from resetting standby while the knob turns. A left press elsewhere starts a
    /// window drag unless dragging is disabled, in which case the cursor shows No. Other buttons
    /// outside the named elements match no check below and do nothing.
    /// </summary>
    private void ADF_Collins_MouseDown(object sender, MouseEventArgs e)
    {
        mouseDown = true;
        Element element = indicatorWidget1.GetElementAt(e.X, e.Y);
        if (string.Compare(element.Name, "black_circle_left") != 0 && string.Compare(element.Name, "black_circle_right") != 0 && string.Compare(element.Name, "black_arrow") != 0)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (blnDisableDrag)
                {
                    Cursor.Current = Cursors.No;
                    return;
                }
                Cursor.Current = Cursors.Hand;
                ReleaseCapture();
                SendMessage(this.Handle, 0xa1, 2, 0);
                return;
            }
        }
        if (string.Compare(element.Name, "black_circle_left") == 0)
        {
            // The enlargement happens only from the rest radius: 125 becomes 162.5 and 87.5
            // becomes 113.75, and ADF_Collins_MouseUp divides by 1.3 to return.
            if (smallKnobJoint.Radius == 125)
            {
                smallKnobJoint.Radius = smallKnobJoint.Radius * 1.3;
            }
            return;
        }
        if (string.Compare(element.Name, "black_circle_right") == 0)
        {
            if (largeKnobJoint.Radius == 87.5)
            {
                largeKnobJoint.Radius = largeKnobJoint.Radius * 1.3;
            }
            return;
        }
        // The arrow swaps the two values locally even with power off; only the sends are skipped
        // then.
        if (string.Compare(element.Name, "black_arrow") == 0)
        {
            mouseDown = true;
            double tempValue = adfStandby.Value;
            adfStandby.Value = adfActive.Value;
            adfActive.Value = tempValue;
            sendActiveAndStandby();
            mouseDown = false;
        }
    }

    /// <summary>
    /// Direction: a jump from 0 to scaleMaximum counts as a step down and a jump from scaleMaximum
    /// to 0 as a step up, so the knob can wrap; otherwise the new position is compared with the old
    /// one. An unchanged position keeps "CLOCKWISE", which matches neither branch, so the pair
    /// stays the same but standby is still sent. The high pair steps within 02..17 with wraparound,
    /// e.g. 1705 stepped up gives 0205.
    /// </summary>
    private void smallKnobSlider_ValueChanged(object sender, EventArgs e)
    {
        int iPairValue;
        string strDirection = "CLOCKWISE";
        if (smallKnobSlider.Value == scaleMaximum && oldSmallKnobValue == 0)
        {
            strDirection = "NEG";
        }
        else if (smallKnobSlider.Value == 0 && oldSmallKnobValue == scaleMaximum)
        {
            strDirection = "POS";
        }
        else if (oldSmallKnobValue > smallKnobSlider.Value)
        {
            strDirection = "NEG";
        }
        else if (oldSmallKnobValue < smallKnobSlider.Value)
        {
            strDirection = "POS";
        }
        oldSmallKnobValue = smallKnobSlider.Value;
        // Convert.ToInt32 rounds to the nearest integer, so a fractional standby value such as one
        // in tenths loses its fraction before the pairs are split.
        string strStandby = Convert.ToInt32(adfStandby.Value).ToString("0000");
        string strHighPair = strStandby.Substring(0, 2);
        string strLowPair = strStandby.Substring(2, 2);
        iPairValue = Convert.ToInt32(strHighPair);
        if (strDirection == "NEG")
        {
            if (iPairValue > 2)
            {
                iPairValue--;
            }
            else if (iPairValue == 2)
            {
                iPairValue = 17;
            }
        }
        else if (strDirection == "POS")
        {
            if (iPairValue < 17)
            {
                iPairValue++;
            }
            else if (iPairValue == 17)
            {
                iPairValue = 2;
            }
        }
        strHighPair = iPairValue.ToString("00");
        adfStandby.Value = double.Parse(strHighPair + strLowPair);
        sendStandby();
    }

    /// <summary>
    /// Large_Freq100 knob steps the low pair 00..99 with wraparound, using the same direction rule
    /// as smallKnobSlider. There is no carry into the high pair, so 1299 stepped forward becomes 1200.
    /// </summary>
    private void largeKnobSlider_ValueChanged(object sender, EventArgs e)
    {
        int iPairValue;
        string strDirection = "CLOCKWISE";
        if (largeKnobSlider.Value == scaleMaximum && oldLargeKnobValue == 0)
        {
            strDirection = "NEG";
        }
        else if (largeKnobSlider.Value == 0 && oldLargeKnobValue == scaleMaximum)
        {
            strDirection = "POS";
        }
        else if (oldLargeKnobValue > largeKnobSlider.Value)
        {
            strDirection = "NEG";
        }
        else if (oldLargeKnobValue < largeKnobSlider.Value)
        {
            strDirection = "POS";
        }
        oldLargeKnobValue = largeKnobSlider.Value;
        string strStandby = Convert.ToInt32(adfStandby.Value).ToString("0000");
        string strLowPair;
        string strHighPair = strStandby.Substring(0, 2);
        strLowPair = strStandby.Substring(2, 2);
        iPairValue = Convert.ToInt32(strLowPair);
        if (strDirection == "NEG")
        {
            if (iPairValue > 0)
            {
                iPairValue--;
            }
            else if (iPairValue == 0)
            {
                iPairValue = 99;
            }
        }
        else if (strDirection == "POS")
        {
            if (iPairValue < 99)
            {
                iPairValue++;
            }
            else if (iPairValue == 99)
            {
                iPairValue = 0;
            }
        }
        strLowPair = iPairValue.ToString("00");
        adfStandby.Value = double.Parse(strHighPair + strLowPair);
        sendStandby();
    }

    /// <summary>
    /// When the ini holds ShowBezel, visibility comes from it and the menu item is checked;
    /// otherwise the default InstrumentSettings.showBezel applies and the item is unchecked. The
    /// menu text always names the opposite of the current state. Convert.ToBoolean throws on text
    /// other than true or false.
    /// </summary>
    private void showBezel()
    {
        if (IniFiles.ReadInstrumentIni("Bezel", "ShowBezel") != null)
        {
            objBezel.Visible = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Bezel", "ShowBezel"));
            if (objBezel.Visible == false)
            {
                dpBezel.Text = "Show Bezel";
            }
            else
            {
                dpBezel.Text = "Hide Bezel";
            }
            dpBezel.Checked = true;
        }
        else
        {
            objBezel.Visible = InstrumentSettings.showBezel;
            if (objBezel.Visible == true)
            {
                dpBezel.Text = "Hide Bezel";
            }
            else
            {
                dpBezel.Text = "Show Bezel";
            }
            dpBezel.Checked = false;
        }
        indicatorWidget1.Instrument.Recalculate();
    }

    /// <summary>
    /// Each of the five shared blocks is opened or created and then initialized. timer1_Tick later
    /// calls read on four of them and polls ButtonData through getButtonPress.
    /// </summary>
    private void initializeMemoryMaps()
    {
        AcfSystemsData.openOrCreate();
        AcfSystemsData.initialize();
        EnviroData.openOrCreate();
        EnviroData.initialize();
        MiscData.openOrCreate();
        MiscData.initialize();
        RadioData.openOrCreate();
        RadioData.initialize();
        ButtonData.openOrCreate();
        ButtonData.initialize();
    }

    /// <summary>
    /// Saves position and scale each time the form loses activation, which also stores where a drag
    /// left the window.
    /// </summary>
    private void ADF_Collins_Deactivate(object sender, EventArgs e)
    {
        writeWindowPos();
    }

    /// <summary>
    /// Sends active then standby. Falcon and unrecognised simulators use "0000" (350 gives "0350").
    /// Flight Simulator 98 uses "0000.0" (350.5 gives "0350.5"), which matches the tenths division
    /// in timer1_Tick. Both callers keep mouseDown true until this returns, and the 250 ms sleep
    /// blocks the UI thread after the sends.
    /// </summary>
    private void sendActiveAndStandby()
    {
        if (powerOn)
        {
            if (strSimulator == "Falcon_BMS" || strSimulator == "Falcon_4")
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
            }
            else if (strSimulator == "Flight Simulator 98")
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000.0"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000.0"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000.0"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000.0"));
                }
            }
            else
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_ACTIVE " + adfActive.Value.ToString("0000"));
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
            }
            System.Threading.Thread.Sleep(250);
        }
    }

    /// <summary>
    /// Radii are divided back only when they differ from their rest values, and clearing mouseDown
    /// lets the next tick refresh the sliders from shared memory.
    /// </summary>
    private void ADF_Collins_MouseUp(object sender, MouseEventArgs e)
    {
        if (smallKnobJoint.Radius != 125)
        {
            smallKnobJoint.Radius = smallKnobJoint.Radius / 1.3;
        }
        if (largeKnobJoint.Radius != 87.5)
        {
            largeKnobJoint.Radius = largeKnobJoint.Radius / 1.3;
        }
        Cursor.Current = Cursors.Default;
        mouseDown = false;
    }

    /// <summary>
    /// CheckOnClick has already flipped Checked when this runs, so the new state is what gets saved
    /// and applied.
    /// </summary>
    private void dpDisableDragging_Click(object sender, EventArgs e)
    {
        IniFiles.WriteInstrumentIni("Window Position", "DisableDrag", dpDisableDragging.Checked.ToString());
        blnDisableDrag = dpDisableDragging.Checked;
    }

    /// <summary>
    /// Button names come from shared memory, and the four-digit split happens before the power
    /// check. ADF 1 accepts the unsuffixed names and ADF 2 the _1 and _2 variants. In each
    /// condition &amp; binds tighter than |, so it reads (name A and ADF 1) or (name B and ADF 2).
    /// Both ACT_STB branches perform the same swap.
    /// </summary>
    private void panelButtonPressed(string button)
    {
        string strStandby = Convert.ToInt32(adfStandby.Value).ToString("0000");
        string strHighPair = strStandby.Substring(0, 2);
        string strLowPair = strStandby.Substring(2, 2);
        int iPairValue;

        if (powerOn)
        {
            if (button == "PANEL_ADF_ACT_STB" & iAdfNumber == 1)
            {
                mouseDown = true;
                double tempValue = adfActive.Value;
                adfActive.Value = adfStandby.Value;
                adfStandby.Value = tempValue;
                sendActiveAndStandby();
                mouseDown = false;
            }
            else if (button == "PANEL_ADF_ACT_STB" & iAdfNumber == 2)
            {
                mouseDown = true;
                double tempValue = adfActive.Value;
                adfActive.Value = adfStandby.Value;
                adfStandby.Value = tempValue;
                sendActiveAndStandby();
                mouseDown = false;
            }
            else if (button == "PANEL_ADF_100_INCR" & iAdfNumber == 1 | button == "PANEL_ADF_50_INCR_1" & iAdfNumber == 2)
            {
                iPairValue = Convert.ToInt32(strLowPair);
                if (iPairValue > 0)
                {
                    iPairValue--;
                }
                else if (iPairValue == 0)
                {
                    iPairValue = 99;
                }
                strLowPair = iPairValue.ToString("00");
                adfStandby.Value = double.Parse(strHighPair + strLowPair);
                sendStandby();
            }
            else if (button == "PANEL_ADF_100_DECR" & iAdfNumber == 1 | button == "PANEL_ADF_50_DECR_1" & iAdfNumber == 2)
            {
                iPairValue = Convert.ToInt32(strLowPair);
                if (iPairValue < 99)
                {
                    iPairValue++;
                }
                else if (iPairValue == 99)
                {
                    iPairValue = 0;
                }
                strLowPair = iPairValue.ToString("00");
                adfStandby.Value = double.Parse(strHighPair + strLowPair);
                sendStandby();
            }
            else if (button == "PANEL_ADF_50_INCR" & iAdfNumber == 1 | button == "PANEL_ADF_50_INCR_2" & iAdfNumber == 2)
            {
                // The high pair cycles between 02 and 17. Going down from 02 gives 17, and going
                // up from 17 gives 02.
                iPairValue = Convert.ToInt32(strHighPair);
                if (iPairValue > 2)
                {
                    iPairValue--;
                }
                else if (iPairValue == 2)
                {
                    iPairValue = 17;
                }
                strHighPair = iPairValue.ToString("00");
                adfStandby.Value = double.Parse(strHighPair + strLowPair);
                sendStandby();
            }
            else if (button == "PANEL_ADF_50_DECR" & iAdfNumber == 1 | button == "PANEL_ADF_50_DECR_2" & iAdfNumber == 2)
            {
                iPairValue = Convert.ToInt32(strHighPair);
                if (iPairValue < 17)
                {
                    iPairValue++;
                }
                else if (iPairValue == 17)
                {
                    iPairValue = 2;
                }
                strHighPair = iPairValue.ToString("00");
                adfStandby.Value = double.Parse(strHighPair + strLowPair);
                sendStandby();
            }
        }
    }

    /// <summary>
    /// Shows SettingsForm modally, disposes it, then readOptions applies any new gauge number and
    /// knob maximum without a restart.
    /// </summary>
    private void dpDisplayPanel_Click(object sender, EventArgs e)
    {
        SettingsForm optionsDialog = new SettingsForm();
        optionsDialog.ShowDialog();
        optionsDialog.Dispose();
        readOptions();
    }

    /// <summary>
    /// Only the scale goes back to 1 (250 x 280); the location is unchanged and nothing is written
    /// until the next writeWindowPos.
    /// </summary>
    private void restoreWindowsPositions_Click(object sender, EventArgs e)
    {
        dblScale = 1d;
        SetNewScale(dblScale);
    }

    /// <summary>
    /// Order: read the shared blocks and simulator name, copy frequencies unless power is off or a
    /// press is active, set power, then handle buttons. Because power is set first,
    /// panelButtonPressed sees this tick's power state. Any exception ends the tick silently and
    /// the next tick retries from the top.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
        string[] strPanelButtons = { "PANEL_ADF_ACT_STB", "PANEL_ADF_ACT_STB", "PANEL_ADF_50_DECR", "PANEL_ADF_100_DECR", "PANEL_ADF_50_INCR", "PANEL_ADF_100_INCR", "PANEL_ADF_50_DECR_2", "PANEL_ADF_50_DECR_1", "PANEL_ADF_50_INCR_2", "PANEL_ADF_50_INCR_1" };
        try
        {
            EnviroData.read();
            AcfSystemsData.read();
            RadioData.read();
            MiscData.read();
            strSimulator = MiscData.data.Simulator;
            if (powerOn && !mouseDown)
            {
                if (iAdfNumber == 1)
                {
                    if (strSimulator == "Falcon_BMS" || strSimulator == "Falcon_4")
                    {
                        adfActive.Value = RadioData.data.ADF1;
                        adfStandby.Value = RadioData.data.ADF1STBY;
                    }
                    else if (strSimulator == "Flight Simulator 98")
                    {
                        // Flight Simulator 98 values are stored in tenths, so 3505 becomes 350.5.
                        // sendActiveAndStandby sends these back with the matching "0000.0" format.
                        adfActive.Value = RadioData.data.ADF1 / 10.0;
                        adfStandby.Value = RadioData.data.ADF1STBY / 10.0;
                    }
                    else
                    {
                        adfActive.Value = RadioData.data.ADF1;
                        adfStandby.Value = RadioData.data.ADF1STBY;
                    }
                }
                else if (iAdfNumber == 2)
                {
                    if (strSimulator == "Falcon_BMS" || strSimulator == "Falcon_4")
                    {
                        adfActive.Value = RadioData.data.ADF2;
                        adfStandby.Value = RadioData.data.ADF2STBY;
                    }
                    else if (strSimulator == "Flight Simulator 98")
                    {
                        adfActive.Value = RadioData.data.ADF2 / 10.0;
                        adfStandby.Value = RadioData.data.ADF2STBY / 10.0;
                    }
                    else
                    {
                        adfActive.Value = RadioData.data.ADF2;
                        adfStandby.Value = RadioData.data.ADF2STBY;
                    }
                }
            }
            // A value above zero counts as powered.
            Power(AcfSystemsData.data.AvionicsPowerOn > 0);
            ButtonData.getButtonPress();
            // A recognised name is handled and then removed even when power is off and nothing
            // changes; unrecognised names are left in ButtonData.
            if (strPanelButtons.Contains(ButtonData.data.ButtonPressed))
            {
                panelButtonPressed(ButtonData.data.ButtonPressed);
                ButtonData.removeButtonPress();
            }
            // "Off" shows Off_Lighting when it is dark and night mode is enabled, "Left" does the
            // same for LightLeft, and any other setting leaves both as they are.
            if (InstrumentSettings.instrumentLighting == "Off")
            {
                objOffLighting.Visible = EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode;
            }
            else if (InstrumentSettings.instrumentLighting == "Left")
            {
                grpLightingLeft.Visible = EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Sends only the standby value, in the same format per simulator as sendActiveAndStandby, and
    /// without its pause.
    /// </summary>
    private void sendStandby()
    {
        if (powerOn)
        {
            if (strSimulator == "Falcon_BMS" || strSimulator == "Falcon_4")
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
            }
            else if (strSimulator == "Flight Simulator 98")
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000.0"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000.0"));
                }
            }
            else
            {
                if (iAdfNumber == 1)
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
                else
                {
                    SimulatorLink.iSendSocketMessageUDP("PANEL_ADF_STANDBY " + adfStandby.Value.ToString("0000"));
                }
            }
        }
    }

    /// <summary>
    /// This item is hidden when the form is started with settings on the command line.
    /// </summary>
    private void closeToolStripMenuItem1_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// CheckOnClick has already toggled Checked when this runs. showBezel then re-reads the ini so
    /// the bezel and menu text follow.
    /// </summary>
    private void dpBezel_Click(object sender, EventArgs e)
    {
        // Example: with no saved value and the bezel hidden by default, the item reads Show Bezel
        // and is unchecked. A click checks it, so true is written, and showBezel shows the bezel
        // and relabels the item Hide Bezel. The next click unchecks it and takes the last branch.
        if (dpBezel.Checked && dpBezel.Text == "Hide Bezel")
        {
            IniFiles.WriteInstrumentIni("Bezel", "ShowBezel", false.ToString());
        }
        else if (dpBezel.Checked && dpBezel.Text == "Show Bezel")
        {
            IniFiles.WriteInstrumentIni("Bezel", "ShowBezel", true.ToString());
        }
        else
        {
            IniFiles.WriteInstrumentIni("Bezel", null, null);
        }
        showBezel();
    }

    /// <summary>
    /// Over a knob or the arrow, the widget's context menu is removed so a right click does not
    /// open it. A locked instrument keeps none, as Load leaves it.
    /// </summary>
    private void indicatorWidget1_MouseMove(object sender, MouseEventArgs e)
    {
        Element element = indicatorWidget1.GetElementAt(e.X, e.Y);
        if (string.Compare(element.Name, "black_circle_left") == 0 || string.Compare(element.Name, "black_circle_right") == 0 || string.Compare(element.Name, "black_arrow") == 0)
        {
            this.Cursor = Cursors.Hand;
            indicatorWidget1.ContextMenuStrip = null;
            return;
        }
        indicatorWidget1.ContextMenuStrip = InstrumentSettings.lockInstrument ? null : this.contextMenuStrip1;
        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// components owns contextMenuStrip1 and timer1, since both were created with it, so disposing
    /// it releases them with the form.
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
    /// Loads the widget scene from a resource string and builds the context menu and timer1.
    /// KeyDown and MouseDown are wired on both the widget and the form to the same handlers. The
    /// form is borderless, top-most, kept off the taskbar and placed manually, and TransparencyKey
    /// equals BackColor, so the DarkSlateGray background is drawn transparent around the gauge.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RadioPanelForm));
        indicatorWidget1 = new IndicatorWidget();
        contextMenuStrip1 = new ContextMenuStrip(components);
        dpDisplayPanel = new ToolStripMenuItem();
        dpDisableDragging = new ToolStripMenuItem();
        dpBezel = new ToolStripMenuItem();
        toolStripSeparator1 = new ToolStripSeparator();
        restoreWindowsPositions = new ToolStripMenuItem();
        toolStripSeparator2 = new ToolStripSeparator();
        closeToolStripMenuItem1 = new ToolStripMenuItem();
        timer1 = new Timer(components);
        contextMenuStrip1.SuspendLayout();
        SuspendLayout();
        indicatorWidget1.AutoValidate = AutoValidate.EnablePreventFocusChange;
        indicatorWidget1.ContextMenuStrip = contextMenuStrip1;
        indicatorWidget1.Cursor = Cursors.Default;
        indicatorWidget1.HideFocusRectangle = true;
        indicatorWidget1.InstrumentationStream = resources.GetString("PerpetuumSoft.Instrumentation.Windows.Forms.Widget.XmlScene");
        indicatorWidget1.Location = new Point(0, 0);
        indicatorWidget1.Maximum = 0;
        indicatorWidget1.Minimum = 0;
        indicatorWidget1.Name = "indicatorWidget1";
        indicatorWidget1.Size = new Size(250, 280);
        indicatorWidget1.TabIndex = 2;
        indicatorWidget1.KeyDown += new KeyEventHandler(this.RadioADFCollins_KeyDown);
        indicatorWidget1.MouseDown += new MouseEventHandler(ADF_Collins_MouseDown);
        indicatorWidget1.MouseMove += new MouseEventHandler(indicatorWidget1_MouseMove);
        indicatorWidget1.MouseUp += new MouseEventHandler(ADF_Collins_MouseUp);
        contextMenuStrip1.Font = new Font("Segoe UI", 9f);
        contextMenuStrip1.Items.AddRange(new ToolStripItem[] { dpDisplayPanel, dpDisableDragging, dpBezel, toolStripSeparator1, restoreWindowsPositions, toolStripSeparator2, closeToolStripMenuItem1 });
        contextMenuStrip1.Name = "contextMenuStrip1";
        contextMenuStrip1.Size = new Size(186, 126);
        dpDisplayPanel.Image = (Image)resources.GetObject("dpDisplayPanel.Image");
        dpDisplayPanel.Name = "dpDisplayPanel";
        dpDisplayPanel.Size = new Size(185, 22);
        dpDisplayPanel.Text = "Reset Size";
        dpDisplayPanel.ToolTipText = "Reset window scale to default";
        dpDisplayPanel.Click += new EventHandler(this.dpDisplayPanel_Click);
        dpDisableDragging.CheckOnClick = true;
        dpDisableDragging.Image = (Image)resources.GetObject("dpDisableDragging.Image");
        dpDisableDragging.ImageAlign = ContentAlignment.MiddleLeft;
        dpDisableDragging.Name = "dpDisableDragging";
        dpDisableDragging.Size = new Size(185, 22);
        dpDisableDragging.Text = "Disable Dragging";
        dpDisableDragging.ToolTipText = "Prevent instrument from being moved\r\nScroll wheel can still be used to increase/decrease\r\nthe window size";
        dpDisableDragging.Click += new EventHandler(dpDisableDragging_Click);
        dpBezel.CheckOnClick = true;
        dpBezel.Image = (Image)resources.GetObject("dpBezel.Image");
        dpBezel.Name = "dpBezel";
        dpBezel.Size = new Size(185, 22);
        dpBezel.Text = "Show Bezel";
        dpBezel.Click += new EventHandler(dpBezel_Click);
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new Size(182, 6);
        restoreWindowsPositions.Image = (Image)resources.GetObject("restoreWindowsPositions.Image");
        restoreWindowsPositions.Name = "restoreWindowsPositions";
        restoreWindowsPositions.Size = new Size(185, 22);
        restoreWindowsPositions.Text = "Restore Window Positions";
        restoreWindowsPositions.Click += new EventHandler(restoreWindowsPositions_Click);
        toolStripSeparator2.Name = "toolStripSeparator2";
        toolStripSeparator2.Size = new Size(182, 6);
        closeToolStripMenuItem1.Image = (Image)resources.GetObject("closeToolStripMenuItem1.Image");
        closeToolStripMenuItem1.Name = "closeToolStripMenuItem1";
        closeToolStripMenuItem1.Size = new Size(185, 22);
        closeToolStripMenuItem1.Text = "Close";
        closeToolStripMenuItem1.ToolTipText = "Close this instrument";
        closeToolStripMenuItem1.Click += new EventHandler(closeToolStripMenuItem1_Click);
        timer1.Tick += new EventHandler(timer1_Tick);
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.DarkSlateGray;
        ClientSize = new Size(250, 280);
        ControlBox = false;
        Controls.Add(indicatorWidget1);
        DoubleBuffered = true;
        Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ForeColor = SystemColors.ControlText;
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RadioADFCollins";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        TopMost = true;
        TransparencyKey = Color.DarkSlateGray;
        Deactivate += new EventHandler(ADF_Collins_Deactivate);
        Load += new EventHandler(ADF_Collins_Load);
        KeyDown += new KeyEventHandler(this.RadioADFCollins_KeyDown);
        MouseDown += new MouseEventHandler(ADF_Collins_MouseDown);
        contextMenuStrip1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
