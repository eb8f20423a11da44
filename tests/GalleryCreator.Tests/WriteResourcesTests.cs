/*
 * Runs the private static WriteResources.Main through reflection, passing a folder, and reads back
 * the lightbox.resources file it writes there. The packing test fills a lightbox subfolder with a
 * GIF, a script and a stylesheet. It then expects the image back as a Bitmap, both text files back
 * as strings, and a ListResources entry that names the files, each followed by a comma. Each
 * instance works in its own temporary folder, which Dispose removes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace GalleryCreator.Tests
{
    public class WriteResourcesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "lightbox-" + Path.GetRandomFileName());

        public WriteResourcesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static void Main(string folder)
        {
            // Main takes a string array, so that array is wrapped as the one element of the
            // argument array. Invoke reports anything Main throws as a TargetInvocationException.
            typeof(WriteResources).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { folder } });
        }

        Hashtable Read()
        {
            var entries = new Hashtable();
            // All entries are copied into a Hashtable and the reader is disposed before Dispose
            // deletes the folder.
            using (var reader = new ResourceReader(Path.Combine(folder, "lightbox.resources")))
                foreach (DictionaryEntry entry in reader)
                    entries.Add(entry.Key, entry.Value);
            return entries;
        }

        [Fact]
        public void PacksTheLightboxFolder()
        {
            string lightbox = Path.Combine(folder, "lightbox");
            Directory.CreateDirectory(lightbox);
            using (var bitmap = new Bitmap(3, 2))
                bitmap.Save(Path.Combine(lightbox, "close.gif"), ImageFormat.Gif);
            File.WriteAllText(Path.Combine(lightbox, "lightbox.js"), "var a = 1;\n");
            File.WriteAllText(Path.Combine(lightbox, "lightbox.css"), "#lightbox {}\n");

            // The folder is passed here with a trailing separator and in the other test without
            // one.
            Main(folder + Path.DirectorySeparatorChar);

            Hashtable entries = Read();
            Assert.Equal(new Size(3, 2), ((Bitmap)entries["close.gif"]).Size);
            Assert.Equal("var a = 1;\n", entries["lightbox.js"]);
            Assert.Equal("#lightbox {}\n", entries["lightbox.css"]);
            string list = (string)entries["ListResources"];
            Assert.EndsWith(",", list);
            // The names are sorted before comparing, so the order in which they are listed does
            // not matter. Four entries means the three files plus the list itself.
            Assert.Equal(new[] { "close.gif", "lightbox.css", "lightbox.js" }, list.TrimEnd(',').Split(',').OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(4, entries.Count);
        }

        [Fact]
        public void AMissingLightboxFolderIsReported()
        {
            // The missing folder surfaces as the inner exception of the reflection call.
            var e = Assert.Throws<TargetInvocationException>(() => Main(folder));
            Assert.IsType<DirectoryNotFoundException>(e.InnerException);
        }
    }
}
