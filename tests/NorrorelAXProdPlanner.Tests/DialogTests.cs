/*
 * Exercises the planner's dialogs and helper forms directly, without the ERP. The split and gap
 * dialogs fill their event-args objects from their editors on OK, and the order-details controller
 * decides what counts as a change. Subscriber settings reach disk only on OK, the about box shows
 * product and version, and a failed update download closes the update dialog. Scheduler builds a
 * SchedulerControl with two mixers and one 250 kg order "104" on mixer 2 from 08:00 to 09:00,
 * which the split and controller tests share. Form tests run inside Ui.Run and look up controls by
 * name through Ui.Find.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Norrorel.AX.ProdPlanner.Controls;
using Norrorel.AX.ProdPlanner.Forms;
using Norrorel.AX.ProdPlanner.Presenter;
using Norrorel.AX.ProdPlanner.Utils;
using Xunit;

namespace Norrorel.AX.ProdPlanner.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Name, Qty and UOM are the custom fields the dialogs read. Qty is stored as a double,
        /// which is why later comparisons use 250d and 300d.
        /// </summary>
        static SchedulerControl Scheduler(out Appointment order)
        {
            var scheduler = new SchedulerControl();
            scheduler.Storage.Resources.Add(new Resource("1", "Mixer 1"));
            scheduler.Storage.Resources.Add(new Resource("2", "Mixer 2"));
            order = new Appointment { Subject = "104", ResourceId = "2", Start = DateTime.Today.AddHours(8), End = DateTime.Today.AddHours(9) };
            order.CustomFields["Name"] = "Order 104";
            order.CustomFields["Qty"] = 250d;
            order.CustomFields["UOM"] = "kg";
            scheduler.Storage.Appointments.Add(order);
            return scheduler;
        }

        /// <summary>
        /// Boundary cases around the order's 250: 1 and 250 are accepted, while 0 and 251 are
        /// refused. A refused quantity leaves the dialog open with no OK result, and the args keep
        /// their defaults (null ids, Qty 0).
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData("250", true)]
        [InlineData("0", false)]
        [InlineData("251", false)]
        public void SplitOrderFormTakesQuantitiesFromOneToTheOrdersQty(string newQty, bool valid) => Ui.Run(() =>
        {
            var scheduler = Scheduler(out Appointment order);
            var args = new SplitOrderEventArgs();
            var form = new SplitOrderForm(scheduler, order, args);
            form.Show();
            Assert.Equal("250", Ui.Find<TextEdit>(form, "txtOldQty").Text);
            Assert.Equal("2", Ui.Find<AppointmentResourceEdit>(form, "edResource").ResourceId);
            // The mixer is switched from 2 to 1 before OK, so a valid run must report "1". That
            // shows the args come from the editor, not from the appointment.
            Ui.Find<AppointmentResourceEdit>(form, "edResource").ResourceId = "1";
            Ui.Find<TextEdit>(form, "txtNewQty").Text = newQty;
            Ui.Find<SimpleButton>(form, "btnOk").PerformClick();

            Assert.Equal(valid, form.DialogResult == DialogResult.OK);
            Assert.Equal(!valid, form.Visible);
            Assert.Equal(valid ? "104" : null, args.OrderId);
            Assert.Equal(valid ? double.Parse(newQty) : 0, args.Qty);
            Assert.Equal(valid ? "1" : null, args.Mixer);
        });

        [Fact]
        public void CreateGapFormFillsTheMoveArgs() => Ui.Run(() =>
        {
            var later = new DelayOrderEventArgs();
            var form = new CreateGapForm(later);
            form.Show();
            // Index 1 is selected by default and gives Delay true; index 0 gives Delay false.
            Assert.Equal(1, Ui.Find<RadioGroup>(form, "rgNextPrev").SelectedIndex);
            Ui.Find<TimeSpanEdit>(form, "timeSpanEdit").Text = "02:00";
            Ui.Find<CheckEdit>(form, "chkAll").Checked = true;
            Ui.Find<SimpleButton>(form, "btnOk").PerformClick();
            Assert.Equal(TimeSpan.FromHours(2), later.Time);
            Assert.True(later.Delay);
            Assert.True(later.ApplyToAllMixers);

            // New args and a new form. Only the direction changes here, and chkAll keeps its
            // default unchecked state, so ApplyToAllMixers comes out false.
            var earlier = new DelayOrderEventArgs();
            form = new CreateGapForm(earlier);
            form.Show();
            Ui.Find<RadioGroup>(form, "rgNextPrev").SelectedIndex = 0;
            Ui.Find<SimpleButton>(form, "btnOk").PerformClick();
            Assert.False(earlier.Delay);
            Assert.False(earlier.ApplyToAllMixers);
        });

        [Fact]
        public void OrderDetailsControllerCountsOnlyUomAndQty()
        {
            var scheduler = Scheduler(out Appointment order);
            var controller = new Forms.OrderDetailsFormController(scheduler, order);
            // Renaming alone is not a change, and after ApplyChanges the appointment still has the
            // name "Order 104", while UOM and Qty are written back.
            controller.CustomName = "renamed";
            Assert.False(controller.IsAppointmentChanged());

            controller.CustomUOM = "t";
            Assert.True(controller.IsAppointmentChanged());
            controller.CustomQty = 300;
            controller.ApplyChanges();
            Assert.Equal("t", order.CustomFields["UOM"]);
            Assert.Equal(300d, order.CustomFields["Qty"]);
            Assert.Equal("Order 104", order.CustomFields["Name"]);

            // A new controller starts from the applied value of 300, so 301 counts as a change.
            controller = new Forms.OrderDetailsFormController(scheduler, order);
            controller.CustomQty = 301;
            Assert.True(controller.IsAppointmentChanged());
        }

        [Fact]
        public void SubscriberSettingsAreSavedOnOkOnly() => Ui.Run(() =>
        {
            // Starting from fresh settings with no settings.json means the file's existence
            // afterwards shows whether Cancel saved anything.
            Settings.AppSettings = new ApplicationSettings();
            string file = Path.Combine(Settings.settingsFolder, "settings.json");
            if (File.Exists(file)) File.Delete(file);

            var form = new SubscriberInfoForm();
            form.Show();
            Ui.Find<TextEdit>(form, "txtSubscriberCode").Text = "SUB1";
            Ui.Find<SimpleButton>(form, "btnCancel").PerformClick();
            form.Close();
            Assert.False(File.Exists(file));

            form = new SubscriberInfoForm();
            form.Show();
            Ui.Find<TextEdit>(form, "txtSubscriberCode").Text = "SUB2";
            Ui.Find<TextEdit>(form, "txtEnvironment").Text = "test";
            Ui.Find<SimpleButton>(form, "btnOk").PerformClick();
            // AppSettings is cleared first, so the values read back come from a fresh load and not
            // from the object the form changed.
            Settings.AppSettings = null;
            Assert.Equal("SUB2", Settings.AppSettings.SubscriptionInfo.SubscriberCode);
            Assert.Equal("test", Settings.AppSettings.SubscriptionInfo.SubscriptionEnvironment);
        });

        [Fact]
        public void AboutBoxShowsTheAssemblysProductAndVersion() => Ui.Run(() =>
        {
            var about = new AboutBox();
            about.Show();
            Assert.Equal("About Norrorel AX Production Planner", about.Text);
            // Find with true searches the whole control tree, so the version label is found
            // however deeply it is nested.
            Assert.Contains(about.Controls.Find("labelVersion", true), c => c.Text == "Version: 1.0.0.0");
        });

        [Fact]
        public void AFailedUpdateDownloadIsShownAndClosesTheUpdateDialog() => Ui.Run(() =>
        {
            // As at the start; outside an installed build every download fails.
            Velopack.VelopackApp.Build().Run();
            var release = new Velopack.VelopackAsset { PackageId = "NorrorelAXProdPlanner", Version = Velopack.SemanticVersion.Parse("9.0.0"), FileName = "NorrorelAXProdPlanner-9.0.0-full.nupkg" };
            string shown = null;
            // A 50 ms timer looks for any visible form other than UpdateForm. It records that
            // form's title and closes it, so the failure box needs no user, and the timer disposes
            // itself after the first hit.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !(f is UpdateForm));
                if (box == null) return;
                timer.Dispose();
                shown = box.Text;
                box.Close();
            };
            timer.Start();
            var update = new UpdateForm("http://127.0.0.1:9/updates/", "1.0.0", "9.0.0", new Velopack.UpdateInfo(release, false, null, new Velopack.VelopackAsset[0]));
            update.Show();
            Ui.WaitFor(() => !update.Visible, 10000);
            Assert.Equal("Production Planner Update", shown);
        });
    }
}
