/*
 * Test helpers that drive MainForm through reflection on its private controls and capture the text
 * of modal message boxes. Test parallelisation is off for the whole assembly, so no two tests use
 * forms, the watcher thread or MainForm's static state at once.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalteNo.Tests
{
    static class FormHelper
    {
        // MainForm as Program creates it, shown so that its Load runs
        public static MainForm Open()
        {
            MainForm form = new MainForm();
            form.Show();
            // Lets the pending Load and layout messages run before a test touches the controls.
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(MainForm form, string name)
        {
            // An unknown name gives a null FieldInfo and so a NullReferenceException, and a wrong
            // T gives an InvalidCastException.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        // Runs click and returns the text of the message box it shows (null if none), closing the box from another thread
        public static string MessageOf(Action click)
        {
            string text = null;
            bool bDone = false;
            Thread watcher = new Thread(() =>
            {
                // Polls every 50 ms until a box is found or until click has returned without
                // showing one.
                while (text == null && bDone == false)
                {
                    try
                    {
                        // OpenForms can change while it is enumerated, which throws
                        // InvalidOperationException, and that round is then skipped.
                        foreach (Form open in Application.OpenForms)
                        {
                            if (open.GetType().Name == "MessageBoxForm")
                            {
                                text = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                                // The close goes through BeginInvoke because the box belongs to
                                // the UI thread, which is blocked inside click.
                                open.BeginInvoke(new Action(open.Close));
                                break;
                            }
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    Thread.Sleep(50);
                }
            });
            watcher.Start();
            click();
            // A modal box keeps click from returning until it is closed, so reaching this line
            // with no text means no box appeared, and the watcher stops.
            bDone = true;
            watcher.Join();
            return text;
        }
    }
}
