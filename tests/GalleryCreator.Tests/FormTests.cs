/*
 * Drives the gallery window through the Window helper and checks its title, how its settings
 * survive a close and show up in a new window, how stored integer and boolean settings are parsed,
 * the confirmation before defaults are restored, the layout change when the CSS boxes are toggled,
 * and the folder browse dialogs. Settings go to a registry kept under the test HOME that
 * Window.AssertTestHome checks, so values one window writes are read by the next one. Message
 * boxes and dialogs are answered by a timer callback inside Window.Answering and
 * Window.WithDialogs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GalleryCreator.Tests
{
    public class FormTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with a
        /// freshly created and shown window, which Dispose closes again.
        /// </summary>
        readonly Window window = new Window();

        public void Dispose()
        {
            window.Dispose();
        }

        [Fact]
        public void WindowOpensWithVersionInTitle()
        {
            Assert.Equal("Tortevik.NET Web Gallery Creator v1.0", window.Form.Text);
        }

        [Fact]
        public void SettingsAreSavedOnCloseAndShownOnNextStart()
        {
            // The values have the types Window.Get returns: strings for text boxes, decimals for
            // spinners and bools for check boxes. Assert.Equal on objects would not count 111
            // (int) as equal to 111m, and spnRows 0m checks that zero survives the round trip.
            var values = new Dictionary<string, object>
            {
                { "txtSourceFolder", "/photos/kept" }, { "txtOutputFolder", "/galleries/kept" },
                { "spnThumbWidth", 111m }, { "spnThumbHeight", 99m }, { "spnColumns", 3m }, { "spnRows", 0m },
                { "spnPhotoWidth", 640m }, { "spnPhotoHeight", 480m }, { "chkOriginals", true }, { "chkHome", false },
                { "txtThumbsCSS", "<style>td {}</style>" }, { "txtPhotosCSS", "<style>a {}</style>" },
            };
            foreach (var value in values)
                window.Set(value.Key, value.Value);
            // The position is moved off its current value so the second window can only match it
            // by reading it back from what was saved.
            window.Form.Location = new Point(37, 41);
            window.Form.Close();

            // The second window reads the settings when it loads, so every value checked below has
            // to have been written when the first window closed.
            using (var next = new Window())
            {
                foreach (var value in values)
                    Assert.Equal(value.Value, next.Get(value.Key));
                Assert.Equal(new Point(37, 41), next.Form.Location);
            }
        }

        [Fact]
        public void UnparsableOrMissingSettingsGiveTheDefault()
        {
            // Values are written straight to the registry below, so the test first makes sure it
            // is the test one.
            Window.AssertTestHome();
            // "abc" is not a number, "2147483648" is one more than int.MaxValue and so overflows
            // Int32, and "" is empty. Each must give back the fallback 7.
            foreach (string stored in new[] { "abc", "2147483648", "" })
            {
                RegistryWorks.SaveSetting("test int", stored);
                Assert.Equal(7, RegistryWorks.GetIntSetting("test int", 7));
            }
            // A negative number that parses is returned as it is, not replaced by the default.
            RegistryWorks.SaveSetting("test int", "-12");
            Assert.Equal(-12, RegistryWorks.GetIntSetting("test int", 7));
            // "1" does not read as true for a boolean setting.
            RegistryWorks.SaveSetting("test bool", "1");
            Assert.False(RegistryWorks.GetBoolSetting("test bool", false));
            // The text "tRUE" does read as true, so the comparison ignores case.
            RegistryWorks.SaveSetting("test bool", "tRUE");
            Assert.True(RegistryWorks.GetBoolSetting("test bool", false));
            // Keys that were never written give back whatever default the caller passes.
            Assert.Equal(5, RegistryWorks.GetIntSetting("never saved", 5));
            Assert.True(RegistryWorks.GetBoolSetting("never saved", true));
        }

        [Fact]
        public void RestoreDefaultsAsksFirst()
        {
            window.Set("spnThumbWidth", 33);
            window.Set("txtOutputFolder", "/elsewhere");
            window.Set("chkHome", false);
            window.Set("txtThumbsCSS", "");
            // Cancel on the single confirmation box must leave every field as the user left it.
            Assert.Equal(new[] { "Confirm the restore" }, window.Answering(DialogResult.Cancel, () => window.Click("linkLabelDefaults_LinkClicked")));
            Assert.Equal(33m, window.Get("spnThumbWidth"));
            Assert.Equal("/elsewhere", window.Get("txtOutputFolder"));

            window.Answering(DialogResult.OK, () => window.Click("linkLabelDefaults_LinkClicked"));
            // The default folders come from the special folders, so they follow the test HOME and
            // not the user's own folders.
            var defaults = new Dictionary<string, object>
            {
                { "txtSourceFolder", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) },
                { "txtOutputFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Web Galleries") },
                { "spnThumbWidth", 150m }, { "spnThumbHeight", 150m }, { "spnColumns", 4m }, { "spnRows", 4m },
                { "spnPhotoWidth", 720m }, { "spnPhotoHeight", 540m }, { "chkOriginals", false }, { "chkHome", true }, { "chkHtml", false },
            };
            foreach (var value in defaults)
                Assert.Equal(value.Value, window.Get(value.Key));
            // The default CSS is only checked for its start. Because the box was cleared above,
            // any text here shows that the restore filled it back in.
            Assert.StartsWith("<style", (string)window.Get("txtThumbsCSS"));
        }

        [Fact]
        public void EditCssShowsAndHidesTheCssBoxes()
        {
            var boxes = new[] { window.Control<TextBox>("txtThumbsCSS"), window.Control<TextBox>("txtPhotosCSS") };
            var bar = window.Control<ProgressBar>("progressBar");
            var link = window.Control<LinkLabel>("linkLabelCSS");
            // The form height and the progress bar's top are taken before the toggle so that both
            // changes can be measured exactly.
            int height = window.Form.Height, top = bar.Top;

            window.Click("linkLabelCSS_LinkClicked");
            Assert.All(boxes, box => Assert.True(box.Visible));
            // The form and the bar move down by the height of one box, even though two boxes
            // become visible.
            Assert.Equal(height + boxes[0].Height, window.Form.Height);
            Assert.Equal(top + boxes[0].Height, bar.Top);
            Assert.Equal("Edit CSS (Thumbnails/Photos)", link.Text);

            // A second click must undo the first exactly, giving back the original height, bar
            // position and link text.
            window.Click("linkLabelCSS_LinkClicked");
            Assert.All(boxes, box => Assert.False(box.Visible));
            Assert.Equal(height, window.Form.Height);
            Assert.Equal(top, bar.Top);
            Assert.Equal("Edit CSS", link.Text);
        }

        /// <summary>Mono's folder tree tags each node with its path, under Desktop and My Computer.</summary>
        static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                string tag = (string)node.Tag;
                if (tag == path)
                    return node;
                // The Desktop and My Computer roots never share a prefix with a real path, so they
                // are always expanded. Other nodes are expanded only when their path is a prefix
                // of the target. A prefix such as /tmp/a also matches /tmp/ab, so a null result
                // there lets the loop go on to the next sibling.
                if (tag == "Desktop://" || tag == "MyComputer://" || path.StartsWith(tag))
                {
                    // The recursion looks at node.Nodes only after the node has been expanded.
                    node.Expand();
                    TreeNode found = Find(node.Nodes, path);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        [Fact]
        public void BrowseStartsAtTheBoxFolderAndPutsTheChoiceInTheBox()
        {
            string start = Path.Combine(Path.GetTempPath(), "browse-" + Path.GetRandomFileName());
            string chosen = Path.Combine(start, "chosen");
            Directory.CreateDirectory(chosen);
            var dialog = window.Control<FolderBrowserDialog>("fbd");
            var startedAt = new List<string>();
            // The output box points at the new folder, so the dialog is expected to open there.
            window.Set("txtOutputFolder", start);
            window.WithDialogs(box =>
            {
                // The path is recorded when the dialog first shows, which captures what the window
                // set before opening it.
                startedAt.Add(dialog.SelectedPath);
                var tree = box.Controls.OfType<TreeView>().Single();
                tree.SelectedNode = Find(tree.Nodes, chosen);
                box.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            }, () => window.Click("btnDestination_Click"));
            // Exactly one dialog appeared, and it started at the folder that was in the box.
            Assert.Equal(new[] { start }, startedAt);
            Assert.Equal(chosen, window.Get("txtOutputFolder"));

            // A box whose folder does not exist keeps its text when the dialog is cancelled.
            Directory.Delete(start, true);
            window.Set("txtSourceFolder", start);
            // The caption shows that the source button opens the same kind of browse dialog, even
            // though its folder no longer exists.
            Assert.Equal(new[] { "Browse For Folder" }, window.Answering(DialogResult.Cancel, () => window.Click("btnSource_Click")));
            Assert.Equal(start, window.Get("txtSourceFolder"));
        }
    }
}
