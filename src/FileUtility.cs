using System.IO;
using UnityEngine;

/// <summary>Reading a local picture file for upload: its bytes and its pixel size.</summary>
public static class FileUtility
{
    /// <summary>
    /// The file's bytes and its width × height, read from the PNG header or the JPEG frame
    /// header (zero when the format is neither). File errors are left to the caller.
    /// </summary>
    public static void FileInfo(string path, out byte[] bytes, out Vector2 size)
    {
        bytes = File.ReadAllBytes(path);
        size = ImageSize(bytes);
    }

    static Vector2 ImageSize(byte[] b)
    {
        if (b == null)
        {
            return Vector2.zero;
        }
        // PNG: signature, then the IHDR chunk with big-endian width and height at 16 and 20.
        if (b.Length >= 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47)
        {
            int w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            int h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            return new Vector2(w, h);
        }
        // JPEG: walk the segments to a start-of-frame marker (C0-CF except C4, C8, CC).
        if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
        {
            int i = 2;
            while (i + 9 < b.Length)
            {
                if (b[i] != 0xFF)
                {
                    i++;
                    continue;
                }
                byte marker = b[i + 1];
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    i += 2;
                    continue;
                }
                int length = (b[i + 2] << 8) | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    int h = (b[i + 5] << 8) | b[i + 6];
                    int w = (b[i + 7] << 8) | b[i + 8];
                    return new Vector2(w, h);
                }
                i += 2 + length;
            }
        }
        return Vector2.zero;
    }
}
