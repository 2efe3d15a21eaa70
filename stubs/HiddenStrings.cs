// Stand-in for the hidden-string lookups StringTable.ai, StringTable.ao and v.dt, through which
// the EHSI, SettingsForm, InstrumentSelectForm and LocalizedText hide their strings. The text
// behind the numbers is not decoded or written here: each number answers as its own text, so
// equal numbers still give equal strings, and those windows show numbers where their text is
// hidden.
using System.Globalization;

internal static class StringTable
{
    internal static string ai(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string ao(int id)
    {
        return ai(id);
    }
}

internal static class v
{
    internal static string dt(int id)
    {
        return StringTable.ai(id);
    }
}
