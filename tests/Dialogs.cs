using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    // Presses a button of each dialog that the call opens, as a user would: the buttons are
    // named in the order of the dialogs, separated by commas.
    static class Dialogs
    {
        // The texts that the form shows: its controls', and those it draws itself.
        public static string[] Texts(Form form)
        {
            return form.Controls.Cast<Control>().Select(c => c.Text)
                .Concat(form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(form) as string))
                .ToArray();
        }

        public static T Press<T>(string buttons, Func<T> call, Action<Form> look = null)
        {
            // Button texts cannot themselves contain a comma, since the list is split on commas.
            Queue<string> left = new Queue<string>(buttons.Split(','));
            // A Windows Forms timer ticks on the UI message loop, so it only fires while the call
            // pumps messages, as a modal dialog does.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // This copies the list first, because a click closes a form and changes OpenForms
                // mid-loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The "&" of a mnemonic is dropped and case ignored, so "Ok" matches a button
                    // shown as "&OK".
                    Button found = form.Controls.OfType<Button>().FirstOrDefault(b => b.Visible && b.Text.Replace("&", "").Equals(left.Peek(), StringComparison.OrdinalIgnoreCase));
                    if (found == null)
                        continue;
                    left.Dequeue();
                    if (left.Count == 0)
                        timer.Stop();
                    // This runs before the click, while the dialog still shows its texts.
                    if (look != null)
                        look(form);
                    found.PerformClick();
                    // Only one button is pressed per tick, so the next dialog is handled on a
                    // later tick.
                    break;
                }
            };
            timer.Start();
            try
            {
                return call();
            }
            finally
            {
                // This stops the timer even when the call throws or buttons are left unpressed.
                timer.Dispose();
            }
        }
    }
}
