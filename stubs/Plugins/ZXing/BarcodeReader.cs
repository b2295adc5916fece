// Stand-in for ZXing's Unity build `ZXing.BarcodeReader` (the class with Decode(Color32[], width,
// height) that ZXing.Net ships only for Unity): a thin class over ZXing.Net 0.16.11's real
// BarcodeReaderGeneric. The pixels become an RGBA32 luminance source, rows turned top-first because
// Unity's pixel arrays start at the bottom row. A frame with a code gives its Result, else null.
using UnityEngine;

namespace ZXing
{
    public class BarcodeReader : BarcodeReaderGeneric
    {
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            if (rawColor32 == null || width <= 0 || height <= 0 || rawColor32.Length < width * height)
            {
                return null;
            }
            var bytes = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int src = (height - 1 - y) * width;
                int dst = y * width * 4;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = rawColor32[src + x];
                    bytes[dst++] = c.r;
                    bytes[dst++] = c.g;
                    bytes[dst++] = c.b;
                    bytes[dst++] = c.a;
                }
            }
            return Decode(new RGBLuminanceSource(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
        }
    }
}
