namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies your app users' gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Specifies that the user's gender is unknown as far as the application is concerned.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Specifies that the gender is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Specifies that the gender is female.
        /// </summary>
        Female = 2
    }
}
