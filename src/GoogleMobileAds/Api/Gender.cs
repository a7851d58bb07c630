namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the gender of the application user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Default, user gender is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user's gender is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The user's gender is female.
        /// </summary>
        Female = 2
    }
}
