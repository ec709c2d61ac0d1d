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
                        using (MemoryStream ms = new MemoryStream(bytes))
                        {
                            _logoImage = Image.FromStream(ms);
                        }
                    }
                    catch { }
                }
                return _logoImage;
            }
        }
    }
}
