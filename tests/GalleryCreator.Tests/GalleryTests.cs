/*
 * Builds generated JPEGs in a unique temporary source folder, points the window at it and runs
 * cmdGo_Click, then checks the HTML pages, thumbnails and photos written under the destination.
 * The constructor sets every option explicitly, because the window otherwise loads whatever
 * settings an earlier test saved. The destination folder's name, My Trip, becomes the gallery
 * title. Create expects a successful run to show no message box and to end in a Win32Exception.
 * Read and Link let the tests follow links from page to page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace GalleryCreator.Tests
{
    public class GalleryTests : IDisposable
    {
        /// <summary>
        /// Every instance gets its own root, and Dispose deletes it recursively, together with the
        /// source and every output folder made during the test.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "gallery-" + Path.GetRandomFileName());
        readonly string source;
        /// <summary>
        /// This field is not readonly because a test moves the output to a second folder, and Read
        /// has to follow that change.
        /// </summary>
        string destination;
        readonly Window window = new Window();

        public GalleryTests()
        {
            source = Path.Combine(root, "src");
            // The output lies two levels below a folder that does not exist yet, so the run has to
            // create it. The error test relies on it still being absent afterwards.
            destination = Path.Combine(root, "out", "My Trip");
            Directory.CreateDirectory(source);
            window.Set("txtSourceFolder", source);
            window.Set("txtOutputFolder", destination);
            window.Set("spnThumbWidth", 150);
            window.Set("spnThumbHeight", 150);
            window.Set("spnPhotoWidth", 720);
            window.Set("spnPhotoHeight", 540);
            window.Set("spnColumns", 4);
            window.Set("spnRows", 4);
            window.Set("chkOriginals", false);
            window.Set("chkHtml", false);
        }

        public void Dispose()
        {
            window.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Writes a JPEG of one solid colour, of the given pixel size, into the source folder.
        /// </summary>
        void Jpeg(string name, int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(Path.Combine(source, name), ImageFormat.Jpeg);
            }
        }

        /// <summary>A successful run ends in the shell-open of index.htm, which Mono refuses.</summary>
        void Create()
        {
            // Throws fails the test if the run stops before the final shell-open. Assert.Empty
            // fails it if any message box showed up along the way.
            Assert.Empty(window.Answering(DialogResult.OK, () => Assert.Throws<Win32Exception>(() => window.Click("cmdGo_Click"))));
        }

        string Read(params string[] path)
        {
            // Reads a file by path parts taken relative to the current destination, for example
            // Read("pages", "b.htm").
            return File.ReadAllText(Path.Combine(new[] { destination }.Concat(path).ToArray()));
        }

        static string Link(string html, string text)
        {
            // Returns the decoded href of the first anchor whose text begins with text, and an
            // empty string when there is none, because a failed match gives an empty group. For
            // example, <a href='b.htm'>next gives b.htm. The text is inserted as a regex and
            // matched against the encoded HTML, which is why callers pass &lt;&lt;prev.
            return WebUtility.HtmlDecode(Regex.Match(html, "<a href=['\"]([^'\"]*)['\"][^>]*>" + text).Groups[1].Value);
        }

        static Size SizeOf(string file)
        {
            // Disposing the image frees the file, so Dispose can later delete the folder.
            using (var image = Image.FromFile(file))
                return image.Size;
        }

        [Fact]
        public void GalleryHasPagesIndexAndFittedImages()
        {
            // Wide and tall images are larger than both boxes, while the small one fits inside
            // both. The apostrophe in its name tests how file names are encoded in links.
            Jpeg("wide.jpg", 1600, 1200);
            Jpeg("tall.jpg", 600, 900);
            Jpeg("Bob's small.jpg", 100, 80);
            // 200x160 grayscale, which loads as an indexed bitmap.
            File.WriteAllBytes(Path.Combine(source, "gray.jpg"), Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/wAALCACgAMgBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAD/2Q=="));
            Create();

            // The page title is taken from the name of the destination folder.
            Assert.Contains("<title>My Trip</title>", Read("index.htm"));
            // Following "next" from the first page visits every photo in order.
            string page = Directory.GetFiles(Path.Combine(destination, "pages"))
                .Select(Path.GetFileName).Single(p => Link(Read("pages", p), "&lt;&lt;prev") == "");
            // Starting from the page that has no prev link, each page must show its position out
            // of 4 and link up to the index. Only the last page has an empty next link, and every
            // next page's prev link points back, so the chain goes both ways.
            for (int n = 1; n <= 4; n++)
            {
                string html = Read("pages", page);
                Assert.Contains("(" + n + " of 4)", html);
                Assert.Equal("../index.htm", Link(html, "up"));
                Assert.Equal("../index.htm", Link(html, "My Trip"));
                string next = Link(html, "next");
                Assert.Equal(n == 4, next == "");
                if (next != "")
                    Assert.Equal(page, Link(Read("pages", next), "&lt;&lt;prev"));
                page = next;
            }
            // Every link and image of every page, but the credit link, points at something that exists.
            foreach (string file in Directory.GetFiles(destination, "*.htm", SearchOption.AllDirectories))
                foreach (Match m in Regex.Matches(File.ReadAllText(file), "(?:href|src)=['\"]([^:'\"]*)['\"]"))
                {
                    // Targets are resolved from the page's own folder. The regex skips values that
                    // contain a colon, so absolute URLs are never checked.
                    string target = Path.Combine(Path.GetDirectoryName(file), WebUtility.HtmlDecode(m.Groups[1].Value));
                    Assert.True(File.Exists(target) || Directory.Exists(target), target);
                }

            // Fitting 1600x1200 into 150x150 scales by 150/1600 to 150x112.5, which is cut to 112.
            // The photo box gives 720x540 exactly.
            Assert.Equal(new Size(150, 112), SizeOf(Path.Combine(destination, "thumbs", "wide.jpg")));
            Assert.Equal(new Size(720, 540), SizeOf(Path.Combine(destination, "photos", "wide.jpg")));
            // The tall image is limited by its height: 150/900 gives 100x150 and 540/900 gives
            // 360x540.
            Assert.Equal(new Size(100, 150), SizeOf(Path.Combine(destination, "thumbs", "tall.jpg")));
            Assert.Equal(new Size(360, 540), SizeOf(Path.Combine(destination, "photos", "tall.jpg")));
            // The 200x160 indexed image is still resized: 150/200 gives 150x120.
            Assert.Equal(new Size(150, 120), SizeOf(Path.Combine(destination, "thumbs", "gray.jpg")));
            // An image that already fits both boxes is copied byte for byte instead of being
            // re-encoded.
            byte[] small = File.ReadAllBytes(Path.Combine(source, "Bob's small.jpg"));
            Assert.Equal(small, File.ReadAllBytes(Path.Combine(destination, "thumbs", "Bob's small.jpg")));
            Assert.Equal(small, File.ReadAllBytes(Path.Combine(destination, "photos", "Bob's small.jpg")));
        }

        [Fact]
        public void IndexIsPagedByRowsAndColumns()
        {
            // Five photos at 2 columns by 1 row make pages of 2, 2 and 1, so there are index.htm,
            // index1.htm and index2.htm and no index3.htm.
            for (int n = 1; n <= 5; n++)
                Jpeg("p" + n + ".jpg", 40, 30);
            window.Set("spnColumns", 2);
            window.Set("spnRows", 1);
            Create();

            string[] indexes = { "index.htm", "index1.htm", "index2.htm" };
            Assert.False(File.Exists(Path.Combine(destination, "index3.htm")));
            for (int i = 0; i < 3; i++)
            {
                string html = Read(indexes[i]);
                Assert.Contains("<span class=\"currentPage\">" + (i + 1) + "</span>", html);
                Assert.Equal(i > 0 ? indexes[i - 1] : "", Link(html, "&lt;&lt;"));
                Assert.Equal(i < 2 ? indexes[i + 1] : "", Link(html, "&gt;&gt;"));
                // The numbered link to the following page wraps around. For i = 2 the link "1"
                // must lead back to index.htm.
                Assert.Equal(indexes[(i + 1) % 3], Link(html, ((i + 1) % 3 + 1).ToString()));
                // Each photo's page goes up to the index page that holds its thumbnail.
                var pages = Regex.Matches(html, "<a href='pages/([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                Assert.Equal(i < 2 ? 2 : 1, pages.Count);
                foreach (string page in pages)
                    Assert.Equal("../" + indexes[i], Link(Read("pages", page), "up"));
            }

            // With 0 rows every photo is on one page.
            window.Set("spnRows", 0);
            // A fresh output folder is used because the first one is no longer empty, and the
            // resulting prompt would fail Create's check that no message box appears.
            window.Set("txtOutputFolder", destination = Path.Combine(root, "one page"));
            Create();
            Assert.Equal(5, Regex.Matches(Read("index.htm"), "<a href='pages/").Count);
            Assert.DoesNotContain("Pages:", Read("index.htm"));
            Assert.False(File.Exists(Path.Combine(destination, "index1.htm")));
        }

        [Fact]
        public void OriginalsAreCopiedAndLinkedOnlyForResizedPhotos()
        {
            // Only big.jpg is larger than the 720x540 photo box. mid.jpg at 400x300 is shown at
            // full size.
            Jpeg("big.jpg", 1000, 800);
            Jpeg("mid.jpg", 400, 300);
            window.Set("chkOriginals", true);
            Create();

            // The source folder holds just the resized photo, unchanged, and only its page links
            // to it.
            Assert.Equal(new[] { "big.jpg" }, Directory.GetFiles(Path.Combine(destination, "source")).Select(Path.GetFileName));
            Assert.Equal(File.ReadAllBytes(Path.Combine(source, "big.jpg")), File.ReadAllBytes(Path.Combine(destination, "source", "big.jpg")));
            Assert.Equal("../source/big.jpg", Link(Read("pages", "big.htm"), "get original image"));
            Assert.DoesNotContain("get original image", Read("pages", "mid.htm"));
        }

        [Fact]
        public void HtmlOnlyWritesPagesWithoutImagesAndAsksNothing()
        {
            Jpeg("a.jpg", 1000, 800);
            Jpeg("b.jpg", 100, 80);
            // The destination is made non-empty on purpose. Create's check that no message box
            // appears shows that HTML-only mode skips the not-empty prompt.
            Directory.CreateDirectory(destination);
            File.WriteAllText(Path.Combine(destination, "notes.txt"), "kept");
            window.Set("chkHtml", true);
            Create();

            Assert.Contains("thumbs/a.jpg", Read("index.htm"));
            Assert.Contains("../photos/b.jpg", Read("pages", "b.htm"));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(destination, "pages")).Length);
            // Both image folders must exist, because GetFiles throws on a missing folder, yet no
            // image is written into them.
            Assert.Empty(Directory.GetFiles(Path.Combine(destination, "photos")));
            Assert.Empty(Directory.GetFiles(Path.Combine(destination, "thumbs")));
        }

        [Fact]
        public void ChecksBeforeWritingStopWithAMessage()
        {
            window.Set("txtSourceFolder", Path.Combine(root, "missing"));
            // A source folder that does not exist is reported before anything else happens.
            Assert.Equal(new[] { "Error finding folder" }, window.Answering(DialogResult.OK, () => window.Click("cmdGo_Click")));
            window.Set("txtSourceFolder", source);
            // An existing source with no images stops the run too, and no output folder is
            // created.
            Assert.Equal(new[] { "No images found" }, window.Answering(DialogResult.OK, () => window.Click("cmdGo_Click")));
            Assert.False(Directory.Exists(destination));

            Jpeg("a.jpg", 100, 80);
            Directory.CreateDirectory(destination);
            File.WriteAllText(Path.Combine(destination, "notes.txt"), "kept");
            // Answering Cancel to the not-empty prompt leaves the folder holding only its original
            // file.
            Assert.Equal(new[] { "Folder is not empty" }, window.Answering(DialogResult.Cancel, () => window.Click("cmdGo_Click")));
            Assert.Equal(new[] { "notes.txt" }, Directory.GetFileSystemEntries(destination).Select(Path.GetFileName));
        }
    }
}
