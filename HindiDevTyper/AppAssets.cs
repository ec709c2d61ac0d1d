using System;
using System.Drawing;
using System.IO;

namespace HindiDevTyper
{
    public static partial class AppAssets
    {
        public static Image LogoImage
        {
            get
            {
                // Decoded once and kept; if decoding or image loading throws, the getter returns
                // null and retries on the next access.
                if (_logoImage == null)
                {
                    try
                    {
                        byte[] bytes = Convert.FromBase64String(LogoBase64);
                        // GDI+ reads from the stream for the image's lifetime, so it is left open.
                        _logoImage = Image.FromStream(new MemoryStream(bytes));
                    }
                    catch { }
                }
                return _logoImage;
            }
        }
    }
}
