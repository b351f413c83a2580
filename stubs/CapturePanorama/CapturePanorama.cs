// Stands in for the CapturePanorama asset's capture script: a capture request writes one blank panorama image (nothing is rendered) and logs its path.
using System;
using System.IO;
using UnityEngine;

namespace CapturePanorama
{
    public class CapturePanorama : MonoBehaviour
    {
        public bool captureKeyPressed;

        void Update()
        {
            if (!captureKeyPressed) return;
            captureKeyPressed = false;
            // Saved beside the data folder, named with a time stamp.
            string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Application.dataPath)),
                "Panorama_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".bmp");
            File.WriteAllBytes(path, BlankBmp(64, 32));
            Debug.Log("Panorama saved to " + path);
        }

        // A black 24-bit BMP in the 2:1 shape of an equirectangular panorama.
        static byte[] BlankBmp(int width, int height)
        {
            int row = (width * 3 + 3) & ~3, size = 54 + row * height;
            var b = new byte[size];
            b[0] = (byte)'B'; b[1] = (byte)'M';
            BitConverter.GetBytes(size).CopyTo(b, 2);
            BitConverter.GetBytes(54).CopyTo(b, 10);
            BitConverter.GetBytes(40).CopyTo(b, 14);
            BitConverter.GetBytes(width).CopyTo(b, 18);
            BitConverter.GetBytes(height).CopyTo(b, 22);
            BitConverter.GetBytes((short)1).CopyTo(b, 26);
            BitConverter.GetBytes((short)24).CopyTo(b, 28);
            BitConverter.GetBytes(row * height).CopyTo(b, 34);
            return b;
        }
    }
}
