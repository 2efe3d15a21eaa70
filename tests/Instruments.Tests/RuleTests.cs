/*
 * Covers settings kept across restarts and a host-style program start. It checks the transponder
 * panel's window place, zoom, lock and bezel choice in its ini, and the ini helper's rules for
 * read, write and remove. It also starts the built ADF program, which reads a per-panel ini, takes
 * a button from the shared button map and sends to a port the test picks.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using Utility;
using Xunit;

public sealed class RuleTests : Harness
{
    [Fact]
    public void WindowPositionScaleLockAndBezelChoiceAreKeptInTheIni()
    {
        OnUiThread(() =>
        {
            // The new folder has no ini yet, so the bezel item starts with the hide text.
            InstrumentPanel form = Start<InstrumentPanel>();
            Assert.Equal(Constants.HIDE_BEZEL_TEXT, MenuItem(form, "showBezelToolStripMenuItem").Text);
            MenuItem(form, "showBezelToolStripMenuItem").PerformClick();
            Assert.False(Element<Group>(form, Constants.XPDR_GROUP_ALTLOWLIGHT).Visible);
            form.Location = new System.Drawing.Point(100, 120);
            MenuItem(form, "lockedToolStripMenuItem").PerformClick();
            // The Add key, delivered straight to the widget's OnKeyDown, raises the zoom; after
            // the restart the scale reads 1.0075.
            Call(WidgetOf(form), "OnKeyDown", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Add));
            form.Close();
            // The second form reads back what the first stored on close: location, zoom, the lock,
            // and the hidden bezel with the menu offering show.
            form = Start<InstrumentPanel>();
            Assert.Equal(new System.Drawing.Point(100, 120), form.Location);
            Assert.Equal(1.0075, WidgetOf(form).ZoomScale);
            Assert.True(MenuItem(form, "lockedToolStripMenuItem").Checked);
            Assert.Equal(Constants.SHOW_BEZEL_TEXT, MenuItem(form, "showBezelToolStripMenuItem").Text);
            Assert.False(Element<Group>(form, Constants.XPDR_GROUP_ALTLOWLIGHT).Visible);
            MenuItem(form, "showBezelToolStripMenuItem").PerformClick();
            Assert.True(Element<Group>(form, Constants.XPDR_GROUP_ALTLOWLIGHT).Visible);
            Assert.Equal(Constants.HIDE_BEZEL_TEXT, MenuItem(form, "showBezelToolStripMenuItem").Text);
            form.Close();
            // The radio panel has its own bezel item text and bezel group, and only hiding is
            // checked there.
            RadioPanelForm radio = Start<RadioPanelForm>();
            Assert.Equal("Hide Bezel", MenuItem(radio, "dpBezel").Text);
            MenuItem(radio, "dpBezel").PerformClick();
            Assert.False(Element<Group>(radio, "Bezel").Visible);
            radio.Close();
        });
    }

    [Fact]
    public void IniFilesReadNullWhenAbsentAndRemoveKeysAndSections()
    {
        // The path is two folders deep and nothing exists yet; the read gives null, and the first
        // write creates the file.
        ApplicationSettings.iniPathInstrument = folder + @"Panel\1\test.ini";
        Assert.Null(IniFiles.ReadInstrumentIni("A", "x"));
        IniFiles.WriteInstrumentIni("A", "x", "1");
        IniFiles.WriteInstrumentIni("B", "x", "2");
        IniFiles.WriteInstrumentIni("A", "y", "3");
        IniFiles.WriteInstrumentIni("A", "x", "4");
        string file = Path.Combine(folder, "Panel", "1", "test.ini");
        // Sections keep their first-write order, a new key goes to the end of its section, and
        // rewriting x replaces its line in place.
        Assert.Equal(new[] { "[A]", "x=4", "y=3", "[B]", "x=2" }, File.ReadAllLines(file));
        // A null value removes only that key. A null key with a null value then removes the whole
        // section, header included.
        IniFiles.WriteInstrumentIni("A", "x", null);
        Assert.Null(IniFiles.ReadInstrumentIni("A", "x"));
        Assert.Equal("3", IniFiles.ReadInstrumentIni("A", "y"));
        IniFiles.WriteInstrumentIni("A", null, null);
        Assert.Equal(new[] { "[B]", "x=2" }, File.ReadAllLines(file));
    }

    /// <summary>
    /// A host panel starts the ADF with its 11 arguments: the per-panel ini chooses ADF2, a
    /// panel button written to the map in this process is consumed there, and the standby goes
    /// to the given port.
    /// </summary>
    [Fact]
    public void HostStartUsesItsPanelIniAndPortAndSharesTheMaps()
    {
        // Port 0 makes the system pick a free port, which is read back and passed to the program
        // as its port.
        using (UdpClient host = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            int port = ((IPEndPoint)host.Client.LocalEndPoint).Port;
            // Receive throws once 20 s pass without a datagram, which fails the test; the time
            // covers start-up under Mono.
            host.Client.ReceiveTimeout = 20000;
            ApplicationSettings.iniPathInstrument = folder + "Cockpit_Number2.ini";
            IniFiles.WriteInstrumentIni("Save_Values", "ADF_Gauge", "2");
            AcfSystemsData.data.AvionicsPowerOn = 1;
            AcfSystemsData.write();
            RadioData.data.ADF2STBY = 1750;
            RadioData.write();
            // The button is written before start, so the program finds it already waiting in the
            // shared map.
            ButtonData.data.ButtonPressed = "PANEL_ADF_50_DECR_2";
            ButtonData.write();
            // TrimEnd drops the separator the harness appends where that separator is '/'.
            WhileRunning("RadioAdfInstrument.exe", string.Join(" ", "Cockpit 2 127.0.0.1", port, folder.TrimEnd('/'), "False True Off False 100 10"), () =>
            {
                IPEndPoint from = null;
                string message;
                // Selector messages are skipped, so the first standby message is checked: ADF2
                // standby 1750 with the decrement gives 0250.
                do
                {
                    message = Encoding.ASCII.GetString(host.Receive(ref from));
                }
                while (message.StartsWith("PANEL_ADF_FUEL_SEL"));
                Assert.Equal("PANEL_ADF_STANDBY 0250", message);
                // The other process then has to empty the button field within 5 s.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    ButtonData.read();
                    return ButtonData.data.ButtonPressed == "";
                }, 5000));
            });
        }
    }
}
