/*
 * Maps each App value to the store page address kept in one of the constants. AppToString is a
 * plain lookup; every one of the six enum members has its own case. Any other value, such as an
 * integer cast to App, falls to the default branch and gets an empty string, which callers need to
 * handle.
 */
namespace RelaxingMusic.Models
{
    /// <summary>
    /// Zawiera informację na temat moreApps.
    /// </summary>
    public class MoreApps
    {
        #region Adresy
        private const string DINO_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.dinothebeast";
        private const string LION_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.lion";
        private const string TOOL_BOX_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.utils_set";
        private const string DRUMS_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.electronicdrums";
        private const string ROMANTIC_PIANO_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.relaxingmusicromanticpiano";
        private const string ZEN_MEDITATION_LINK = "https://play.google.com/store/apps/details?id=pl.torvotor.relaxingmusiczenmeditation";    
        #endregion

        /// <summary>
        /// Each member is matched by name in AppToString, so a new member needs its own case there,
        /// or it falls to the empty-string default.
        /// </summary>
        public enum App
        {
            Dino,
            Lion,
            Drums,
            ToolBox,
            RomanticPiano,
            ZenMeditation
        }

        public static string AppToString(App app)
        {
            switch (app)
            {             
                case App.RomanticPiano:
                    return ROMANTIC_PIANO_LINK;
                case App.ZenMeditation:
                    return ZEN_MEDITATION_LINK;
                case App.Dino:
                    return DINO_LINK;
                case App.Lion:
                    return LION_LINK;
                case App.Drums:
                    return DRUMS_LINK;
                case App.ToolBox:
                    return TOOL_BOX_LINK;
                // Reached only by values outside the six named members.
                default:
                    return string.Empty;
            }
        }
    }
}
