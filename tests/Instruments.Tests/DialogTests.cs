/*
 * Checks two settings dialogs against an ini file in the test's own folder. Each test opens a
 * dialog, checks the choices it loads when nothing is stored, changes them, and presses OK. It
 * then reopens the dialog to see the stored values, changes them again, presses Cancel, and
 * reopens it to see that nothing changed. Open adds the activation call the window system would
 * make, and each OK press follows a fresh OnActivated call.
 */
using System;
using System.Windows.Forms;
using Utility;
using Xunit;

public sealed class DialogTests : Harness
{
    /// <summary>
    /// Opens the dialog with the activation that the window system gives it.
    /// </summary>
    private static T Open<T>() where T : Form, new()
    {
        T dialog = Start<T>();
        Call(dialog, "OnActivated", EventArgs.Empty);
        return dialog;
    }

    /// <summary>
    /// Packs the three choices into one array so a single assertion compares them; the check box
    /// counts 1 when ticked, so {0,1,1} means first index 0, second index 1, box ticked.
    /// </summary>
    private static int[] Choices(SettingsForm dialog)
    {
        return new[] { Field<ComboBox>(dialog, "firstComboBox").SelectedIndex, Field<ComboBox>(dialog, "secondComboBox").SelectedIndex, Field<CheckBox>(dialog, "optionCheckBox").Checked ? 1 : 0 };
    }

    [Fact]
    public void SettingsFormLoadsDefaultsOrStoredValuesAndOnlyOkStores()
    {
        // The ini path points into the per-test folder, so the first open finds nothing stored and
        // has to show the defaults.
        ApplicationSettings.iniPathInstrument = folder + "adf.ini";
        OnUiThread(() =>
        {
            SettingsForm dialog = Open<SettingsForm>();
            Assert.Equal(new[] { 0, 1, 1 }, Choices(dialog));
            Field<ComboBox>(dialog, "firstComboBox").SelectedIndex = 5;
            Field<ComboBox>(dialog, "secondComboBox").SelectedIndex = 7;
            Field<CheckBox>(dialog, "optionCheckBox").Checked = false;
            bool informed = false;
            // WhenShown arms its timer before the click. The info button shows a ChildDialog, and
            // the tick records whether its label has text and then closes it, which lets
            // PerformClick return.
            WhenShown<ChildDialog>(info => informed = Field<Label>(info, "infoLabel").Text != "");
            Field<Button>(dialog, "infoButton").PerformClick();
            Assert.True(informed);
            Call(dialog, "OnActivated", EventArgs.Empty);
            Field<Button>(dialog, "okButton").PerformClick();
            // A new dialog reads the stored values back, so {5,7,0} shows that OK wrote both
            // indices and the cleared box.
            dialog = Open<SettingsForm>();
            Assert.Equal(new[] { 5, 7, 0 }, Choices(dialog));
            Field<ComboBox>(dialog, "firstComboBox").SelectedIndex = 2;
            Field<Button>(dialog, "cancelButton").PerformClick();
            // The values are still {5,7,0}, so the change to index 2 made before Cancel was never
            // written.
            dialog = Open<SettingsForm>();
            Assert.Equal(new[] { 5, 7, 0 }, Choices(dialog));
            dialog.Close();
        });
    }

    [Fact]
    public void InstrumentSelectFormLoadsTheDefaultOrStoredChoiceAndOnlyOkStores()
    {
        ApplicationSettings.iniPathInstrument = folder + "ehsi.ini";
        OnUiThread(() =>
        {
            InstrumentSelectForm dialog = Open<InstrumentSelectForm>();
            Assert.Equal(0, Field<ComboBox>(dialog, "instrumentComboBox").SelectedIndex);
            Field<ComboBox>(dialog, "instrumentComboBox").SelectedIndex = 1;
            Call(dialog, "OnActivated", EventArgs.Empty);
            Field<Button>(dialog, "okButton").PerformClick();
            // The instrument dialog keeps the same rule with one combo box: 1 is stored after OK
            // and is still 1 after Cancel.
            dialog = Open<InstrumentSelectForm>();
            Assert.Equal(1, Field<ComboBox>(dialog, "instrumentComboBox").SelectedIndex);
            Field<ComboBox>(dialog, "instrumentComboBox").SelectedIndex = 0;
            Field<Button>(dialog, "cancelButton").PerformClick();
            dialog = Open<InstrumentSelectForm>();
            Assert.Equal(1, Field<ComboBox>(dialog, "instrumentComboBox").SelectedIndex);
            dialog.Close();
        });
    }
}
