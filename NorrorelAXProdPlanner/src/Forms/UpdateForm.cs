/*
 * Shows a progress dialog that downloads a prepared Velopack update, applies it and restarts the
 * program. The constructor stores the update source and version texts. The Load handler shows both
 * versions and downloads the update. On failure it shows the error and closes the dialog.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;

using Velopack;

namespace Norrorel.AX.ProdPlanner.Forms;

public partial class UpdateForm : XtraForm
{
    private readonly string _address;
    private readonly string _currentVersion;
    private readonly string _newVersion;
    private readonly UpdateInfo _updateInfo;

    public UpdateForm(string address, string currentVersion, string newVersion, UpdateInfo infoUpdate)
    {
        InitializeComponent();

        _address = address;
        _currentVersion = currentVersion;
        _newVersion = newVersion;
        _updateInfo = infoUpdate;

        // Wrapping the handler in an async lambda lets the download be awaited without blocking
        // the UI thread, so the progress panel keeps running.
        Load += async (o, e) => { await UpdateForm_Load(o, e); };
    }

    private async Task UpdateForm_Load(object sender, EventArgs e)
    {
        progressPanel1.Description =  "Current version: " + _currentVersion + "   New version: " + _newVersion + Environment.NewLine +
                                        "After update application will reload.";

        UpdateManager mgr = new UpdateManager(_address);
        try
        {
            await mgr.DownloadUpdatesAsync(_updateInfo);
        }
        catch (Exception ex)
        {
            // The dialog has no control box, so a failed download closes it and the program goes on
            // with the current version.
            MessageBox.Show(this, "The update could not be downloaded: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Close();
            return;
        }

        // This is reached only after a successful download, because the catch block returns.
        mgr.ApplyUpdatesAndRestart(_updateInfo);
    }
}
