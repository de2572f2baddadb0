using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The position of the ad on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Member order sets the underlying integers, with Top equal to zero.
        /// </summary>
        Top,

        Bottom,

        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight
    }
}
