using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Message boxes are shared by the whole process: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class Boxes
{
    // Runs call, closing each message box it shows (a closed box answers Cancel); returns their texts.
    // The text is read from Mono's message box form.
    internal static List<string> ShownBy(Action call)
    {
        var texts = new List<string>();
        FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        using (var timer = new Timer { Interval = 300 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                {
                    texts.Add((string)text.GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            call();
        }
        return texts;
    }
}
