using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    // Presses a button of the dialog that the call opens, as a user would.
    static class Dialogs
    {
        // The texts that the form shows: its controls', and those it draws itself.
        public static string[] Texts(Form form)
        {
            return form.Controls.Cast<Control>().Select(c => c.Text)
                .Concat(form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(form) as string))
                .ToArray();
        }

        public static T Press<T>(string button, Func<T> call, Action<Form> look = null)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Button found = form.Controls.OfType<Button>().FirstOrDefault(b => b.Visible && b.Text.Replace("&", "").Equals(button, StringComparison.OrdinalIgnoreCase));
                    if (found == null)
                        continue;
                    timer.Stop();
                    if (look != null)
                        look(form);
                    found.PerformClick();
                }
            };
            timer.Start();
            try
            {
                return call();
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
