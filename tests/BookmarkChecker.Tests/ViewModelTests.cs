/*
 * End-to-end tests of MainViewModel: listing the installed browsers, a full scan of a Chrome
 * bookmarks file against a local HTTP server, cancelling a scan, and the settings pages that talk
 * to the support server. Each test points the XDG folder variables at its own home under the temp
 * directory, so browser detection only sees what the test writes. Every test starts with an empty
 * Chrome Default folder. Scans run in the background, so tests poll with WaitFor. Tests that bind
 * the fixed support port depend on the assembly running tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using VALMEBEX.Client.Model;
using VALMEBEX.Client.Services;
using VALMEBEX.Client.ViewModels;
using Xunit;

namespace BookmarkChecker.Tests
{
    /// <summary>
    /// Runs the program's jobs through MainViewModel, with the browsers' data in a folder of the test's own.
    /// </summary>
    public class ViewModelTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string chrome;

        public ViewModelTests()
        {
            // Under Mono, Environment.GetFolderPath reads these.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.home, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.home, "data"));
            // Creating this folder is enough for Chrome to be listed as installed, which the
            // browser-list and cancel tests rely on.
            this.chrome = Path.Combine(this.home, "data", "Google", "Chrome", "User Data");
            Directory.CreateDirectory(Path.Combine(this.chrome, "Default"));
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so they are cleared before the next test
            // runs.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Directory.Delete(this.home, true);
        }

        private static ScanStartViewModel Start(MainViewModel main)
        {
            Assert.Equal(ScanStage.Start, main.CurrentScanStage);
            return (ScanStartViewModel)main.CurrentStageViewModel;
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms and fails after 30 seconds, so a scan that never finishes cannot
            // hang the run.
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(20);
            }
        }

        private void WriteChromeBookmarks(string address)
        {
            // Three bookmarks in one Bar folder: the two named News have different addresses,
            // which makes a name-duplicate problem, and /dead is the path the scan test's server
            // answers with 404.
            File.WriteAllText(Path.Combine(this.chrome, "Default", "Bookmarks"),
                "{ \"roots\": { \"bookmark_bar\": { \"type\": \"folder\", \"name\": \"Bar\", \"children\": [" +
                "{ \"type\": \"url\", \"name\": \"News\", \"url\": \"" + address + "news\" }," +
                "{ \"type\": \"url\", \"name\": \"News\", \"url\": \"" + address + "news2\" }," +
                "{ \"type\": \"url\", \"name\": \"Dead\", \"url\": \"" + address + "dead\" } ] } } }");
        }

        [Fact]
        public void InstalledBrowsersAreListedWithTheDefaultFirst()
        {
            // An existing Firefox config folder is enough for Firefox to be listed as installed.
            Directory.CreateDirectory(Path.Combine(this.home, "config", "Mozilla", "Firefox"));
            const string choice = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            try
            {
                // The user's http choice points at a class whose open command runs firefox.exe;
                // the test expects this to mark Firefox as default and move it to the front.
                Registry.CurrentUser.CreateSubKey(choice).SetValue("ProgId", "FirefoxURL-test");
                Registry.CurrentUser.CreateSubKey(@"Software\Classes\FirefoxURL-test\shell\open\command")
                    .SetValue(null, "\"C:\\Program Files\\Mozilla Firefox\\firefox.exe\" -osint -url \"%1\"");

                var groups = Start(new MainViewModel()).BrowserGroups;

                Assert.Equal(new[] { "Mozilla Firefox", "Google Chrome" }, groups[0].Browsers.Select(b => b.Name));
                Assert.True(groups[0].Browsers[0].IsDefautBrowser);
                Assert.Equal("Portable Browsers", groups[1].Name);
                // The portable group holds only the placeholder item for adding a new portable
                // browser.
                Assert.True(((PortableBrowserViewModel)groups[1].Browsers.Single()).IsNewItemPlaceholder);
            }
            finally
            {
                // These keys live in the real current-user registry, so they are removed even when
                // an assertion fails.
                Registry.CurrentUser.DeleteSubKeyTree(choice);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\FirefoxURL-test");
            }
        }

        [Fact]
        public void ScanShowsTheProblemsGroupedThenStartsOver()
        {
            using (var server = new LocalServer((path, body) => Tuple.Create(path == "/dead" ? 404 : 200, "page")))
            {
                this.WriteChromeBookmarks(server.Address);
                var main = new MainViewModel();

                // StartScan switches to the progress stage before it returns, while the checking
                // carries on in the background.
                Start(main).BrowserGroups[0].Browsers.Single(b => b.Name == "Google Chrome").StartScan.Execute(null);
                Assert.Equal(ScanStage.Progress, main.CurrentScanStage);
                var progress = (ScanProgressViewModel)main.CurrentStageViewModel;
                var checkers = progress.Checkers;
                // The stage view model and its Checkers list stay the same objects during the
                // scan, so references taken now still show the final states.
                Assert.Same(progress, main.CurrentStageViewModel);
                Assert.Same(checkers, progress.Checkers);
                WaitFor(() => main.CurrentScanStage == ScanStage.Result);

                // Both checkers end done but not successful, because each found a problem: one
                // duplicate name and one dead page.
                Assert.Equal(new[] { false, false }, checkers.Select(c => ((DoneStateViewModel)c.State).IsSuccess));
                var result = (ScanResultAndFinishViewModel)main.CurrentStageViewModel;
                // 3 bookmarks, each counted once, and 2 problems: the News pair is one violation
                // and the dead page another.
                Assert.Equal("Thanks for using Bookmark Manager. 3 bookmarks was scanned and 2 problems has been found", result.Prompt);
                Assert.Equal(new[] {
                    "Bookmarks have the same name but do not have the same URL 2 bookmarks use the same name but have different URLs",
                    "Not Found The web server can not find the requested address or page" }, result.Groups.Select(g => g.Text));
                // The duplicate group shows a single row for the first News, with the second one
                // in Details.
                var duplicate = result.Groups[0].Bookmarks.Single();
                Assert.Equal(server.Address + "news", duplicate.Url);
                Assert.Equal(server.Address + "news2", duplicate.Details.Single().Url);
                var dead = result.Groups[1].Bookmarks.Single();
                Assert.Equal("Dead", dead.Caption);
                // Location is the folder path above the bookmark, from All Bookmarks down to Bar.
                Assert.Equal("All Bookmarks\\Bar", dead.Location);

                result.StartOver.Execute(null);
                Assert.Equal(ScanStage.Start, main.CurrentScanStage);
            }
        }

        [Fact]
        public void CancelReturnsToStartAndTheScanNeverFinishes()
        {
            var answer = new ManualResetEventSlim();
            // Every request blocks until answer is set, which holds the address check in progress.
            using (var server = new LocalServer((path, body) => { answer.Wait(); return Tuple.Create(200, "page"); }))
            {
                this.WriteChromeBookmarks(server.Address);
                var main = new MainViewModel();
                Start(main).BrowserGroups[0].Browsers.Single().StartScan.Execute(null);
                var progress = (ScanProgressViewModel)main.CurrentStageViewModel;
                // Waits until the second checker is running, so the cancel lands on an unfinished
                // check.
                WaitFor(() => progress.Checkers[1].State is InProgressStateViewModel);

                progress.Cancel.Execute(null);
                // Cancel returns to the start stage at once, without waiting for the blocked
                // request.
                Assert.Equal(ScanStage.Start, main.CurrentScanStage);

                answer.Set();
                // Releasing the server lets the abandoned check finish; the pause gives any late
                // result time to switch stages, which must not happen.
                WaitFor(() => progress.Checkers[1].State is DoneStateViewModel);
                Thread.Sleep(300);
                Assert.Equal(ScanStage.Start, main.CurrentScanStage);
            }
        }

        [Fact]
        public void SettingsOpenAboutAndGoBackThenExit()
        {
            var main = new MainViewModel();
            int closings = 0;
            main.Closing += (s, e) => closings++;

            // ShowSettings makes the settings visible, with the primary panel as the page.
            main.ShowSettings.Execute(null);
            Assert.True(main.AreSettingsVisible);
            var settings = (SettingsPrimaryViewModel)main.SettingsPage;

            settings.About.Execute(null);
            var page = (SettngsSecondaryViewModel)main.SettingsPage;
            Assert.Equal("About", page.Name);
            Assert.Equal("Bookmark Checker", ((AboutViewModel)page.Content).AppName);
            // Back restores the very same primary panel instance.
            page.Back.Execute(null);
            Assert.Same(settings, main.SettingsPage);

            // Exit raises MainViewModel's Closing event exactly once.
            settings.Exit.Execute(null);
            Assert.Equal(1, closings);
        }

        [Fact]
        public void FeedbackReachesTheSupportServerAndHidesTheSettings()
        {
            var received = new List<string>();
            // Binds the fixed support port so that the feedback post arrives here.
            using (new LocalServer((path, body) => { received.Add(path + " " + body); return Tuple.Create(200, ""); }, LocalServer.SupportPort))
            {
                var main = new MainViewModel();
                main.ShowSettings.Execute(null);
                ((SettingsPrimaryViewModel)main.SettingsPage).Feedback.Execute(null);
                var feedback = (FeedbackViewModel)((SettngsSecondaryViewModel)main.SettingsPage).Content;

                // A message of only spaces is not sent and leaves the settings open.
                feedback.Message = "  ";
                feedback.Send.Execute(null);
                Assert.Empty(received);
                Assert.True(main.AreSettingsVisible);

                feedback.Message = "Works well";
                // A real message is posted as JSON to /feedback, and the settings are then hidden.
                feedback.Send.Execute(null);
                Assert.StartsWith("/feedback ", received.Single());
                Assert.Contains("\"Message\":\"Works well\"", received.Single());
                Assert.False(main.AreSettingsVisible);
            }
        }

        /// <summary>
        /// Opens the settings and runs the update check. It returns the resulting message only when
        /// that message is an ErrorViewModel, so null means some other message, such as an update
        /// offer.
        /// </summary>
        private static ErrorViewModel CheckForUpdates(MainViewModel main)
        {
            main.ShowSettings.Execute(null);
            ((SettingsPrimaryViewModel)main.SettingsPage).CheckForUpdates.Execute(null);
            return main.Message as ErrorViewModel;
        }

        [Fact]
        public void UpdateCheckTellsWhetherANewerVersionIsOut()
        {
            var main = new MainViewModel();
            // Nothing listens on the support port yet, so the request fails and the error message
            // appears.
            Assert.Equal("Try again later.", CheckForUpdates(main).Message);

            string latest = "1.0.0.0";
            // The handler reads latest each time a request arrives, so changing the variable below
            // changes the server's answer.
            using (new LocalServer((path, body) => Tuple.Create(path == "/version" ? 200 : 404, latest), LocalServer.SupportPort))
            {
                var message = CheckForUpdates(main);
                Assert.Equal("Current app is up to date", message.Message);
                message.Close.Execute(null);
                // Closing the message clears it from MainViewModel.
                Assert.False(main.HasMessage);

                latest = "1.0.1.0";
                // A newer version brings up an UpdateViewModel instead of a dialog message, so the
                // helper returns null.
                Assert.Null(CheckForUpdates(main));
                var update = (UpdateViewModel)main.Message;
                Assert.Equal("Update to the latest version!", update.Prompt);
                // Choosing to be reminded next time simply dismisses the offer.
                update.RemindNextTimeCommand.Execute(null);
                Assert.Null(main.Message);
            }
        }
    }
}
