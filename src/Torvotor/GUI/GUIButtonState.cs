namespace Torvotor.GUI
{
    /// <summary>
    /// A disabled button has its collider turned off, so it takes no touch.
    /// </summary>
    public enum GUIButtonState
    {
        ENABLED,
        DISABLED
    }
}
