using System.Drawing;

namespace HindiDevTyper
{
    public static partial class AppAssets
    {
        private static Image _logoImage;

        /// <summary>
        /// The logo art is missing: this is a blank placeholder, a plain 16x16 PNG in the orange
        /// of the tray's fallback icon.
        /// </summary>
        private const string LogoBase64 = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAFklEQVR42mN4nSdHEmIY1TCqYfhqAAApwXcQPu/orQAAAABJRU5ErkJggg==";
    }
}
