/*
 * Checks the transponder panel. Tests set the squawk code, mode and power in the maps, start the
 * form, and check the four digit sliders and the overlay group. They also check the commands sent
 * on the command port for knob clicks, the ident click, mode changes and panel buttons.
 */
using System.Collections.Generic;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using Utility;
using Xunit;

public sealed class TransponderTests : Harness
{
    /// <summary>
    /// Joins the four slider values, each printed as its own number, so 0, 0, 2, 1 gives "0021".
    /// </summary>
    private static string Code(InstrumentPanel form)
    {
        return "" + Value(form, "A") + Value(form, "B") + Value(form, "C") + Value(form, "D");
    }

    private static void Power(double on)
    {
        AcfSystemsData.data.AvionicsPowerOn = on;
        AcfSystemsData.write();
    }

    [Fact]
    public void ShowsTheSquawkCodeWithLeadingZerosOncePowerIsSeen()
    {
        OnUiThread(() =>
        {
            // The code 21 is written before start, but with power off the digits stay 0000 and the
            // overlay shows; once power is 1, the form shows 0021 and hides the overlay.
            RadioData.data.XPNDR = 21;
            RadioData.write();
            InstrumentPanel form = Start<InstrumentPanel>();
            Pump(400);
            Assert.Equal("0000", Code(form));
            Assert.True(Element<Group>(form, Constants.XPDR_GROUP_VFRHIGHLIGHT).Visible);
            Power(1);
            Until(() => Code(form) == "0021");
            Assert.False(Element<Group>(form, Constants.XPDR_GROUP_VFRHIGHLIGHT).Visible);
            form.Close();
        });
    }

    [Fact]
    public void KnobsStepTheirPairWrappingAt77AndTheReleaseSendsTheCode()
    {
        OnUiThread(() =>
        {
            RadioData.data.XPNDR = 7777;
            RadioData.write();
            Power(1);
            InstrumentPanel form = Start<InstrumentPanel>();
            Until(() => Code(form) == "7777");
            // Clicks at y 220 step one digit pair from 7777. The x 100 and x 30 clicks wrap the
            // left pair 77 to 00 and back, then give 7677. The x 220 and x 150 clicks wrap the
            // right pair 77 to 00 and back.
            Click(form, 100, 220);
            Assert.Equal("squawk 0077", commands.Last());
            Click(form, 30, 220);
            Assert.Equal("squawk 7777", commands.Last());
            Click(form, 30, 220);
            Assert.Equal("squawk 7677", commands.Last());
            Click(form, 220, 220);
            Assert.Equal("squawk 7600", commands.Last());
            Click(form, 150, 220);
            Assert.Equal("squawk 7677", commands.Last());
            RadioData.data.XPNDR = 1007;
            RadioData.write();
            Until(() => Code(form) == "1007");
            // Each digit runs 0 to 7, so the left pair 10 steps down to 07 and the right pair 07
            // steps up to 10.
            Click(form, 30, 220);
            Assert.Equal("squawk 0707", commands.Last());
            Click(form, 220, 220);
            Assert.Equal("squawk 0710", commands.Last());
            Power(0);
            Until(() => Element<Group>(form, Constants.XPDR_GROUP_VFRHIGHLIGHT).Visible);
            // With power off the overlay shows, and a knob click adds no message to the command
            // port.
            int sent = commands.Read().Count;
            Click(form, 100, 220);
            Assert.Equal(sent, commands.Read().Count);
            form.Close();
        });
    }

    [Fact]
    public void IdentSendsIdent()
    {
        OnUiThread(() =>
        {
            Power(1);
            InstrumentPanel form = Start<InstrumentPanel>();
            Until(() => !Element<Group>(form, Constants.XPDR_GROUP_VFRHIGHLIGHT).Visible);
            // The ident click sends ident and then the current code, here 0000 from the cleared
            // map.
            Click(form, 60, 140);
            Assert.Equal(new[] { "ident", "squawk 0000" }, commands.Read());
            form.Close();
        });
    }

    [Fact]
    public void PowerModeSendsItsFourCommandsAndOffShowsTheOverlay()
    {
        OnUiThread(() =>
        {
            Power(1);
            InstrumentPanel form = Start<InstrumentPanel>();
            // Modes 3, 2, 1 and 0 give test, standby, alt and off, and only off shows the overlay.
            foreach (KeyValuePair<double, string> mode in new Dictionary<double, string> { { 3, "test" }, { 2, "standby" }, { 1, "alt" }, { 0, "off" } })
            {
                RadioData.data.XPMODE = mode.Key;
                RadioData.write();
                Until(() => commands.Last() == mode.Value);
                Assert.Equal(mode.Key == 0, Element<Group>(form, Constants.XPDR_GROUP_VFRHIGHLIGHT).Visible);
            }
            form.Close();
        });
    }

    [Fact]
    public void AcceptedPanelButtonsAreActedOnOnceAndOthersAreLeft()
    {
        OnUiThread(() =>
        {
            RadioData.data.XPNDR = 700;
            RadioData.write();
            Power(1);
            InstrumentPanel form = Start<InstrumentPanel>();
            Until(() => Code(form) == "0700");
            List<double> leftPair = new List<double>();
            Element<Slider>(form, "B").ValueChanged += (s, e) => leftPair.Add(Value(form, "B"));
            // From the three buttons, one press each and 400 ms apart, only one command, test, is
            // sent. The left pair's first change is to 0, and the ADF button stays in the map
            // untaken.
            foreach (string button in new[] { Constants.XPDR_SYS_LTS, Constants.XPDR_SLIDER_B_LOCK, "PANEL_ADF_ACT_STB" })
            {
                ButtonData.data.ButtonPressed = button;
                ButtonData.write();
                Pump(400);
            }
            Assert.Equal(new[] { "test" }, commands.Read());
            Assert.Equal(0, leftPair[0]);
            ButtonData.read();
            Assert.Equal("PANEL_ADF_ACT_STB", ButtonData.data.ButtonPressed);
            form.Close();
        });
    }
}
