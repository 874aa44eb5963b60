/*
 * Drives the temp-file settings dialog through its named controls. It checks what the dialog shows
 * from AppConfig and what OK, Cancel, Reset and the open-folder link leave behind. Each test
 * points AppConfig at a settings file in its own fresh folder, so that file starts absent. Test
 * steps run once the modal dialog is visible.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenvitor.CommUtilities;

namespace Zenvitor.AirPlayer.Tests
{
    public class OptionsTempFileFormTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "OptionsTempFileFormTests", Guid.NewGuid().ToString());

        public OptionsTempFileFormTests()
        {
            Directory.CreateDirectory(folder);
            AppConfig.SettingsFile = Path.Combine(folder, "settings.ini");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Shows the dialog, does what a user would once it is shown, and returns how it closed.
        /// </summary>
        private static DialogResult ShowDialog(Action<Func<string, Control>> act)
        {
            using (var form = new OptionsTempFileForm())
            {
                // Shown fires inside the modal loop, so the steps run against a live dialog. find
                // searches nested controls by name and throws when nothing matches. The steps must
                // close the dialog, or ShowDialog never returns.
                form.Shown += (sender, e) => act(name => form.Controls.Find(name, true)[0]);
                return form.ShowDialog();
            }
        }

        [Fact]
        public void Opens_WithEnglishTextsAndTheSavedSettings()
        {
            // Stored as false first, because a missing value would read as true and the check
            // could not tell loading from the default.
            AppConfig.RecDeleteTempFile = false;
            string caption = null, deleteText = null, dir = null, okText = null;
            bool? isChecked = null;
            ShowDialog(find =>
            {
                var form = find("tablePanelBackground").FindForm();
                caption = form.Text;
                Assert.Same(Fonts.Font12, form.Font);
                deleteText = find("chkDeleteRecTemp").Text;
                isChecked = ((CheckBox)find("chkDeleteRecTemp")).Checked;
                dir = find("txtTempDir").Text;
                okText = find("btnOk").Text;
                ((Button)find("btnCancel")).PerformClick();
            });

            Assert.Equal("Temp directory settings", caption);
            Assert.Equal("Auto delete temp files", deleteText);
            Assert.Equal("OK", okText);
            Assert.False(isChecked);
            // No folder is stored, so the box shows the default temp folder rather than staying
            // empty.
            Assert.Equal(FileDirectoryHelper.DefaultTempDirectory, dir);
        }

        [Fact]
        public void Ok_SavesBothSettings_AndTheNextDialogShowsThem()
        {
            var chosen = Path.Combine(folder, "chosen");
            var result = ShowDialog(find =>
            {
                ((CheckBox)find("chkDeleteRecTemp")).Checked = false;
                find("txtTempDir").Text = chosen;
                ((Button)find("btnOk")).PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.False(AppConfig.RecDeleteTempFile);
            Assert.Equal(chosen, AppConfig.RecOutputTempDir);
            string dir = null;
            // A second dialog must read the values back from the file just written.
            ShowDialog(find =>
            {
                dir = find("txtTempDir").Text;
                ((Button)find("btnCancel")).PerformClick();
            });
            Assert.Equal(chosen, dir);
        }

        [Fact]
        public void Cancel_SavesNothing()
        {
            var result = ShowDialog(find =>
            {
                ((CheckBox)find("chkDeleteRecTemp")).Checked = false;
                find("txtTempDir").Text = folder;
                ((Button)find("btnCancel")).PerformClick();
            });

            Assert.Equal(DialogResult.Cancel, result);
            // The file was never created in this test, so its absence shows that neither opening
            // the dialog nor Cancel wrote anything.
            Assert.False(File.Exists(AppConfig.SettingsFile));
        }

        [Fact]
        public void Reset_ShowsTheDefaults_WhichOkStoresAsAnEmptyFolder()
        {
            AppConfig.RecDeleteTempFile = false;
            AppConfig.RecOutputTempDir = folder;
            ShowDialog(find =>
            {
                ((Button)find("btnReset")).PerformClick();
                Assert.True(((CheckBox)find("chkDeleteRecTemp")).Checked);
                Assert.Equal(FileDirectoryHelper.DefaultTempDirectory, find("txtTempDir").Text);
                // Reset changes only the controls; the stored folder stays unchanged until OK.
                Assert.Equal(folder, AppConfig.RecOutputTempDir);
                ((Button)find("btnOk")).PerformClick();
            });

            Assert.True(AppConfig.RecDeleteTempFile);
            // OK after Reset stores an empty folder, not the default path shown, so the default
            // keeps following Path.GetTempPath.
            Assert.Equal("", AppConfig.RecOutputTempDir);
        }

        [Fact]
        public void OpenTempDir_CreatesTheFolderInTheBox()
        {
            var missing = Path.Combine(folder, "missing");
            ShowDialog(find =>
            {
                var link = (LinkLabel)find("lnkOpenTempDir");
                find("txtTempDir").Text = missing;
                // OnLinkClicked is protected, so reflection stands in for a user clicking the
                // first link.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                ((Button)find("btnCancel")).PerformClick();
            });

            Assert.True(Directory.Exists(missing));
        }
    }
}
