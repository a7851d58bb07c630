namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Predefined positions for the banner view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position at the top the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Position at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Position at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Position at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Position at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Position at the bottom right of the screen.
        /// </summary>
        BottomRight
    }
}
