namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the positions for Use with the CreateBannerView method.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position a banner ad at the top of the screen.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Position a banner ad at the bottom of the screen.
        /// </summary>
        Bottom = 1
    }
}
