/*
 * Names the four themes and two static groups of them: defaultThemes holds White and Pink, and
 * packTheme holds Dark and Green.
 */
namespace RelaxingMusic.Models
{
    using RelaxingMusic.Utils;
    using RelaxingMusic.Utils.Settings;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using UnityEngine;

    public class ThemeModel
    {
        public static List<Theme> defaultThemes = new List<Theme>() { Theme.White, Theme.Pink };
        public static List<Theme> packTheme = new List<Theme>() { Theme.Dark, Theme.Green };

        public enum Theme
        {
            White,
            Pink,
            Dark,
            Green
        }
    }
}
