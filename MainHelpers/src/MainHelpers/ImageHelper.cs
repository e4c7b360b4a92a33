/*
 * Decodes bitmaps from raw bytes or from embedded assets. Asset bitmaps are cached in a static
 * dictionary keyed by the URI's AbsolutePath, so repeated loads return the same Bitmap instance.
 */
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;
using System.Collections.Generic;
using System.IO;

namespace MainHelpers
{
    public class ImageHelper
    {
        static Dictionary<string, Bitmap> CacheResource = new Dictionary<string, Bitmap>();

        public static Bitmap LoadFromBytes(byte[] bytes)
        {
            var stream = new MemoryStream(bytes);
            return new Bitmap(stream);
        }

        public static Bitmap LoadFromResource(Uri resourceUri)
        {
            if (CacheResource.ContainsKey(resourceUri.AbsolutePath))
            {
                return CacheResource[resourceUri.AbsolutePath];
            }

            // Only the path is the key, so two URIs that share a path but differ in scheme or host
            // get the same cached bitmap.
            CacheResource[resourceUri.AbsolutePath] = new Bitmap(AssetLoader.Open(resourceUri));

            return CacheResource[resourceUri.AbsolutePath];
        }
    }
}
