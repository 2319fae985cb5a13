// Stand-in for the Unity engine: the PNG writer and reader behind EncodeToPNG and ImageConversion.LoadImage.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Pixels are bottom row first, as in the engine; a PNG stores the top row first.
    internal static class Png
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] CrcTable = MakeTable();

        private static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        private static uint Crc(byte[] buf, int start, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) c = CrcTable[(c ^ buf[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        private static void PutU32(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }
        private static uint GetU32(byte[] b, int i)
        {
            return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            Array.Copy(data, 0, buf, 4, data.Length);
            PutU32(s, (uint)data.Length);
            s.Write(buf, 0, buf.Length);
            PutU32(s, Crc(buf, 0, buf.Length));
        }

        // RGBA, 8 bits a channel, every row unfiltered.
        internal static byte[] Encode(int w, int h, Color32[] px)
        {
            var ihdr = new MemoryStream();
            PutU32(ihdr, (uint)w); PutU32(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            var raw = new byte[h * (1 + w * 4)];
            int o = 0;
            for (int row = 0; row < h; row++)
            {
                raw[o++] = 0;
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[y * w + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // False unless the data is a PNG with a sound header. Pixels come back for 8-bit RGB and
        // RGBA without interlace, otherwise null.
        internal static bool Decode(byte[] data, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (data == null || data.Length < 8 + 25) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int depth = 0, colorType = 0, interlace = 0;
            var idat = new MemoryStream();
            bool header = false;
            for (int p = 8; p + 12 <= data.Length;)
            {
                int len = (int)GetU32(data, p);
                if (len < 0 || p + 12 + len > data.Length) return header;
                string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                if (Crc(data, p + 4, 4 + len) != GetU32(data, p + 8 + len)) return false;
                int d = p + 8;
                if (type == "IHDR")
                {
                    w = (int)GetU32(data, d); h = (int)GetU32(data, d + 4);
                    depth = data[d + 8]; colorType = data[d + 9]; interlace = data[d + 12];
                    if (w <= 0 || h <= 0) return false;
                    header = true;
                }
                else if (!header) return false;
                else if (type == "IDAT") idat.Write(data, d, len);
                else if (type == "IEND") break;
                p += 12 + len;
            }
            if (!header) return false;
            // Grayscale, palette, 16-bit and interlaced files still return true but leave px null,
            // unlike Unity's image loader, which decodes these kinds of PNG as well.
            if (depth == 8 && (colorType == 2 || colorType == 6) && interlace == 0)
                px = Pixels(idat.ToArray(), w, h, colorType == 6 ? 4 : 3);
            return true;
        }

        private static Color32[] Pixels(byte[] z, int w, int h, int bpp)
        {
            int stride = w * bpp;
            var raw = new byte[h * (stride + 1)];
            try
            {
                using (var zs = new ZLibStream(new MemoryStream(z), CompressionMode.Decompress))
                {
                    int got = 0, n;
                    while (got < raw.Length && (n = zs.Read(raw, got, raw.Length - got)) > 0) got += n;
                    if (got < raw.Length) return null;
                }
            }
            catch (InvalidDataException) { return null; }
            var px = new Color32[w * h];
            var prev = new byte[stride];
            var cur = new byte[stride];
            for (int row = 0; row < h; row++)
            {
                int o = row * (stride + 1);
                byte filter = raw[o];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int pred;
                    switch (filter)
                    {
                        case 0: pred = 0; break;
                        case 1: pred = a; break;
                        case 2: pred = b; break;
                        case 3: pred = (a + b) / 2; break;
                        case 4:
                            int pp = a + b - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - b), pc = Math.Abs(pp - c);
                            pred = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                        default: return null;
                    }
                    cur[i] = (byte)(raw[o + 1 + i] + pred);
                }
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    int i = x * bpp;
                    px[y * w + x] = new Color32(cur[i], cur[i + 1], cur[i + 2], bpp == 4 ? cur[i + 3] : (byte)255);
                }
                var t = prev; prev = cur; cur = t;
            }
            return px;
        }
    }
}
