// Stand-in for the Unity build of ZXing.Net (zxing.unity.dll): its ZXing.BarcodeWriter, whose Write
// returns UnityEngine.Color32[] (row 0 at the bottom, as Texture2D.SetPixels32 takes them). The encoding
// itself is ZXing.Net's (the netstandard2.0 build, which has no System.Drawing BarcodeWriter of its own);
// only the rendering of the BitMatrix into Color32[] is done here.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    /// <summary>A barcode writer that renders into a Color32[] of Width x Height pixels.</summary>
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }
}

namespace ZXing.Rendering
{
    /// <summary>Turns a BitMatrix into Color32[]: set modules in Foreground, the rest in Background.</summary>
    internal class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        internal Color32 Foreground { get; set; }
        public Color32 Background { get; set; }

        internal Color32Renderer()
        {
            Foreground = new Color32(0, 0, 0, 255);
            Background = new Color32(255, 255, 255, 255);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width, height = matrix.Height;
            var result = new Color32[width * height];
            // The matrix's row 0 is the top of the code; a texture's row 0 is its bottom.
            for (int y = 0; y < height; y++)
            {
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                    result[row + x] = matrix[x, y] ? Foreground : Background;
            }
            return result;
        }
    }
}

// The old Java-port namespaces that the program imports (`using zxing;`,
// `using com.google.zxing.qrcode.decoder;`); nothing is used from them.
namespace zxing { internal static class NamespacePlaceholder { } }
namespace com.google.zxing { internal static class NamespacePlaceholder { } }
namespace com.google.zxing.qrcode { internal static class NamespacePlaceholder { } }
namespace com.google.zxing.qrcode.decoder { internal static class NamespacePlaceholder { } }
