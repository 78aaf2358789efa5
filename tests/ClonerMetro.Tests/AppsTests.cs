using System.Linq;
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
                Assert.Equal(new[] { "WEATHER1", "SCANMAIL", "COPYCNTR", "ECOPRINT", "IDBADGE1" }, catalogue.ListWidgetCatalogInfo.Select(t => t.ID));

                // its JSON lists French before English
                WidgetAppInfo copyCounter = catalogue.ListWidgetCatalogInfo[2].WidgetAppInfo.WidgetAppInfo;
                copyCounter.Lang = "en";
                Assert.Equal("Copy Counter", copyCounter.TextName);
                copyCounter.Lang = "fr";
                Assert.Equal("Compteur de copies", copyCounter.TextName);
            }
            Assert.Equal(5, NewCatalogue().ListWidgetCatalogInfo.Count);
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
        public void DlgAppOverView_ShowsTheWidgetsLongDescriptionVersionAndCopyright()
        {
            StandIn.Settings();
            using (StandIn.Repository())
            using (DlgAppOverView dialog = new DlgAppOverView())
            {
                NewCatalogue();
                dialog.SetWidgetId("SCANMAIL");
                string[] texts = dialog.Controls.OfType<Label>().Select(t => t.Text).ToArray();
                Assert.Contains("Scans a document and sends it as an e-mail attachment.", texts);
                Assert.Contains("1.2.0", texts);
                Assert.Contains("(c) Torritix stand-in", texts);
            }
        }
    }
}
