using System.Windows.Forms;
using App.Integrity;
using Xunit;

namespace braroNix.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormStartsInTrialModeWithTreeListAndPreview()
        {
            global::braroNix.braroNix form = null;

            bool trialDialogShown = Ui.Run(() => form = new global::braroNix.braroNix(), 60, f => Ui.Open<EvaluationsDlg>() != null);

            Assert.True(trialDialogShown);
            Assert.Equal(IntegrityChecker.LookupString(14124), Ui.Get<string>(form, "ConversionMode"));
            Assert.NotNull(Ui.Get<TreeView>(form, "folderTree"));
            Assert.NotNull(Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "MessageListView"));
            Assert.NotNull(Ui.Get<WebBrowser>(form, "previewBrowser"));
        }
    }
}
