/*
 * Checks the ADF radio panel. Tests set the radio, simulator-name and power maps, start the form,
 * and check the active and standby values it shows. They also check the commands sent on the
 * command port for mouse clicks at fixed scene points, and how panel buttons in the button map are
 * taken and cleared. Setting Save_Values/ADF_Gauge to 2 makes the form show the second ADF, read
 * either at start or after the settings dialog is confirmed.
 */
using System.Windows.Forms;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using Utility;
using Xunit;

public sealed class RadioAdfTests : Harness
{
    /// <summary>
    /// The ADF2 fields are always one above ADF1, so a shown value tells which receiver the form
    /// reads: 350.6 instead of 350.5, or 251 for an ADF2 standby of 250+1.
    /// </summary>
    private static void Radio(double active, double standby, string simulator = "")
    {
        RadioData.data.ADF1 = active;
        RadioData.data.ADF1STBY = standby;
        RadioData.data.ADF2 = active + 1;
        RadioData.data.ADF2STBY = standby + 1;
        RadioData.write();
        MiscData.data.Simulator = simulator;
        MiscData.write();
        AcfSystemsData.data.AvionicsPowerOn = 1;
        AcfSystemsData.write();
    }

    /// <summary>
    /// Returns only once the form has emptied the button field, so the next assertion sees whatever
    /// the press caused; Until fails the test after 5 s if the button is never taken.
    /// </summary>
    private static void Press(string button)
    {
        ButtonData.data.ButtonPressed = button;
        ButtonData.write();
        Until(() =>
        {
            ButtonData.read();
            return ButtonData.data.ButtonPressed == "";
        });
    }

    [Fact]
    public void ShowsAdf1InTenthsForTheSimulatorThatStoresThemAndAdf2OnceTheOptionsAreReRead()
    {
        OnUiThread(() =>
        {
            // For this simulator name, the stored 3505 shows as 350.5 in tenths, and standby 12000
            // shows as 1200.
            Radio(3505, 12000, "Flight Simulator 98");
            RadioPanelForm form = Start<RadioPanelForm>();
            Until(() => Value(form, "ADF_Active") == 350.5 && Value(form, "ADF_Stby50") == 1200);
            IniFiles.WriteInstrumentIni("Save_Values", "ADF_Gauge", "2");
            // The handler presses OK, and the form then reads ADF2: 3506 shows as 350.6 and 12001
            // as 1200.1.
            WhenShown<SettingsForm>(dialog => Field<Button>(dialog, "okButton").PerformClick());
            MenuItem(form, "dpDisplayPanel").PerformClick();
            Until(() => Value(form, "ADF_Active") == 350.6 && Value(form, "ADF_Stby50") == 1200.1);
            form.Close();
        });
    }

    [Fact]
    public void KnobsStepAndWrapTheStandbyPairsAndTheArrowSwaps()
    {
        OnUiThread(() =>
        {
            Radio(350, 1700);
            RadioPanelForm form = Start<RadioPanelForm>();
            Until(() => Value(form, "ADF_Stby50") == 1700);
            // Clicks at y 215 step the standby from 1700. The clicks at x 100 and x 30 wrap the
            // left pair between 17 and 02 (0200, then 1700). The clicks at x 150 and x 220 wrap
            // the right pair between 00 and 99 (1799, then 1700).
            Click(form, 100, 215);
            Assert.Equal("PANEL_ADF_STANDBY 0200", commands.Last());
            Click(form, 30, 215);
            Assert.Equal("PANEL_ADF_STANDBY 1700", commands.Last());
            Click(form, 150, 215);
            Assert.Equal("PANEL_ADF_STANDBY 1799", commands.Last());
            Click(form, 220, 215);
            Assert.Equal("PANEL_ADF_STANDBY 1700", commands.Last());
            commands.Messages.Clear();
            // The arrow sends the standby as the new active, then the old active 350 as standby,
            // in that order.
            Click(form, 125, 60);
            Assert.Equal(new[] { "PANEL_ADF_ACTIVE 1700", "PANEL_ADF_STANDBY 0350" }, commands.Read());
            form.Close();
        });
    }

    [Fact]
    public void SelectorSendsItsFourPositionsAndLightsTheRightGroupOnlyAtDown()
    {
        OnUiThread(() =>
        {
            Radio(350, 1700);
            RadioPanelForm form = Start<RadioPanelForm>();
            Until(() => !Element<Group>(form, "LightRight").Visible);
            MenuItem(form, "dpDisableDragging").PerformClick();
            foreach (string position in new[] { "UP", "DOWN", "STBY", "TST" })
            {
                // Every click at this point moves the selector one position through UP, DOWN, STBY
                // and TST, and the right light group shows only at DOWN.
                Click(form, 160, 120);
                Assert.Equal("PANEL_ADF_FUEL_SEL_" + position, commands.Last());
                Assert.Equal(position == "DOWN", Element<Group>(form, "LightRight").Visible);
            }
            form.Close();
        });
    }

    [Fact]
    public void PanelButtonsOfEachInstanceStepTheStandbyAndAreConsumed()
    {
        OnUiThread(() =>
        {
            Radio(350, 1750);
            RadioPanelForm form = Start<RadioPanelForm>();
            // Each press is checked against the standby the form then sends: 1750 gives 0250, then
            // from 250 the increment gives 1750 and the 100 increment gives 0249.
            Press("PANEL_ADF_50_DECR");
            Assert.Equal("PANEL_ADF_STANDBY 0250", commands.Last());
            Radio(350, 250);
            Press("PANEL_ADF_50_INCR");
            Assert.Equal("PANEL_ADF_STANDBY 1750", commands.Last());
            Press("PANEL_ADF_100_INCR");
            Assert.Equal("PANEL_ADF_STANDBY 0249", commands.Last());
            form.Close();
            // With ADF2 chosen, the standby shows 251. The instance-numbered button gives 0252,
            // while the unnumbered one is still consumed by Press but sends nothing within 300 ms.
            IniFiles.WriteInstrumentIni("Save_Values", "ADF_Gauge", "2");
            form = Start<RadioPanelForm>();
            Until(() => Value(form, "ADF_Stby50") == 251);
            Press("PANEL_ADF_50_DECR_1");
            Assert.Equal("PANEL_ADF_STANDBY 0252", commands.Last());
            commands.Messages.Clear();
            Press("PANEL_ADF_50_DECR");
            Pump(300);
            Assert.Empty(commands.Read());
            form.Close();
        });
    }
}
