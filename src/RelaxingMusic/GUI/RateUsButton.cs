/*
 * Opens a fixed Google Play store page through Application.OpenURL when the button is clicked.
 */
namespace RelaxingMusic.GUI
{
    using Torvotor.GUI;

    using UnityEngine;

    public class RateUsButton : GUIButton
    {
        protected override void ButtonClick()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=pl.torvotor.relaxingmusicromanticpiano");
        }
    }
}
