/*
 * Tests the widget catalogue, widget file downloads, the version check, the auto-update flow and
 * two dialogs, each against the settings and repository set up by StandIn. Several tests use
 * reflection to reach private members: they clear WidgetManager's static instance so a new
 * catalogue is read, or call private handlers and fields directly. The dialog tests answer modal
 * boxes from a WinForms Timer. Its Tick runs on the UI thread inside the modal loop, so Show and
 * ProcessUpdate can return.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using ClonerMetro.AutoUpdate;
using ClonerMetro.Common.JSon;
using ClonerMetro.WidgetCatalog;
using ClonerMetro.WidgetManagement;
using Xunit;

namespace ClonerMetro.Tests
{
    public class AppsTests
    {
        /// <summary>
        /// Nulls the private static instance field so the next WidgetManager.Instance builds a new
        /// manager and reads the catalogue again, instead of returning one left by an earlier test
        /// in the same process.
        /// </summary>
        private static Common.JSon.WidgetCatalog NewCatalogue()
        {
            typeof(WidgetManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog;
        }

        [Fact]
        public void WidgetManager_ReadsTheCatalogueFromTheServer_ThenFromItsCache()
        {
            StandIn.Settings();
            using (StandIn.Repository())
            {
                Common.JSon.WidgetCatalog catalogue = NewCatalogue();
                // This compares sequences, so the catalogue must keep the server's order. That
                // order makes COPYCNTR index 2 below.
                Assert.Equal(new[] { "WEATHER1", "SCANMAIL", "COPYCNTR", "ECOPRINT", "IDBADGE1" }, catalogue.ListWidgetCatalogInfo.Select(t => t.ID));

                // its JSON lists French before English
                WidgetAppInfo copyCounter = catalogue.ListWidgetCatalogInfo[2].WidgetAppInfo.WidgetAppInfo;
                // TextName is looked up from Lang on each read, so changing Lang on the same
                // object changes the text returned.
                copyCounter.Lang = "en";
                Assert.Equal("Copy Counter", copyCounter.TextName);
                copyCounter.Lang = "fr";
                Assert.Equal("Compteur de copies", copyCounter.TextName);
                // Reading the catalogue is expected to leave the process-wide ServicePointManager
                // protocol at TLS 1.2.
                Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
            }
            // This runs after the repository from StandIn.Repository is disposed, so the five
            // entries must come from the manager's cache of the earlier read.
            Assert.Equal(5, NewCatalogue().ListWidgetCatalogInfo.Count);
        }

        [Fact]
        public void WidgetFiles_KeepTheTypeAfterTheLastDot_AndAreNotFetchedAgainWhenUpToDate()
        {
            StandIn.Settings();
            string repository = StandIn.Temp();
            // Both names hold two dots. Taking the extension from the first dot would give
            // .v2.png, not .png.
            File.WriteAllText(Path.Combine(repository, "icon.v2.png"), "icon");
            File.WriteAllText(Path.Combine(repository, "widget.v2.wgt"), "widget");
            using (StandIn.Repository(repository))
            {
                WidgetAppInfo info = new WidgetAppInfo { ID = "DOTTED01", Icon_URL = "http://127.0.0.1:8000/icon.v2.png", Widget_URL = "http://127.0.0.1:8000/widget.v2.wgt" };
                Assert.Equal(".png", Path.GetExtension(info.Icon_LocalPath));
                Assert.Equal(".wgt", Path.GetExtension(info.Widget_LocalPath));
                // The widget file is already present, so the downloader must report
                // FileNotNeedToBeDownload rather than fetch it again.
                Assert.Equal(Common.Downloader.DownloadResult.FileNotNeedToBeDownload, new Common.Downloader.DownloadFactory().CreateDownloader().DownloadFile(info.Widget_URL,
                    Path.GetDirectoryName(info.Widget_LocalPath), Path.GetFileName(info.Widget_LocalPath), null, null, Common.Downloader.ServerType.Repository, Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout));
            }
        }

        [Fact]
        public void CheckNewVersion_OffersOnlyANewerVersion()
        {
            StandIn.Settings();
            using (StandIn.Repository())
            {
                AppSetting.gAppSetting.clonerCurrentVersion = "1.0.0.0";
                Assert.True(CheckNewVersion.IsNeedToUpdate());
                Assert.EndsWith("ClonerMetroUpdate.txt", CheckNewVersion.GetVersionUpdate().ClonerVersion.FilesNeedToUpdate.Single().File_URL);
                AppSetting.gAppSetting.clonerCurrentVersion = "1.0.1.0";
                Assert.False(CheckNewVersion.IsNeedToUpdate());
            }
        }

        [Fact]
        public void AutoUpdate_ReportsAFailedDownload_AndDoesNotOfferToInstall()
        {
            StandIn.Settings();
            StandIn.Texts();
            // Deletes downloads left by earlier runs, so ProcessUpdate cannot pick up already
            // finished files.
            string downloaded = Path.Combine(AppSetting.gsAppDataFolder, AppSetting.gsNewVersionFilesFolderName);
            if (Directory.Exists(downloaded))
            {
                Directory.Delete(downloaded, true);
            }
            string repository = StandIn.Temp();
            // Only these two files are copied into the repository, so the update's own download is
            // expected to fail.
            foreach (string file in new[] { "PrinterList.xml", "Common.xml" })
            {
                File.Copy(StandIn.Root + "/stubs/repository/" + file, Path.Combine(repository, file));
            }
            AppSetting.gAppSetting.clonerCurrentVersion = "1.0.0.0";

            // OK to the update offer, then Cancel to whatever comes next
            List<string> shown = new List<string>();
            using (StandIn.Repository(repository))
            using (Form parent = new Form())
            using (Timer answer = new Timer { Interval = 100 })
            {
                // Boxes that already have a result are skipped, so each box is answered once.
                // ToList takes a copy because setting DialogResult closes the box, which changes
                // Application.OpenForms during the loop.
                answer.Tick += (s, e) =>
                {
                    foreach (DlgMessageBox box in Application.OpenForms.OfType<DlgMessageBox>().Where(t => t.DialogResult == DialogResult.None).ToList())
                    {
                        shown.Add(box.Controls["lblText"].Text);
                        // The first box is the update offer and gets OK. Every later box gets
                        // Cancel.
                        box.DialogResult = shown.Count == 1 ? DialogResult.OK : DialogResult.Cancel;
                    }
                };
                answer.Start();
                AutoUpdateHelper.ProcessUpdate(parent);
            }
            // Exactly two boxes, the offer and the error. A third one, such as an install offer,
            // fails this check.
            Assert.Equal(2, shown.Count);
            // The error text is the localized template with the printer name from the settings
            // filled in.
            Assert.Equal(string.Format(Localize.GetLocalize("MSG_ERR_AUTO_UPDATE"), AppSetting.gAppSetting.printerName), shown[1]);
        }

        [Fact]
        public void DlgMessageBox_KeepsItsParentsWidth_AndIsReleasedWhenClosed()
        {
            StandIn.Texts();
            List<DlgMessageBox> shown = new List<DlgMessageBox>();
            List<int> widths = new List<int>();
            using (Form parent = new Form { Width = 400 })
            using (Timer answer = new Timer { Interval = 100 })
            {
                // the display settings change while each one is open, then OK
                answer.Tick += (s, e) =>
                {
                    foreach (DlgMessageBox box in Application.OpenForms.OfType<DlgMessageBox>().Where(t => t.DialogResult == DialogResult.None).ToList())
                    {
                        // Calls the private handler by reflection. The widths recorded next show
                        // the handler leaves the width set when the box opened.
                        typeof(DlgMessageBox).GetMethod("SystemEvents_DisplaySettingsChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { null, System.EventArgs.Empty });
                        shown.Add(box);
                        widths.Add(box.Width);
                        box.DialogResult = DialogResult.OK;
                    }
                };
                answer.Start();
                DlgMessageBox.Show("first", DlgMessageBox.enumMessageButton.OK, parent);
                DlgMessageBox.Show("second", DlgMessageBox.enumMessageButton.OK);
            }
            Assert.Equal(new[] { 400, Screen.PrimaryScreen.WorkingArea.Width }, widths);
            Assert.All(shown, t => Assert.True(t.IsDisposed));
        }

        [Fact]
        public void DlgAppOverView_ShowsTheWidgetsLongDescriptionVersionAndCopyright()
        {
            StandIn.Settings();
            using (StandIn.Repository())
            using (DlgAppOverView dialog = new DlgAppOverView())
            {
                // Reads a new catalogue before SetWidgetId looks up SCANMAIL.
                NewCatalogue();
                dialog.SetWidgetId("SCANMAIL");
                string[] texts = dialog.Controls.OfType<Label>().Select(t => t.Text).ToArray();
                Assert.Contains("Scans a document and sends it as an e-mail attachment.", texts);
                Assert.Contains("1.2.0", texts);
                Assert.Contains("(c) Torritix stand-in", texts);

                // showing it again releases the fonts of the first showing
                Label name = (Label)typeof(WidgetButton).GetField("lb_AppName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(typeof(DlgAppOverView).GetField("widgetButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
                System.Drawing.Font first = name.Font;
                dialog.SetWidgetId("SCANMAIL");
                // GetHeight on a disposed Font throws ArgumentException. So the second SetWidgetId
                // must have disposed the font set by the first.
                Assert.Throws<System.ArgumentException>(() => first.GetHeight());
            }
        }
    }
}
