// Stand-in for the rest of CompactExifLib: only the members ScreenshotWatcher calls (open a JPEG, set its GPS
// latitude and longitude, save). Writes the EXIF APP1 segment per the EXIF 2.3 / TIFF 6.0 layout: the image data
// and any IFD0 entries already there are kept; the GPS IFD is replaced.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CompactExifLib
{
    public class ExifData
    {
        private const ushort TAG_GPS_INFO = 0x8825;
        private const ushort TYPE_BYTE = 1, TYPE_ASCII = 2, TYPE_LONG = 4, TYPE_RATIONAL = 5;

        private readonly string fileName;
        private readonly byte[] image;
        private int app1Start = -1, app1End = -1, insertAt = 2;
        private GeoCoordinate? latitude, longitude;

        /// <summary>
        /// Reads the file and finds its EXIF segment, if any; throws when it is not a JPEG.
        /// </summary>
        public ExifData(string FileNameWithPath)
        {
            fileName = FileNameWithPath;
            image = File.ReadAllBytes(fileName);
            if (image.Length < 4 || image[0] != 0xFF || image[1] != 0xD8)
                throw new InvalidDataException("Not a JPEG file: " + fileName);

            int pos = 2;
            while (pos + 4 <= image.Length && image[pos] == 0xFF && image[pos + 1] != 0xDA)
            {
                int len = (image[pos + 2] << 8) | image[pos + 3];
                if (image[pos + 1] == 0xE1 && len >= 8 && Encoding.ASCII.GetString(image, pos + 4, 6) == "Exif\0\0")
                {
                    app1Start = pos;
                    app1End = pos + 2 + len;
                    break;
                }
                if (image[pos + 1] == 0xE0 && insertAt == pos)
                    insertAt = pos + 2 + len;
                pos += 2 + len;
            }
        }

        public void SetGpsLatitude(GeoCoordinate Value) { latitude = Value; }

        public void SetGpsLongitude(GeoCoordinate Value) { longitude = Value; }

        /// <summary>
        /// Writes the file back with a new IFD0 (the old entries plus GPSInfo) and GPS IFD appended to the TIFF data.
        /// </summary>
        public void Save()
        {
            byte[] tiff;
            if (app1Start >= 0)
                tiff = image.Skip(app1Start + 10).Take(app1End - app1Start - 10).ToArray();
            else
                tiff = new byte[] { 0x49, 0x49, 0x2A, 0x00, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            bool little = tiff[0] == 0x49;

            // Old IFD0 entries except GPSInfo, and the offset of IFD1 behind it.
            var entries = new List<byte[]>();
            int ifd0 = (int)Read(tiff, 4, 4, little);
            int count = (int)Read(tiff, ifd0, 2, little);
            for (int i = 0; i < count; i++)
            {
                byte[] e = tiff.Skip(ifd0 + 2 + i * 12).Take(12).ToArray();
                if (Read(e, 0, 2, little) != TAG_GPS_INFO)
                    entries.Add(e);
            }
            uint next = Read(tiff, ifd0 + 2 + count * 12, 4, little);

            var o = new MemoryStream();
            o.Write(tiff, 0, tiff.Length);
            if (o.Length % 2 == 1) o.WriteByte(0);

            int newIfd0 = (int)o.Length;
            int gpsIfd = newIfd0 + 2 + (entries.Count + 1) * 12 + 4;
            entries.Add(Entry(TAG_GPS_INFO, TYPE_LONG, 1, Bytes((uint)gpsIfd, little), little));
            entries.Sort((a, b) => Read(a, 0, 2, little).CompareTo(Read(b, 0, 2, little)));
            Write(o, (uint)entries.Count, 2, little);
            foreach (byte[] e in entries) o.Write(e, 0, e.Length);
            Write(o, next, 4, little);

            // GPS IFD: 5 entries, then the two rational triples it points to.
            int data = gpsIfd + 2 + 5 * 12 + 4;
            Write(o, 5, 2, little);
            o.Write(Entry(0x0000, TYPE_BYTE, 4, new byte[] { 2, 3, 0, 0 }, little), 0, 12);
            o.Write(Entry(0x0001, TYPE_ASCII, 2, new byte[] { (byte)latitude.Value.CardinalPoint, 0, 0, 0 }, little), 0, 12);
            o.Write(Entry(0x0002, TYPE_RATIONAL, 3, Bytes((uint)data, little), little), 0, 12);
            o.Write(Entry(0x0003, TYPE_ASCII, 2, new byte[] { (byte)longitude.Value.CardinalPoint, 0, 0, 0 }, little), 0, 12);
            o.Write(Entry(0x0004, TYPE_RATIONAL, 3, Bytes((uint)(data + 24), little), little), 0, 12);
            Write(o, 0, 4, little);
            foreach (GeoCoordinate g in new[] { latitude.Value, longitude.Value })
                foreach (decimal d in new[] { g.Degree, g.Minute, g.Second })
                {
                    ExifRational r = ExifRational.FromDecimal(d);
                    Write(o, r.Numer, 4, little);
                    Write(o, r.Denom, 4, little);
                }

            byte[] newTiff = o.ToArray();
            Bytes((uint)newIfd0, little).CopyTo(newTiff, 4);
            int len = newTiff.Length + 8;
            if (len > 0xFFFF)
                throw new InvalidDataException("EXIF data too large: " + fileName);

            var f = new MemoryStream();
            int cut = app1Start >= 0 ? app1Start : insertAt;
            f.Write(image, 0, cut);
            f.Write(new byte[] { 0xFF, 0xE1, (byte)(len >> 8), (byte)len }, 0, 4);
            f.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
            f.Write(newTiff, 0, newTiff.Length);
            int rest = app1Start >= 0 ? app1End : insertAt;
            f.Write(image, rest, image.Length - rest);
            File.WriteAllBytes(fileName, f.ToArray());
        }

        /// <summary>
        /// One 12-byte IFD entry; value is the 4-byte value/offset field as it is stored.
        /// </summary>
        private static byte[] Entry(ushort tag, ushort type, uint count, byte[] value, bool little)
        {
            var m = new MemoryStream();
            Write(m, tag, 2, little);
            Write(m, type, 2, little);
            Write(m, count, 4, little);
            m.Write(value, 0, 4);
            return m.ToArray();
        }

        private static byte[] Bytes(uint v, bool little)
        {
            var m = new MemoryStream();
            Write(m, v, 4, little);
            return m.ToArray();
        }

        private static uint Read(byte[] b, int at, int size, bool little)
        {
            uint v = 0;
            for (int i = 0; i < size; i++)
                v |= (uint)b[at + i] << (8 * (little ? i : size - 1 - i));
            return v;
        }

        private static void Write(Stream s, uint v, int size, bool little)
        {
            for (int i = 0; i < size; i++)
                s.WriteByte((byte)(v >> (8 * (little ? i : size - 1 - i))));
        }

    }
}
