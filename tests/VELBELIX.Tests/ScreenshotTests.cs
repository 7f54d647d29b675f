using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using VELBELIX.Blackbox;
using Xunit;

namespace VELBELIX.Tests
{
    public class ScreenshotTests
    {
        private static readonly DebugLogger logger = new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-screenshot-tests"));

        /// <summary>
        /// A screenshot folder watched by a Monitor, with the simulator stand-in parked at EGLL (51.4775 N 0.4614 W).
        /// </summary>
        private static string watch(bool connected)
        {
            StandIns.Simulator(File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json")));
            var blackbox = new DataRecorder();
            // Without read() the recorder has never connected, which is the state the disconnected
            // test relies on.
            if (connected)
                blackbox.read();
            // A Guid in the folder name makes each test's folder new, so the watcher sees only
            // files that test writes.
            string dir = Path.Combine(Path.GetTempPath(), "screenshots-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var monitor = new ScreenshotWatcher.Monitor(logger) { path = dir };
            monitor.Watch(blackbox);
            return dir;
        }

        /// <summary>
        /// A small JPEG as the simulator saves it; with exif, an IFD0 (big-endian) holding Make "Maker" goes first.
        /// </summary>
        private static byte[] jpeg(bool exif)
        {
            var ms = new MemoryStream();
            // Saving a blank 32x24 bitmap gives a small valid JPEG to start from.
            using (var bmp = new Bitmap(32, 24))
                bmp.Save(ms, ImageFormat.Jpeg);
            byte[] plain = ms.ToArray();
            if (!exif)
                return plain;
            byte[] app1 = { 0xFF, 0xE1, 0x00, 0x28, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0,
                (byte)'M', (byte)'M', 0x00, 0x2A, 0, 0, 0, 8, 0, 1, 0x01, 0x0F, 0, 2, 0, 0, 0, 6, 0, 0, 0, 26, 0, 0, 0, 0,
                (byte)'M', (byte)'a', (byte)'k', (byte)'e', (byte)'r', 0 };
            // The segment goes right after the first two bytes, the start-of-image marker, so it
            // is the first segment a reader meets.
            return plain.Take(2).Concat(app1).Concat(plain.Skip(2)).ToArray();
        }

        /// <summary>
        /// The file's EXIF properties as System.Drawing reads them (from a file: Mono reads none from a stream), once
        /// GPS tags appear (or after the wait).
        /// </summary>
        private static PropertyItem[] tags(string file, int waitMs = 15000)
        {
            // A copy is read instead of the file itself, because Image.FromFile keeps its file
            // locked and the watcher may still need to rewrite the original.
            string copy = Path.GetTempFileName();
            // The loop polls every 250 ms until tag 0x0002 appears or waitMs has passed; after
            // that the properties are returned as they are, so a missing tag fails at the assert
            // instead of hanging.
            for (int waited = 0; ; waited += 250)
            {
                // Copy or load errors, such as a half-written file or one still held by the
                // watcher, are swallowed and retried only while waited is below waitMs; after that
                // they propagate.
                try
                {
                    File.Copy(file, copy, true);
                    using (var img = Image.FromFile(copy))
                        if (img.PropertyIdList.Contains(0x0002) || waited >= waitMs)
                            return img.PropertyItems;
                }
                catch (Exception) when (waited < waitMs) { }
                Thread.Sleep(250);
            }
        }

        private static double degrees(PropertyItem[] items, int id, int refId)
        {
            // Each coordinate holds three unsigned rationals (degrees, minutes, seconds) as
            // eight-byte numerator and denominator pairs, and dividing by 60^i adds them up, for
            // instance 51/1 + (28/1)/60 + (39/1)/3600 = 51.4775.
            byte[] v = items.First(p => p.Id == id).Value;
            double d = 0;
            for (int i = 0; i < 3; i++)
                d += (double)BitConverter.ToUInt32(v, i * 8) / BitConverter.ToUInt32(v, i * 8 + 4) / Math.Pow(60, i);
            char cardinal = (char)items.First(p => p.Id == refId).Value[0];
            // The first character of the reference tag gives the hemisphere, and S or W makes the
            // value negative, so EGLL's longitude comes out as -0.4614.
            return cardinal == 'S' || cardinal == 'W' ? -d : d;
        }

        [Fact]
        public void TagsANewScreenshotWithThePositionAndLeavesOtherFilesAlone()
        {
            string dir = watch(true);
            // A text file and a .jpg that is not a JPEG sit beside the screenshot, and both must
            // come out unchanged, so the watcher has to skip files it cannot read as images.
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");
            File.WriteAllText(Path.Combine(dir, "broken.jpg"), "not a jpeg either");
            File.WriteAllBytes(Path.Combine(dir, "shot.jpg"), jpeg(false));

            PropertyItem[] items = tags(Path.Combine(dir, "shot.jpg"));
            Assert.Equal(51.4775, degrees(items, 0x0002, 0x0001), 4);
            Assert.Equal(-0.4614, degrees(items, 0x0004, 0x0003), 4);
            Assert.Equal("not an image", File.ReadAllText(Path.Combine(dir, "notes.txt")));
            Assert.Equal("not a jpeg either", File.ReadAllText(Path.Combine(dir, "broken.jpg")));
        }

        [Fact]
        public void KeepsTheTagsAScreenshotAlreadyHas()
        {
            string dir = watch(true);
            File.WriteAllBytes(Path.Combine(dir, "shot.jpeg"), jpeg(true));

            PropertyItem[] items = tags(Path.Combine(dir, "shot.jpeg"));
            // The Make value from the ready-made EXIF block, trailing NUL included, must survive
            // tagging unchanged.
            Assert.Equal("Maker\0", System.Text.Encoding.ASCII.GetString(items.First(p => p.Id == 0x010F).Value));
            Assert.Equal(51.4775, degrees(items, 0x0002, 0x0001), 4);
        }

        [Fact]
        public void LeavesScreenshotsAloneWhileDisconnected()
        {
            string dir = watch(false);
            byte[] shot = jpeg(false);
            File.WriteAllBytes(Path.Combine(dir, "shot.jpg"), shot);

            // There is no tag to wait for here, so a fixed two-second wait gives the watcher time
            // to act before the bytes are compared.
            Thread.Sleep(2000);
            Assert.Equal(shot, File.ReadAllBytes(Path.Combine(dir, "shot.jpg")));
        }
    }
}
