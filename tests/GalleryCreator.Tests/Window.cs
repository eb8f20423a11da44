using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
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

        public T Control<T>(string name)
        {
            return (T)typeof(frmGallery).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>Fills a text box, a spinner or a check box as a user would.</summary>
        public void Set(string name, object value)
        {
            object control = Control<object>(name);
            if (control is TextBox)
                ((TextBox)control).Text = (string)value;
            else if (control is NumericUpDown)
                ((NumericUpDown)control).Value = Convert.ToDecimal(value);
            else
                ((CheckBox)control).Checked = (bool)value;
        }

        /// <summary>Runs an event handler of the window, throwing what it throws.</summary>
        public void Click(string handler)
        {
            try
            {
                typeof(frmGallery).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { Form, null });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public object Get(string name)
        {
            object control = Control<object>(name);
            if (control is TextBox)
                return ((TextBox)control).Text;
            if (control is NumericUpDown)
                return ((NumericUpDown)control).Value;
            return ((CheckBox)control).Checked;
        }

        /// <summary>
        /// Runs action while a timer answers every message box that it opens; returns the boxes'
        /// captions.
        /// </summary>
        public List<string> Answering(DialogResult answer, Action action)
        {
            var captions = new List<string>();
            WithDialogs(box =>
            {
                captions.Add(box.Text);
                box.DialogResult = answer;
                box.Close();
            }, action);
            return captions;
        }

        /// <summary>Runs action while a timer hands every dialog that it opens to handle.</summary>
        public void WithDialogs(Action<Form> handle, Action action)
        {
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                        handle(box);
                };
                timer.Start();
                action();
            }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
