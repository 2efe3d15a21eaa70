/*
 * Drives a borderless, always-on-top navigation display. A read timer takes flight values from
 * shared memory maps, picks pilot or copilot sources and sets a target for each dial. A 50 ms
 * timer then moves each dial toward its target in stepCount equal steps. Button presses found in
 * shared memory nudge the course or heading bug and are reported over the status and command
 * sockets. Window screen, position, lock and scale are saved to an instrument ini file and
 * restored on load. The Load handler must bind the dial objects, read settings and open the maps
 * before it starts both timers, because both tick handlers use them.
 */
using System;
using System.Net;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using MemoryMap;
using Utility;

public sealed class NavigationInstrumentForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Blocks dragging and wheel scaling while true. It is set by the command-line lock, by the
    /// saved ini value in loadData and by the lock menu item.
    /// </summary>
    bool panelLocked = false;
    /// <summary>
    /// Each step field is the per-tick increment for the ticks-left counter beside it, the number of
    /// 50 ms ticks left. timerInstrument_Tick applies one step and decrements the counter.
    /// </summary>
    double headingStep;
    int headingTicksLeft;
    double headingBugStep;
    int headingBugTicksLeft;
    double adfStep;
    int adfTicksLeft;
    double courseStep;
    int courseTicksLeft;
    double deviationStep;
    int deviationTicksLeft;
    /// <summary>
    /// Read from the ini by loadIni. Together with hideToSimulator and the battery and avionics
    /// flags, it decides what timerRead_Tick passes to changeVisibilityOfInstrument.
    /// </summary>
    bool hideInstrument = false;
    /// <summary>
    /// Holds the negated heading, so a value of -350 means a heading of 350. Both tick handlers
    /// negate it before comparing or stepping.
    /// </summary>
    Slider headingCard;
    static Slider headingBug;
    PerpetuumSoft.Instrumentation.Model.Label navIdLabel;
    Slider washOut;
    Slider navSource;
    Slider courseDeviation;
    Slider groundSpeed;
    Needle roll;
    Needle pitchNeedle;
    static Slider course;
    static Slider adfNeedle;
    Slider dme;
    Slider distance;
    Slider timeToStation;
    Group hsiGroup;
    /// <summary>
    /// Speed for the selected side, kept from one read to the next. Only calculateTimeToStation
    /// uses it.
    /// </summary>
    double speed;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer timerInstrument;
    private PerpetuumSoft.Instrumentation.Windows.Forms.Widget widget_ehsi;
    private System.Windows.Forms.Timer timerRead;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Setup;
    private System.Windows.Forms.ToolStripMenuItem contextMenuStrip_toolStripMenuItem_configurePanel;
    private System.Windows.Forms.ToolStripMenuItem contextMenuStrip_toolStripMenuItem_panelLock;
    private System.Windows.Forms.ToolStripSeparator contextMenuStrip_toolStripSeparator_2;
    private System.Windows.Forms.ToolStripMenuItem contextMenuStrip_toolStripMenuItem_sizeReset;
    private System.Windows.Forms.ToolStripSeparator contextMenuStrip_toolStripSeparator_3;
    private System.Windows.Forms.ToolStripMenuItem contextMenuStrip_toolStripMenuItem_closeInstrument;

    /// <summary>
    /// Only sets up settings, file paths and socket endpoints. Dial objects are bound later, in the
    /// Load handler initializeInstrument.
    /// </summary>
    public NavigationInstrumentForm()
    {
        InitializeComponent();
        // With at least 12 arguments a host has launched the instrument. The ini name is built
        // from the panel name and the instrument number, so each hosted copy keeps its own file.
        // The command socket uses the interface port and the status socket the next port up, for
        // example 5000 and 5001.
        if (commandLineArgs.Length >= 12)
        {
            StartUp.parseCommandLine(commandLineArgs);
            // Read again after parseCommandLine, because the field initializer ran before the
            // arguments were parsed.
            stepCount = InstrumentSettings.defaultStepping;
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "ElectronicHorizontalSituationIndicator_" + InstrumentSettings.panelName + "_" + InstrumentSettings.instrumentNumber + ".ini";
            // A hosted instrument cannot close itself, so the Close item and the separator above
            // it are hidden.
            contextMenuStrip_toolStripMenuItem_closeInstrument.Visible = false;
            contextMenuStrip_toolStripSeparator_3.Visible = false;
            CommandSocket.ipAddrCs = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            CommandSocket.portTxCs = InstrumentSettings.interfacePortNumber;
            CommandSocket.endPointTxCs = new IPEndPoint(CommandSocket.ipAddrCs, CommandSocket.portTxCs);
            StatusSocket.ipAddrRx = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            StatusSocket.portRx = InstrumentSettings.interfacePortNumber + 1;
            StatusSocket.endPointRx = new IPEndPoint(StatusSocket.ipAddrRx, StatusSocket.portRx);

            // A locked hosted instrument gets no context menu, and panelLocked stops dragging and
            // wheel scaling from the start. loadData later restores the lock but still honours
            // this setting.
            if (InstrumentSettings.lockInstrument)
            {
                widget_ehsi.ContextMenu = null;
                panelLocked = true;
            }
        }
        else
        {
            // Without host arguments every copy shares one ini file. The endpoints are built from
            // whatever static address and port values the socket classes already hold.
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "ElectronicHorizontalSituationIndicator.ini";
            CommandSocket.endPointTxCs = new IPEndPoint(CommandSocket.ipAddrCs, CommandSocket.portTxCs);
            StatusSocket.endPointRx = new IPEndPoint(StatusSocket.ipAddrRx, StatusSocket.portRx);
        }

        // This timer is never stopped, so it fires every 600000 ms and hides the widget again each
        // time.
        if (!InstrumentSettings.instrumentLicensed)
        {
            System.Windows.Forms.Timer tmrTimeout = new System.Windows.Forms.Timer();
            tmrTimeout.Tick += new System.EventHandler(tmrTimeout_Tick);
            tmrTimeout.Interval = 600000;
            tmrTimeout.Enabled = true;

        }


        // The wheel handler is attached here, outside InitializeComponent, so it applies to the
        // widget from construction on.
        widget_ehsi.MouseWheel += new MouseEventHandler(this.widget_ehsi_Wheel);

    }

    //======================================================================
    // Unlicensed session timer
    // Hides the instrument after ten minutes of running
    //======================================================================
    private void tmrTimeout_Tick(object sender, EventArgs e)
    {
        // Only the widget is hidden. The form, its timers and its socket traffic keep running.
        widget_ehsi.Visible = false;
    }

    /// <summary>
    /// Keeps the form square at 320 pixels times the scale, so a scale of 1.5 gives 480 by 480. The
    /// widget zoom is set to the same scale so the drawing fills the new size.
    /// </summary>
    private void resizeInstrument(double newScale)
    {
        Size = new Size(
                Convert.ToInt32(Math.Round(320 * newScale)),
                Convert.ToInt32(Math.Round(320 * newScale)));

        widget_ehsi.Size = Size;

        widget_ehsi.ZoomScale = newScale;
    }

    //======================================================================
    private void widget_ehsi_Wheel(object sender, MouseEventArgs e)
    {
        if (!panelLocked)
        {
            // One standard wheel notch of 120 gives 120 / 1000 / 16 = 0.0075, the same step as the
            // plus and minus keys. A notch toward the user shrinks the display by that amount.
            double wheelAmount = e.Delta / 1000.0 / 16.0;
            imageScale += wheelAmount;
            resizeInstrument(imageScale);
            // Saves on every notch, so the new scale survives a restart even if the form is never
            // deactivated.
            saveData();
        }
    }

    //======================================================================
    private void Form_KeyDown(object sender, KeyEventArgs e)
    {
        // Only the numeric-pad Add and Subtract keys change the scale. Every other key adds 0 but
        // still resizes and saves.
        double scaleAmount = 0;
        if (e.KeyCode == Keys.Add)
        {
            scaleAmount = 0.0075;
        }
        else if (e.KeyCode == Keys.Subtract)
        {
            scaleAmount = -0.0075;
        }
        imageScale += scaleAmount;
        resizeInstrument(imageScale);
        saveData();
    }

    //======================================================================
    private void saveData()
    {
        // The position is stored relative to the origin of the screen that holds the form. A form
        // at x 2020 on a screen that starts at x 1920 saves 100, so it can be restored on the same
        // monitor.
        Screen screen = Screen.FromControl(this);
        int screenNumber = Array.IndexOf(Screen.AllScreens, screen);
        int xScreen = screen.Bounds.X;
        int yScreen = screen.Bounds.Y;
        int xPosition = this.Location.X - xScreen;
        int yPosition = this.Location.Y - yScreen;

        // loadData reads these keys back. contextMenuStrip_panelLock_Apply writes the same lock
        // key.
        IniFiles.WriteInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906400), screenNumber.ToString());
        IniFiles.WriteInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906322), xPosition.ToString());
        IniFiles.WriteInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906330), yPosition.ToString());
        IniFiles.WriteInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906306), contextMenuStrip_toolStripMenuItem_panelLock.Checked.ToString());
        IniFiles.WriteInstrumentIni(StringTable.ao(520906317), StringTable.ao(520906360), imageScale.ToString());

    }


    //======================================================================
    private void loadData()
    {
        // The saved x position gates the whole restore. Without it, only resizeInstrument runs,
        // with the current imageScale.
        if (IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906322)) != null)
        {
            int screenNumber = 0;
            if (IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906400)) != null)
            {
                screenNumber = Int32.Parse(IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906400)));
            }
            // If the saved monitor index no longer exists, the form falls back to index 0. For
            // example, index 2 with only two screens attached becomes 0.
            if (screenNumber > Screen.AllScreens.Count() - 1)
            {
                screenNumber = 0;
            }

            Screen screen = Screen.AllScreens[screenNumber];
            int xScreen = screen.Bounds.X;
            int yScreen = screen.Bounds.Y;

            // Adds the screen origin back to the saved offset, the reverse of saveData. An offset
            // of 100 on a screen at 1920 gives 2020.
            int xPosition = Int32.Parse(IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906322))) + xScreen;
            int yPosition = Int32.Parse(IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906330))) + yScreen;

            this.Location = new Point(xPosition, yPosition);

            if (IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906306)) != null)
            {
                panelLocked = Boolean.Parse(IniFiles.ReadInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906306)));
                // The command-line lock setting overrides the saved lock.
                if (InstrumentSettings.lockInstrument)
                {
                    panelLocked = true;
                }
            }
            else
            {
                // With no saved lock, the command-line lock setting alone decides.
                panelLocked = InstrumentSettings.lockInstrument;
            }

            // Setting Checked raises CheckedChanged, so Scale Reset is disabled whenever the
            // restored lock is on.
            contextMenuStrip_toolStripMenuItem_panelLock.Checked = panelLocked;

            if (IniFiles.ReadInstrumentIni(StringTable.ao(520906317), StringTable.ao(520906360)) != null)
            {
                imageScale = Double.Parse(IniFiles.ReadInstrumentIni(StringTable.ao(520906317), StringTable.ao(520906360)));
            }
        }
        // Runs whether or not saved data was found, so the form always matches imageScale after
        // load.
        resizeInstrument(imageScale);

    }

    //======================================================================
    private void initializeInstrument(object sender, EventArgs e)
    {
        // Each dial is found by its object name in the widget's instrumentation stream. A name
        // that is missing gives null through as, and the first use of that field then throws.
        headingCard = widget_ehsi.Instrument.GetObject("hsi") as Slider;
        headingBug = widget_ehsi.Instrument.GetObject("hrs6100") as Slider;
        navIdLabel = widget_ehsi.Instrument.GetObject("serial") as PerpetuumSoft.Instrumentation.Model.Label;
        // The label stays empty until the first read sets a navigation ID.
        navIdLabel.Text = "";

        washOut = widget_ehsi.Instrument.GetObject("swtMax") as Slider;
        navSource = widget_ehsi.Instrument.GetObject("tab") as Slider;
        courseDeviation = widget_ehsi.Instrument.GetObject("gsneedle") as Slider;
        groundSpeed = widget_ehsi.Instrument.GetObject("vorneedle") as Slider;
        roll = widget_ehsi.Instrument.GetObject("rollneedle") as Needle;
        pitchNeedle = widget_ehsi.Instrument.GetObject("pitchneedle") as Needle;

        course = widget_ehsi.Instrument.GetObject("maxwashout") as Slider;
        adfNeedle = widget_ehsi.Instrument.GetObject("swtCAS") as Slider;
        dme = widget_ehsi.Instrument.GetObject("ias1") as Slider;
        distance = widget_ehsi.Instrument.GetObject("ias2") as Slider;
        timeToStation = widget_ehsi.Instrument.GetObject("tas-mach") as Slider;
        hsiGroup = widget_ehsi.Instrument.GetObject("gHSI") as Group;

        // Gives the distance-measuring dial a starting value, then recalculates the model so the
        // widget redraws before any data is read.
        dme.Value = 1;
        widget_ehsi.Instrument.Recalculate();

        // loadIni must run before the first read tick, because that tick branches on
        // pilotSideSelection and headingSource. loadData positions and scales the form.
        loadIni();
        loadData();
        initializeMemoryMaps();

        // This removes the ContextMenuStrip, while the constructor cleared only ContextMenu. A
        // locked instrument therefore loses the right-click menu in both places.
        if (InstrumentSettings.lockInstrument)
        {
            widget_ehsi.ContextMenuStrip = null;
        }
        // timerInstrument has a 50 ms interval, set in InitializeComponent. The read interval
        // comes from settings. The maps are opened before this point so the first read tick finds
        // them ready.
        timerInstrument.Enabled = true;
        timerRead.Interval = InstrumentSettings.valueReadInterval;
        timerRead.Enabled = true;
    }

    //======================================================================
    private void initializeMemoryMaps()
    {
        // Each map is opened or created and then initialized before anything reads it. EFISUtils
        // is initialized last, after all the maps exist.
        FlightData.openOrCreate();
        FlightData.initialize();
        HSIData.openOrCreate();
        HSIData.initialize();
        NavigationData.openOrCreate();
        NavigationData.initialize();
        GPSData.openOrCreate();
        GPSData.initialize();
        AutoPilotData.openOrCreate();
        AutoPilotData.initialize();
        MiscData.openOrCreate();
        MiscData.initialize();
        AcfSystemsData.openOrCreate();
        AcfSystemsData.initialize();
        ButtonData.openOrCreate();
        ButtonData.initialize();
        EFISUtils.initialize();
    }

    private void loadIni()
    {
        // Every setting falls back to a default when its key is missing. The setup dialog calls
        // this again so changes apply on the next read tick.
        if (IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905932)) != null)
        {
            pilotSideSelection = IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905932));
        }
        else
        {
            pilotSideSelection = StringTable.ao(520905932);
        }
        if (IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905885)) != null)
        {
            headingSource = IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905885));
        }
        else
        {
            headingSource = StringTable.ao(520905898);
        }
        if (IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905976)) != null)
        {
            // Convert.ToBoolean accepts only the text forms of true and false. Other saved text
            // throws here, and the Load handler does not catch it.
            hideToSimulator = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905976)));
        }
        else
        {
            hideToSimulator = true;
        }
        if (IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905967)) != null)
        {
            hideInstrument = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringTable.ao(520905949), StringTable.ao(520905967)));
        }
        else
        {
            hideInstrument = false;
        }
    }

    //======================================================================
    private void widget_ehsi_MouseDown(object sender, MouseEventArgs e)
    {
        // Only a left press on a visible widget can start a drag.
        if (widget_ehsi.Visible && e.Button == MouseButtons.Left)
        {
            if (panelLocked)
            {
                // A locked panel only shows the No cursor, and the form does not move.
                Cursor.Current = Cursors.No;
            }
            else
            {
                Cursor.Current = Cursors.Hand;
                // Mouse capture is released before the window message is sent to the form's own
                // handle. saveData records the form's final location when the form is deactivated.
                ReleaseCapture();
                SendMessage(this.Handle, 161, 2, 0);
            }
        }
    }

    //======================================================================
    private void Form_Deactivate(object sender, EventArgs e)
    {
        // Saving on deactivation is what stores the position after a drag, since the drag handler
        // does not save.
        saveData();
    }

    //======================================================================
    private string setSerialText(double text)
    {
        // Formats the value with the default ToString for double, which follows the current
        // culture.
        return text.ToString();
    }

    //======================================================================
    private void widget_ehsi_MouseUp(object sender, MouseEventArgs e)
    {
        // Resets the Hand or No cursor that widget_ehsi_MouseDown set.
        Cursor.Current = Cursors.Default;
    }

    //======================================================================
    private void contextMenuStrip_toolStripMenuItem_configurePanel_Click(object sender, EventArgs e)
    {
        // The dialog is modal and disposed right away. loadIni then reads back whatever settings
        // it wrote.
        InstrumentSelectForm setupWindow = new InstrumentSelectForm();
        setupWindow.ShowDialog();
        setupWindow.Dispose();
        loadIni();
    }

    //======================================================================
    private void contextMenuStrip_panelLock_Apply(object sender, EventArgs e)
    {
        // CheckOnClick toggles Checked before Click is raised, so this writes and applies the new
        // lock state.
        IniFiles.WriteInstrumentIni(StringTable.ao(520906417), StringTable.ao(520906306), contextMenuStrip_toolStripMenuItem_panelLock.Checked.ToString());
        panelLocked = contextMenuStrip_toolStripMenuItem_panelLock.Checked;
    }

    //======================================================================
    private void timerInstrument_Tick(object sender, EventArgs e)
    {

        double tempDegreeCalc;

        if (headingTicksLeft > 0)
        {
            // Negates the dial value to get a heading, adds the step, wraps and negates back. For
            // example, a dial of -358 with a step of 2 makes 360, which wraps to 0 and is stored
            // as 0.
            tempDegreeCalc = (headingCard.Value * -1) + headingStep;
            // Sums at or above 360 lose 360 and sums at or below 0 gain 360. So a result of
            // exactly 360 becomes 0, and exactly 0 becomes 360.
            if (tempDegreeCalc >= 360)
            {
                headingCard.Value = (tempDegreeCalc - 360) * -1;
            }
            else if (tempDegreeCalc <= 0)
            {
                headingCard.Value = (360 + tempDegreeCalc) * -1;
            }
            else
            {
                headingCard.Value = (tempDegreeCalc) * -1;
            }
            headingTicksLeft--;
        }

        if (headingBugTicksLeft > 0)
        {
            // Same wrap as the heading card, but without negation. A bug at 1 stepped by -1 gives
            // 0, which is stored as 360.
            tempDegreeCalc = headingBug.Value + headingBugStep;
            if (tempDegreeCalc >= 360)
            {
                headingBug.Value = tempDegreeCalc - 360;
            }
            else if (tempDegreeCalc <= 0)
            {
                headingBug.Value = 360 + tempDegreeCalc;
            }
            else
            {
                headingBug.Value = tempDegreeCalc;
            }
            headingBugTicksLeft--;
        }

        // The course and ADF needles step and wrap exactly like the heading bug.
        if (courseTicksLeft > 0)
        {
            tempDegreeCalc = course.Value + courseStep;
            if (tempDegreeCalc >= 360)
            {
                course.Value = tempDegreeCalc - 360;
            }
            else if (tempDegreeCalc <= 0)
            {
                course.Value = 360 + tempDegreeCalc;
            }
            else
            {
                course.Value = tempDegreeCalc;
            }
            courseTicksLeft--;
        }

        if (adfTicksLeft > 0)
        {
            tempDegreeCalc = adfNeedle.Value + adfStep;
            if (tempDegreeCalc >= 360)
            {
                adfNeedle.Value = tempDegreeCalc - 360;
            }
            else if (tempDegreeCalc <= 0)
            {
                adfNeedle.Value = 360 + tempDegreeCalc;
            }
            else
            {
                adfNeedle.Value = tempDegreeCalc;
            }
            adfTicksLeft--;
        }

        // Deviation moves linearly without wrapping, because it is a displacement and not an
        // angle.
        if (deviationTicksLeft > 0)
        {
            courseDeviation.Value = courseDeviation.Value + deviationStep;
            deviationTicksLeft--;
        }
    }

    //======================================================================
    private void setMenuNavModes(double navMode)
    {
        // Only modes 0, 1 and 2 are handled. Any other value leaves the pointers and washOut as
        // they were.
        if (navMode == 0)
        {
            pitchNeedle.Visible = false;
            roll.Visible = false;
            washOut.Value = 0;
        }
        else if (navMode == 1)
        {
            pitchNeedle.Visible = false;
            roll.Visible = true;
            washOut.Value = 1;
        }
        else if (navMode == 2)
        {
            pitchNeedle.Visible = true;
            roll.Visible = false;
            washOut.Value = 1;
        }
    }

    //======================================================================
    private void setLabelNavModes(double navMode)
    {
        // Picks which stored ID the label shows. Any value other than 0, 1 or 2 leaves the
        // previous text.
        if (navMode == 0)
        {
            navIdLabel.Text = nav1ID;
        }
        else if (navMode == 1)
        {
            navIdLabel.Text = nav2ID;
        }
        else if (navMode == 2)
        {
            navIdLabel.Text = gpsID;
        }
    }

    //======================================================================
    private void calculateTimeToStation(double speed, double dist)
    {
        // Divides distance by speed and multiplies by 60, so 30 and 120 give 15. The result is
        // capped at 99. A zero or negative input shows 0 instead of dividing.
        if ((speed > 0) && (dist > 0))
        {

            if ((dist / speed) * 60 >= 99)
            {
                timeToStation.Value = 99;
            }
            else
            {
                timeToStation.Value = Math.Round((dist / speed) * 60);
            }


        }
        else
        {
            timeToStation.Value = 0;
        }

    }

    //======================================================================
    private double setDisplayTo3(double setThis)
    {
        // Caps large values at 999.9. Values below that, including negative ones, pass through
        // unchanged.
        if (setThis >= 999.9)
        {
            return 999.9;
        }
        else
        {
            return setThis;
        }
    }

    //======================================================================
    private void Switches(string switchData)
    {
        // The four course strings and the four heading-bug strings form decrement and increment
        // pairs, one string of each pair per side. Each change moves the dial by 1 degree at once,
        // with no stepping, then sends the status prefix plus the new value and a command string.
        if (switchData == StringTable.ao(520906601))
        {
            // Decrement wraps below 0, so 0 becomes 359, while 0.5 becomes 359.5.
            if ((course.Value - 1) < 0)
            {
                course.Value = course.Value - 1 + 360;
            }
            else
            {
                course.Value = course.Value - 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520906522) + course.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520906497));
        }
        else if (switchData == StringTable.ao(520906546))
        {
            if ((course.Value - 1) < 0)
            {
                course.Value = course.Value - 1 + 360;
            }
            else
            {
                course.Value = course.Value - 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520906557) + course.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520906542));
        }
        else if (switchData == StringTable.ao(520904921))
        {
            // Increment wraps only above 360, so 359 becomes 360 and 360 becomes 1.
            if ((course.Value + 1) > 360)
            {
                course.Value = course.Value + 1 - 360;
            }
            else
            {
                course.Value = course.Value + 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520906522) + course.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904906));
        }
        else if (switchData == StringTable.ao(520904951))
        {
            if ((course.Value + 1) > 360)
            {
                course.Value = course.Value + 1 - 360;
            }
            else
            {
                course.Value = course.Value + 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520906557) + course.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904934));
        }
        else if (switchData == StringTable.ao(520904849))
        {
            // The heading bug wraps the same way as the course, with its own status and command
            // strings.
            if ((headingBug.Value - 1) < 0)
            {
                headingBug.Value = headingBug.Value - 1 + 360;
            }
            else
            {
                headingBug.Value = headingBug.Value - 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520904834) + headingBug.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904841));
        }
        else if (switchData == StringTable.ao(520904890))
        {
            if ((headingBug.Value - 1) < 0)
            {
                headingBug.Value = headingBug.Value - 1 + 360;
            }
            else
            {
                headingBug.Value = headingBug.Value - 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520904869) + headingBug.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904790));
        }
        else if (switchData == StringTable.ao(520904769))
        {
            if ((headingBug.Value + 1) > 360)
            {
                headingBug.Value = headingBug.Value + 1 - 360;
            }
            else
            {
                headingBug.Value = headingBug.Value + 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520904834) + headingBug.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904818));
        }
        else if (switchData == StringTable.ao(520904831))
        {
            if ((headingBug.Value + 1) > 360)
            {
                headingBug.Value = headingBug.Value + 1 - 360;
            }
            else
            {
                headingBug.Value = headingBug.Value + 1;
            }
            StatusSocket.sendInstrumentStatus(StringTable.ao(520904869) + headingBug.Value);
            CommandSocket.sendToSituation3K(StringTable.ao(520904814));
        }
    }

    //======================================================================
    private void contextMenuStrip_toolStripMenuItem_sizeReset_Click(object sender, EventArgs e)
    {
        // The new scale is not saved here. It is written by the next saveData, for example when
        // the form is deactivated. This item is disabled while the panel is locked.
        imageScale = 1.0;
        resizeInstrument(imageScale);
    }

    //======================================================================
    private void contextMenuStrip_toolStripMenuItem_closeInstrument_Click(object sender, EventArgs e)
    {
        // Close is only reachable when not hosted, since the constructor hides this item for
        // hosted copies.
        this.Close();
    }

    //======================================================================
    private void changeVisibilityOfInstrument(bool showInstrument)
    {
        // Changes hsiGroup only when its visibility equals the argument, and then sets it to the
        // opposite. So true leaves the group hidden and false leaves it shown. Repeated calls with
        // the same argument do nothing, and the catch absorbs a null group.
        try
        {
            if (hsiGroup.Visible == showInstrument)
            {
                if (showInstrument)
                {
                    hsiGroup.Visible = false;

                }
                else
                {
                    hsiGroup.Visible = true;
                }
                // Records the last argument that actually changed the group.
                serialVisibility = showInstrument;
            }
        }
        catch (Exception) { }
    }

    //======================================================================
    private void timerRead_Tick(object sender, EventArgs e)
    {

        // Each side's list holds that side's strings for the switches it reacts to. Only presses
        // in the list for the current side are handled.
        string[] pilotSwitches = { StringTable.ao(520904729), StringTable.ao(520904714), StringTable.ao(520904921), StringTable.ao(520906601) };
        string[] copilotSwitches = { StringTable.ao(520904759), StringTable.ao(520904742), StringTable.ao(520904951), StringTable.ao(520906546) };

        // Any exception ends this tick silently. The rest of the update is skipped, and the next
        // tick starts over with fresh reads.
        try
        {
            // All maps are read first, so every decision below uses one snapshot.
            FlightData.read();
            AutoPilotData.read();
            NavigationData.read();
            HSIData.read();
            GPSData.read();
            AcfSystemsData.read();
            MiscData.read();

            //
            // PILOT HEADING CONTROL
            //
            double target = 0;
            // The pilot side follows headingSource. When the simulator value does not match, every
            // branch falls back to the pilot vacuum heading. An unmatched headingSource leaves the
            // target at 0.
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                if (headingSource == StringTable.ao(520905870))
                {
                    target = FlightData.data.VacuumHeadingPilot;
                }
                else if (headingSource == StringTable.ao(520905915))
                {
                    if (MiscData.data.Simulator == StringTable.ao(520905169))
                    {
                        target = FlightData.data.ElectricHeadingPilot;
                    }
                    else
                    {
                        target = FlightData.data.VacuumHeadingPilot;
                    }
                }
                else if (headingSource == StringTable.ao(520905898))
                {
                    if (MiscData.data.Simulator == StringTable.ao(520905169))
                    {
                        target = FlightData.data.AHARSHeadingPilot;
                    }
                    else
                    {
                        target = FlightData.data.VacuumHeadingPilot;
                    }
                }
            }
            else
            {
                if (headingSource == StringTable.ao(520905870))
                {
                    if (MiscData.data.Simulator == StringTable.ao(520905169))
                    {
                        target = FlightData.data.VacuumHeadingCopilot;
                    }
                    else
                    {
                        target = FlightData.data.VacuumHeadingPilot;
                    }

                }
                else if (headingSource == StringTable.ao(520905915))
                {
                    if (MiscData.data.Simulator == StringTable.ao(520905169))
                    {
                        target = FlightData.data.ElectricHeadingCopilot;
                    }
                    else
                    {
                        target = FlightData.data.VacuumHeadingPilot;
                    }

                }
                else if (headingSource == StringTable.ao(520905898))
                {
                    if (MiscData.data.Simulator == StringTable.ao(520905169))
                    {
                        target = FlightData.data.AHARSHeadingCopilot;
                    }
                    else
                    {
                        target = FlightData.data.VacuumHeadingPilot;
                    }

                }
            }

            // Undoes the negation the heading card stores.
            double shownHeading = (headingCard.Value * -1);

            // Each read restarts the animation from the shown value, with stepCount ticks and an
            // even step. For example, shown 350 and target 10 with 10 ticks: the difference 340
            // exceeds 200, so the step is (10 + 360 - 350) / 10 = +2, going through 360. A
            // difference of 190 is travelled directly.
            if (target != shownHeading)
            {
                headingTicksLeft = stepCount;
                if (target > shownHeading)
                {
                    if ((target - shownHeading) > 200)
                    {
                        headingStep = ((target - shownHeading) - 360) / headingTicksLeft;
                    }
                    else
                    {
                        headingStep = (target - shownHeading) / headingTicksLeft;
                    }
                }
                else if (target < shownHeading)
                {
                    if ((shownHeading - target) > 200)
                    {
                        headingStep = (target + 360 - shownHeading) / headingTicksLeft;
                    }
                    else
                    {
                        headingStep = (target - shownHeading) / headingTicksLeft;
                    }
                }
            }
            else
            {
                // When target and shown value match, any pending motion is cancelled so the next
                // tick leaves the dial alone.
                headingTicksLeft = 0;
                headingStep = 0;
            }


            //
            // SELECTED HEADING CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // The copilot's selected heading is used only when the simulator value matches.
                // Otherwise the pilot's value is used on both sides.
                target = AutoPilotData.data.HeadingSelectedPilot;
            }
            else if (MiscData.data.Simulator == StringTable.ao(520905169))
            {
                target = AutoPilotData.data.HeadingSelectedCopilot;
            }
            else
            {
                target = AutoPilotData.data.HeadingSelectedPilot;
            }

            double shownHeadingBug = headingBug.Value;

            // Same retargeting rule as the heading card, but on the plain bug value. Shown 10 and
            // target 350 give (340 - 360) / 10 = -2 per tick.
            if (target != shownHeadingBug)
            {
                headingBugTicksLeft = stepCount;
                if (target > shownHeadingBug)
                {
                    if ((target - shownHeadingBug) > 200)
                    {
                        headingBugStep = ((target - shownHeadingBug) - 360) / headingBugTicksLeft;
                    }
                    else
                    {
                        headingBugStep = (target - shownHeadingBug) / headingBugTicksLeft;
                    }
                }
                else if (target < shownHeadingBug)
                {
                    if ((shownHeadingBug - target) > 200)
                    {
                        headingBugStep = (target + 360 - shownHeadingBug) / headingBugTicksLeft;
                    }
                    else
                    {
                        headingBugStep = (target - shownHeadingBug) / headingBugTicksLeft;
                    }
                }
            }
            else
            {
                headingBugTicksLeft = 0;
                headingBugStep = 0;
            }

            //
            // COURSE (CRS) CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // Course follows the selected side only. Any selection other than the pilot string
                // reads the copilot value.
                target = HSIData.data.CRSPilot;
            }
            else
            {
                target = HSIData.data.CRSCopilot;
            }

            double shownCourse = course.Value;

            if (target != shownCourse)
            {
                courseTicksLeft = stepCount;
                if (target > shownCourse)
                {
                    if ((target - shownCourse) > 200)
                    {
                        courseStep = ((target - shownCourse) - 360) / courseTicksLeft;
                    }
                    else
                    {
                        courseStep = (target - shownCourse) / courseTicksLeft;
                    }
                }
                else if (target < shownCourse)
                {
                    if ((shownCourse - target) > 200)
                    {
                        courseStep = (target + 360 - shownCourse) / courseTicksLeft;
                    }
                    else
                    {
                        courseStep = (target - shownCourse) / courseTicksLeft;
                    }
                }
            }
            else
            {
                courseTicksLeft = 0;
                courseStep = 0;
            }

            //
            // DEVIATION (HDEF) CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // Scales the deviation by 2.5, so 2 becomes 5, and splits the difference into even
                // steps with no wrap.
                target = HSIData.data.HDEFPilot * 2.5;
            }
            else
            {
                target = HSIData.data.HDEFCopilot * 2.5;
            }

            double shownDeviation = courseDeviation.Value;

            if (target != shownDeviation)
            {
                deviationTicksLeft = stepCount;
                deviationStep = (target - shownDeviation) / deviationTicksLeft;
            }
            else
            {
                deviationTicksLeft = 0;
                deviationStep = 0;
            }

            //
            // ADF NEEDLE CONTROL
            //
            target = NavigationData.data.ADF1Bearing;

            // The ADF bearing comes from a single source for both sides, then uses the same
            // stepping and wrap rule as the heading.
            double shownAdfBearing = adfNeedle.Value;

            if (target != shownAdfBearing)
            {
                adfTicksLeft = stepCount;
                if (target > shownAdfBearing)
                {
                    if ((target - shownAdfBearing) > 200)
                    {
                        adfStep = ((target - shownAdfBearing) - 360) / adfTicksLeft;
                    }
                    else
                    {
                        adfStep = (target - shownAdfBearing) / adfTicksLeft;
                    }
                }
                else if (target < shownAdfBearing)
                {
                    if ((shownAdfBearing - target) > 200)
                    {
                        adfStep = (target + 360 - shownAdfBearing) / adfTicksLeft;
                    }
                    else
                    {
                        adfStep = (target - shownAdfBearing) / adfTicksLeft;
                    }
                }
            }
            else
            {
                adfTicksLeft = 0;
                adfStep = 0;
            }

            //
            // PILOT/COPILOT NAV FLAGS CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // The nav flags and the sections below match the second side string explicitly. A
                // selection matching neither side leaves mode, source, DME, speed and distance
                // unchanged.
                setMenuNavModes(HSIData.data.TFPilot);
            }
            else if (pilotSideSelection == StringTable.ao(520905732))
            {
                setMenuNavModes(HSIData.data.TFCopilot);
            }

            if (pilotSideSelection == StringTable.ao(520905932))
            {
                navSource.Value = HSIData.data.SRCPilot;
            }
            else if (pilotSideSelection == StringTable.ao(520905732))
            {
                navSource.Value = HSIData.data.SRCCopilot;
            }

            // The IDs are refreshed before setLabelNavModes, so the label shows this read's
            // identifiers.
            nav1ID = NavigationData.data.N1ID;
            nav2ID = NavigationData.data.N2ID;
            gpsID = GPSData.data.NAVID;

            // Uses the source value set just above, which is 0, 1 or 2, to choose the label text.
            setLabelNavModes(navSource.Value);

            //
            // PILOT/COPILOT DME CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // The distance-measuring dial is set directly, without stepping.
                dme.Value = HSIData.data.DMEPilot;
            }
            else if (pilotSideSelection == StringTable.ao(520905732))
            {
                dme.Value = HSIData.data.DMECopilot;
            }

            //
            // PILOT/COPILOT SPEED CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // Speed is kept in a field so the distance section below can pass it to
                // calculateTimeToStation.
                speed = HSIData.data.SPDPilot;
            }
            else if (pilotSideSelection == StringTable.ao(520905732))
            {
                speed = HSIData.data.SPDCopilot;
            }

            //
            // PILOT/COPILOT DISTANCE CONTROL
            //
            if (pilotSideSelection == StringTable.ao(520905932))
            {
                // Distance is rounded to two decimals, then capped at 999.9 before it also feeds
                // calculateTimeToStation.
                distance.Value = setDisplayTo3(Math.Round(HSIData.data.DISPilot, 2));
                // Time to station uses the rounded and capped distance, so the dial and the
                // minutes agree. A distance of 12.345 shows as 12.35.
                calculateTimeToStation(speed, distance.Value);
            }
            else if (pilotSideSelection == StringTable.ao(520905732))
            {
                distance.Value = setDisplayTo3(Math.Round(HSIData.data.DISCopilot, 2));
                calculateTimeToStation(speed, distance.Value);
            }

            if (GPSData.data.NAVID != gpsID)
            {
                gpsID = GPSData.data.NAVID;
            }

            if (FlightData.data.GroundSpeed != groundSpeed.Value)
            {
                groundSpeed.Value = Conv.MPStoKNOTS(FlightData.data.GroundSpeed);
            }

            // A press is removed from ButtonData only after this instrument handles it. A press
            // for the other side, or one not in either list, is left in place.
            ButtonData.getButtonPress();
            if (pilotSwitches.Contains(ButtonData.data.ButtonPressed) && pilotSideSelection == StringTable.ao(520905932))
            {
                Switches(ButtonData.data.ButtonPressed);
                ButtonData.removeButtonPress();
            }
            else if (copilotSwitches.Contains(ButtonData.data.ButtonPressed) && pilotSideSelection == StringTable.ao(520905732))
            {
                Switches(ButtonData.data.ButtonPressed);
                ButtonData.removeButtonPress();
            }

            // Avionics powered with both settings true: the battery decides the call. Avionics
            // powered with hideInstrument false: the call is true. Otherwise the call is true only
            // when hideInstrument is set, a battery is on and hideToSimulator is false.
            if (hideToSimulator && AcfSystemsData.data.AvionicsPowerOn > 0 && hideInstrument)
            {
                if ((AcfSystemsData.data.Battery1PowerOn > 0 || AcfSystemsData.data.Battery2PowerOn > 0))
                {
                    changeVisibilityOfInstrument(true);
                }
                else
                {
                    changeVisibilityOfInstrument(false);
                }
            }
            else if (hideToSimulator && AcfSystemsData.data.AvionicsPowerOn > 0 && !hideInstrument)
            {
                changeVisibilityOfInstrument(true);
            }
            else
            {
                if (hideInstrument && (AcfSystemsData.data.Battery1PowerOn > 0 || AcfSystemsData.data.Battery2PowerOn > 0))
                {
                    if (hideToSimulator == false)
                    {
                        changeVisibilityOfInstrument(true);
                    }
                    else
                    {
                        changeVisibilityOfInstrument(false);
                    }

                }
                else
                {
                    changeVisibilityOfInstrument(false);
                }

            }
        }


        catch (Exception) { }
    }

    //======================================================================
    private void contextMenuStrip_toolStripMenuItem_panelLock_CheckedChanged(object sender, EventArgs e)
    {
        // While the lock is checked, Scale Reset is disabled so the scale cannot change through
        // the menu.
        if (contextMenuStrip_toolStripMenuItem_panelLock.Checked)
        {
            contextMenuStrip_toolStripMenuItem_sizeReset.Enabled = false;
        }
        else
        {
            contextMenuStrip_toolStripMenuItem_sizeReset.Enabled = true;
        }
    }

    //======================================================================
    protected override void Dispose(bool disposing)
    {
        // The components container owns the designer timers and the context menu. Disposing it
        // stops and frees them with the form.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    //======================================================================
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationInstrumentForm));
        this.timerInstrument = new System.Windows.Forms.Timer(this.components);
        this.widget_ehsi = new PerpetuumSoft.Instrumentation.Windows.Forms.Widget();
        this.contextMenuStrip_Setup = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.contextMenuStrip_toolStripMenuItem_configurePanel = new System.Windows.Forms.ToolStripMenuItem();
        this.contextMenuStrip_toolStripMenuItem_panelLock = new System.Windows.Forms.ToolStripMenuItem();
        this.contextMenuStrip_toolStripSeparator_2 = new System.Windows.Forms.ToolStripSeparator();
        this.contextMenuStrip_toolStripMenuItem_sizeReset = new System.Windows.Forms.ToolStripMenuItem();
        this.contextMenuStrip_toolStripSeparator_3 = new System.Windows.Forms.ToolStripSeparator();
        this.contextMenuStrip_toolStripMenuItem_closeInstrument = new System.Windows.Forms.ToolStripMenuItem();
        this.timerRead = new System.Windows.Forms.Timer(this.components);
        this.contextMenuStrip_Setup.SuspendLayout();
        this.SuspendLayout();
        // 
        // timerInstrument
        // 
        this.timerInstrument.Interval = 50;
        this.timerInstrument.Tick += new System.EventHandler(this.timerInstrument_Tick);
        // 
        // widget_ehsi
        // 
        this.widget_ehsi.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
        this.widget_ehsi.ContextMenuStrip = this.contextMenuStrip_Setup;
        this.widget_ehsi.Cursor = System.Windows.Forms.Cursors.Default;
        this.widget_ehsi.HideFocusRectangle = true;
        this.widget_ehsi.InstrumentationStream = resources.GetString("widget_ehsi.InstrumentationStream");
        this.widget_ehsi.Location = new System.Drawing.Point(0, 0);
        this.widget_ehsi.Name = "widget_ehsi";
        this.widget_ehsi.Size = new System.Drawing.Size(320, 320);
        this.widget_ehsi.TabIndex = 1;
        this.widget_ehsi.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
        this.widget_ehsi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.widget_ehsi_MouseDown);
        this.widget_ehsi.MouseUp += new System.Windows.Forms.MouseEventHandler(this.widget_ehsi_MouseUp);
        // 
        // contextMenuStrip_Setup
        // 
        this.contextMenuStrip_Setup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.contextMenuStrip_Setup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuStrip_toolStripMenuItem_configurePanel,
            this.contextMenuStrip_toolStripMenuItem_panelLock,
            this.contextMenuStrip_toolStripSeparator_2,
            this.contextMenuStrip_toolStripMenuItem_sizeReset,
            this.contextMenuStrip_toolStripSeparator_3,
            this.contextMenuStrip_toolStripMenuItem_closeInstrument});
        this.contextMenuStrip_Setup.Name = "contextMenuStrip_Setup";
        this.contextMenuStrip_Setup.Size = new System.Drawing.Size(182, 104);
        // 
        // contextMenuStrip_toolStripMenuItem_configurePanel
        // 
        this.contextMenuStrip_toolStripMenuItem_configurePanel.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuStrip_toolStripMenuItem_configurePanel.Image")));
        this.contextMenuStrip_toolStripMenuItem_configurePanel.Name = "contextMenuStrip_toolStripMenuItem_configurePanel";
        this.contextMenuStrip_toolStripMenuItem_configurePanel.Size = new System.Drawing.Size(181, 22);
        this.contextMenuStrip_toolStripMenuItem_configurePanel.Text = "Instrument Setup";
        this.contextMenuStrip_toolStripMenuItem_configurePanel.ToolTipText = "Open Setup Window";
        this.contextMenuStrip_toolStripMenuItem_configurePanel.Click += new System.EventHandler(this.contextMenuStrip_toolStripMenuItem_configurePanel_Click);
        // 
        // contextMenuStrip_toolStripMenuItem_panelLock
        // 
        this.contextMenuStrip_toolStripMenuItem_panelLock.CheckOnClick = true;
        this.contextMenuStrip_toolStripMenuItem_panelLock.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuStrip_toolStripMenuItem_panelLock.Image")));
        this.contextMenuStrip_toolStripMenuItem_panelLock.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.contextMenuStrip_toolStripMenuItem_panelLock.Name = "contextMenuStrip_toolStripMenuItem_panelLock";
        this.contextMenuStrip_toolStripMenuItem_panelLock.Size = new System.Drawing.Size(181, 22);
        this.contextMenuStrip_toolStripMenuItem_panelLock.Text = "Instrument Lock";
        this.contextMenuStrip_toolStripMenuItem_panelLock.ToolTipText = "Locks Instrument at last position";
        this.contextMenuStrip_toolStripMenuItem_panelLock.CheckedChanged += new System.EventHandler(this.contextMenuStrip_toolStripMenuItem_panelLock_CheckedChanged);
        this.contextMenuStrip_toolStripMenuItem_panelLock.Click += new System.EventHandler(this.contextMenuStrip_panelLock_Apply);
        // 
        // contextMenuStrip_toolStripSeparator_2
        // 
        this.contextMenuStrip_toolStripSeparator_2.Name = "contextMenuStrip_toolStripSeparator_2";
        this.contextMenuStrip_toolStripSeparator_2.Size = new System.Drawing.Size(178, 6);
        // 
        // contextMenuStrip_toolStripMenuItem_sizeReset
        // 
        this.contextMenuStrip_toolStripMenuItem_sizeReset.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuStrip_toolStripMenuItem_sizeReset.Image")));
        this.contextMenuStrip_toolStripMenuItem_sizeReset.Name = "contextMenuStrip_toolStripMenuItem_sizeReset";
        this.contextMenuStrip_toolStripMenuItem_sizeReset.Size = new System.Drawing.Size(181, 22);
        this.contextMenuStrip_toolStripMenuItem_sizeReset.Text = "Scale Reset";
        this.contextMenuStrip_toolStripMenuItem_sizeReset.Click += new System.EventHandler(this.contextMenuStrip_toolStripMenuItem_sizeReset_Click);
        // 
        // contextMenuStrip_toolStripSeparator_3
        // 
        this.contextMenuStrip_toolStripSeparator_3.Name = "contextMenuStrip_toolStripSeparator_3";
        this.contextMenuStrip_toolStripSeparator_3.Size = new System.Drawing.Size(178, 6);
        // 
        // contextMenuStrip_toolStripMenuItem_closeInstrument
        // 
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuStrip_toolStripMenuItem_closeInstrument.Image")));
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.Name = "contextMenuStrip_toolStripMenuItem_closeInstrument";
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.Size = new System.Drawing.Size(181, 22);
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.Text = "Close";
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.ToolTipText = "Close instrument";
        this.contextMenuStrip_toolStripMenuItem_closeInstrument.Click += new System.EventHandler(this.contextMenuStrip_toolStripMenuItem_closeInstrument_Click);
        // 
        // timerRead
        // 
        this.timerRead.Tick += new System.EventHandler(this.timerRead_Tick);
        // 
        // ehsi
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.DarkSlateGray;
        this.ClientSize = new System.Drawing.Size(320, 320);
        this.ControlBox = false;
        this.Controls.Add(this.widget_ehsi);
        this.DoubleBuffered = true;
        this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ehsi";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.TopMost = true;
        this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
        this.Deactivate += new System.EventHandler(this.Form_Deactivate);
        this.Load += new System.EventHandler(this.initializeInstrument);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.widget_ehsi_MouseDown);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.widget_ehsi_MouseUp);
        this.contextMenuStrip_Setup.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    //=== IMPORTS ==========================================================

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    /// <summary>
    /// Called just before SendMessage in widget_ehsi_MouseDown to release mouse capture.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern bool ReleaseCapture();

    //=== VARIABLES ========================================================
    public string[] commandLineArgs = Environment.GetCommandLineArgs();
    /// <summary>
    /// 1 means 320 by 320 pixels. The wheel, the keys, the ini file and Scale Reset change it, and
    /// resizeInstrument applies it.
    /// </summary>
    private double imageScale = 1;
    /// <summary>
    /// Set at construction, from the host's default stepping when one is given. If it is zero or
    /// negative, the counters never exceed 0 and the needles never move.
    /// </summary>
    private int stepCount = InstrumentSettings.defaultStepping;
    /// <summary>
    /// Default used until loadIni reads the ini file. loadIni sets true again when the key is
    /// missing.
    /// </summary>
    private bool hideToSimulator = true;
    /// <summary>
    /// Written by changeVisibilityOfInstrument with the argument that last toggled the group.
    /// </summary>
    private bool serialVisibility = true;
    /// <summary>
    /// Compared with the pilot and copilot strings throughout the read tick. It starts on the pilot
    /// value.
    /// </summary>
    private string pilotSideSelection = StringTable.ao(520905932);
    /// <summary>
    /// Starting source before loadIni runs. When the key is missing, loadIni replaces it with a
    /// different source.
    /// </summary>
    private string headingSource = StringTable.ao(520905870);

    /// <summary>
    /// Empty until the first read tick fills these from the navigation and GPS maps for the label.
    /// </summary>
    private string nav1ID = String.Empty;
    private string nav2ID = String.Empty;
    private string gpsID = String.Empty;
}
