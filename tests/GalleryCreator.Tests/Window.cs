using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalleryCreator.Tests
{
    /// <summary>
    /// The real window as Main starts it: created, shown and so loaded. Private members are
    /// reached by reflection.
    /// </summary>
    sealed class Window : IDisposable
    {
        public readonly frmGallery Form;

        public Window()
        {
            AssertTestHome();
            Form = new frmGallery();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// test.runsettings gives the test host a HOME of its own, where Mono keeps the registry
        /// that the window's settings go to; the user's own settings are never touched.
        /// </summary>
        public static void AssertTestHome()
        {
            Assert.Equal("test-home", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
