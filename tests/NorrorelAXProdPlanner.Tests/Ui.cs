/*
 * Runs all window tests one after another on a single STA background thread that takes work from a
 * queue. Run posts a test, blocks the calling thread until it ends, disposes every open form, and
 * rethrows any failure with its original stack. Parallel test runs are switched off for the whole
 * assembly. Tests therefore share this one thread and the static settings without overlapping.
 * WaitFor, OnDialog and Find let a test wait, answer dialogs and reach controls by name.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norrorel.AX.ProdPlanner.Tests
{
    /// <summary>
    /// Runs every window test on one UI thread, as the program does, with the settings in a folder
    /// of their own.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Filled by Run and emptied by the UI thread, which executes the actions in the order they
        /// were added.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            // Set in the static constructor so that it is in place before any test touches
            // Settings; the GUID gives each test process a folder of its own.
            Utils.Settings.settingsFolder = Path.Combine(Path.GetTempPath(), "prodplanner-tests-" + Guid.NewGuid().ToString("N"));
            // As a background thread it does not keep the process alive after the tests end;
            // Windows Forms needs the STA apartment.
            var thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { test(); }
                    catch (Exception ex) { error = ex; }
                    finally
                    {
                        // ToList takes a copy because disposing a form removes it from OpenForms
                        // during the loop; this runs even after a failure, so the next test starts
                        // without windows.
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            // ExceptionDispatchInfo rethrows on the caller's thread while keeping the stack from
            // the UI thread.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Pumps the window messages until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException("Condition not met in time.");
                // DoEvents lets the form handle its pending messages, timers and loads between
                // checks; after the default 20 s a TimeoutException ends the wait.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Handles the next dialog of type T once it is shown, as a user would.
        /// </summary>
        public static void OnDialog<T>(Action<T> handle) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, and its ticks are also handled inside
            // a modal dialog's message loop, so the handler runs while the dialog is open.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // The timer is disposed before the handler runs, so each registration handles
                // exactly one dialog.
                timer.Dispose();
                handle(form);
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws when no control or more than one has the
            // name, and the cast throws if the control has another type.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
