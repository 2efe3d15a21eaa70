/*
 * Drives the navigation instrument through the shared-memory maps and the harness's two UDP ports.
 * A test writes map fields and starts the form on the UI thread, then pumps its timers until the
 * shown values settle. It then checks sliders, labels, groups, and the messages on the command and
 * status ports. The last test instead starts the built instrument program under Mono with host
 * arguments and watches only the status port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using Utility;
using Xunit;

public sealed class EhsiTests : Harness
{
    /// <summary>
    /// Both flags go out in one map write. The group test hides the HSI first with avionics 1 and
    /// battery 0, then, after the hide setting is written, with both at 1.
    /// </summary>
    private static void Power(double avionics, double battery)
    {
        AcfSystemsData.data.AvionicsPowerOn = avionics;
        AcfSystemsData.data.Battery1PowerOn = battery;
        AcfSystemsData.write();
    }

    [Fact]
    public void HeadingCardTurnsTheShortWayRoundInDefaultSteppingSteps()
    {
        OnUiThread(() =>
        {
            // The slider ends at -350, the negated heading. The first change must be -359 and
            // every change stays between -360 and -349.99, so the card wraps from 0 to the -360
            // end and crosses only the short 10-degree arc.
            FlightData.data.VacuumHeadingPilot = 350;
            FlightData.write();
            NavigationInstrumentForm form = Start<NavigationInstrumentForm>();
            List<double> card = new List<double>();
            Element<Slider>(form, "hsi").ValueChanged += (s, e) => card.Add(Value(form, "hsi"));
            // Until runs the message loop, so the form's timers keep moving the card while the
            // handler records each value.
            Until(() => Math.Abs(Value(form, "hsi") + 350) < 0.01);
            Assert.Equal(-359, card[0], 6);
            Assert.All(card, value => Assert.InRange(value, -360, -349.99));
            form.Close();
        });
    }

    [Fact]
    public void CourseButtonsStepByOneAndSendStatusAndCommand()
    {
        // This is set before the form starts and replaces the harness's 10 for this test only.
        InstrumentSettings.defaultStepping = 0;
        OnUiThread(() =>
        {
            NavigationInstrumentForm form = Start<NavigationInstrumentForm>();
            // Each step holds the button string to write, the course expected in the status
            // message, and the last expected command. The last two steps reuse one button, and 360
            // followed by 1 shows the course wrapping past 360.
            foreach (string[] step in new[] { new[] { "520906601", "359", "520906497" }, new[] { "520904921", "360", "520904906" }, new[] { "520904921", "1", "520904906" } })
            {
                ButtonData.data.ButtonPressed = step[0];
                ButtonData.write();
                // The wait ends when commands and status messages have the same count and the last
                // of each matches; a status message is the fixed prefix followed by the course
                // digits.
                Until(() => status.Read().Count == commands.Read().Count && commands.Messages.Count > 0 && commands.Last() == step[2] && status.Last() == "520906522" + step[1]);
                // Both lists are cleared, so the next step's count comparison and Last see only
                // that step's messages.
                commands.Messages.Clear();
                status.Messages.Clear();
            }
            // After the accepted presses, the form has emptied the button field.
            ButtonData.read();
            Assert.Equal("", ButtonData.data.ButtonPressed);
            ButtonData.data.ButtonPressed = "520906546";
            ButtonData.write();
            // After 300 ms of timer ticks the other button string is still in the map, so the form
            // leaves buttons it does not act on.
            Pump(300);
            ButtonData.read();
            Assert.Equal("520906546", ButtonData.data.ButtonPressed);
            form.Close();
        });
    }

    [Fact]
    public void ShowsNavModeSourceDmeTimeToGoAndGroundSpeedInKnots()
    {
        OnUiThread(() =>
        {
            // TF and SRC are both 2. The checks below tie this state to the pitch needle shown,
            // the roll needle hidden, swtMax 1 and tas-mach 2, with DME 12.5 on ias1 and DIS 5 on
            // ias2.
            HSIData.data.TFPilot = 2;
            HSIData.data.SRCPilot = 2;
            HSIData.data.DMEPilot = 12.5;
            HSIData.data.SPDPilot = 120;
            HSIData.data.DISPilot = 5;
            HSIData.write();
            GPSData.data.NAVID = "GPS1";
            GPSData.write();
            // Ground speed is in metres per second: 10 times 1.9438 gives the 19.438 knots
            // expected on vorneedle to three places.
            FlightData.data.GroundSpeed = 10;
            FlightData.write();
            NavigationInstrumentForm form = Start<NavigationInstrumentForm>();
            // The test waits only for the GPS label and then asserts every other element at once.
            Until(() => Element<Label>(form, "serial").Text == "GPS1");
            Assert.True(Element<Needle>(form, "pitchneedle").Visible);
            Assert.False(Element<Needle>(form, "rollneedle").Visible);
            Assert.Equal(1, Value(form, "swtMax"));
            Assert.Equal(12.5, Value(form, "ias1"));
            Assert.Equal(5, Value(form, "ias2"));
            Assert.Equal(2, Value(form, "tas-mach"));
            Assert.Equal(19.438, Value(form, "vorneedle"), 3);
            form.Close();
        });
    }

    [Fact]
    public void HsiGroupFollowsAvionicsPowerAndTheHideSetting()
    {
        OnUiThread(() =>
        {
            NavigationInstrumentForm form = Start<NavigationInstrumentForm>();
            Group hsi = Element<Group>(form, "gHSI");
            // The maps were cleared, so both power flags are 0 and the group is visible after 300
            // ms; it hides once avionics is 1 and battery 0.
            Pump(300);
            Assert.True(hsi.Visible);
            Power(1, 0);
            Until(() => !hsi.Visible);
            form.Close();
            // This writes the hide setting; a new form starts visible again and hides only with
            // both flags at 1.
            IniFiles.WriteInstrumentIni("520905949", "520905967", "True");
            form = Start<NavigationInstrumentForm>();
            hsi = Element<Group>(form, "gHSI");
            Pump(300);
            Assert.True(hsi.Visible);
            Power(1, 1);
            Until(() => !hsi.Visible);
            form.Close();
        });
    }

    /// <summary>
    /// A host start with default stepping 1 brings the course to the simulator's in one step, so
    /// a press a while later sends the next whole degree.
    /// </summary>
    [Fact]
    public void HostDefaultSteppingTakesEffect()
    {
        // These values are written before the program starts, because the separate process reads
        // the same maps: avionics on and course 100.
        Power(1, 0);
        HSIData.data.CRSPilot = 100;
        HSIData.write();
        // The program is given the harness's interface port, so its status messages reach the
        // status listener on the port above.
        WhileRunning("EhsiInstrument.exe", string.Join(" ", "Cockpit 1 127.0.0.1", InstrumentSettings.interfacePortNumber, folder, "False True Off False 100 1"), () =>
        {
            // The first press gets 20 s to cover program start-up under Mono, and the second gets
            // 5 s. Each press follows a 1 s sleep and a cleared status list, so only the last
            // press's status is checked.
            foreach (int wait in new[] { 20000, 5000 })
            {
                Thread.Sleep(1000);
                status.Messages.Clear();
                ButtonData.data.ButtonPressed = "520904921";
                ButtonData.write();
                Assert.True(SpinWait.SpinUntil(() => status.Read().Count > 0, wait));
            }
            // Course 100 plus one whole degree gives 101 after the fixed status prefix.
            Assert.Equal("520906522101", status.Last());
        });
    }
}
