/*
 * Gathers fixed strings whose values, not names, are what gets matched or sent. Because they are
 * const, each value is copied into the code that uses it at compile time, so a changed value takes
 * effect only where that code is rebuilt.
 */
namespace Utility
{
    /// <summary>
    /// The transponder's ini names, scene element names, panel-button IDs and commands.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// IniFiles writes a section header as the value in brackets, so this section appears in
        /// the file as [Window Position], with the three position keys and the lock key beneath it.
        /// </summary>
        public const string SECTION_VALUES = "Window Position";
        public const string SCREEN_NUMBER_KEY = "ScreenNumber";
        public const string SCREEN_X_KEY = "xPosition";
        public const string SCREEN_Y_KEY = "yPosition";
        public const string INSTRUMENT_LOCKED_KEY = "Locked";
        /// <summary>
        /// The WindowScale section, whose key here is ScaleValue.
        /// </summary>
        public const string SECTION_XPDR = "WindowScale";
        public const string SCALE_FACTOR_KEY = "ScaleValue";
        public const string SECTION_BEZEL = "Bezel";
        public const string BEZEL_SHOW_KEY = "ShowBezel";
        public const string SHOW_BEZEL_TEXT = "Show Bezel";
        public const string HIDE_BEZEL_TEXT = "Hide Bezel";

        // Element names in the transponder's scene.
        public const string XPDR_SLIDER_A = "A";
        public const string XPDR_SLIDER_B = "B";
        public const string XPDR_SLIDER_C = "C";
        public const string XPDR_SLIDER_D = "D";
        public const string XPDR_SLIDER_ENDER = "ENDER";
        public const string XPDR_SLIDER_IDENTLIGHTMODE = "IDENTLIGHTMODE";
        public const string XPDR_SLIDER_POWERMODE = "POWERMODE";
        /// <summary>
        /// Each _KNOB name is its partner's name plus a suffix. Instrument.GetObject returns the
        /// first element whose name matches exactly, so the two never collide.
        /// </summary>
        public const string XPDR_JOINT_DEGREES = "DEGREES";
        public const string XPDR_SLIDER_DEGREES = "DEGREES_KNOB";
        public const string XPDR_JOINT_TENS = "TENS";
        public const string XPDR_SLIDER_TENS = "TENS_KNOB";
        public const string XPDR_GROUP_VFRHIGHLIGHT = "VFRHIGHLIGHT";
        public const string XPDR_GROUP_VFRLOWLIGHT = "VFRLOWLIGHT";
        public const string XPDR_GROUP_ALTHIGHLIGHT = "ALTHIGHLIGHT";
        public const string XPDR_GROUP_ALTLOWLIGHT = "ALTLOWLIGHT";
        public const string XPDR_GROUP_IDENT = "IDENT";

        // Panel-button IDs that the simulator's interface puts in ButtonData.
        public const string XPDR_SYS_LTS = "XPDR_SYS_LTS";
        public const string XPDR_OUTER_LOCK = "XPDR_OUTER_LOCK";
        public const string XPDR_ENDER_LOCK = "XPDR_ENDER_LOCK";
        public const string XPDR_SLIDER_A_LOCK = "XPDR_SLIDER_A_LOCK";
        public const string XPDR_SLIDER_B_LOCK = "XPDR_SLIDER_B_LOCK";
        public const string XPDR_SLIDER_C_LOCK = "XPDR_SLIDER_C_LOCK";
        public const string XPDR_SLIDER_D_LOCK = "XPDR_SLIDER_D_LOCK";
        public const string XPDR_PWR_LOCK = "XPDR_PWR_LOCK";
        public const string XPDR_IDENT_LOCK = "XPDR_IDENT_LOCK";

        // Commands to the simulator's interface; the squawk code follows COMMAND_SQUAWK.
        public const string COMMAND_OFF = "off";
        public const string COMMAND_ALT = "alt";
        public const string COMMAND_STANDBY = "standby";
        public const string COMMAND_TEST = "test";
        public const string COMMAND_SQUAWK = "squawk ";

        /// <summary>
        /// A custom numeric format: 7.ToString("00") gives "07" and 12 gives "12", so a value
        /// always shows at least two digits.
        /// </summary>
        public const string ZERO_FORMAT = "00";
        public const string NONE = "NONE";
        public const string INCREMENT_LEFT = "INCREMENT_LEFT";
        public const string DECREMENT_LEFT = "DECREMENT_LEFT";
        public const string INCREMENT_RIGHT = "INCREMENT_RIGHT";
        public const string DECREMENT_RIGHT = "DECREMENT_RIGHT";

        // instrumentLighting values.
        public const string NVG_MODULAR_SWITCH = "NVG Modular Switch";
        public const string NVG_FILTERS = "NVG Filters";
    }
}
