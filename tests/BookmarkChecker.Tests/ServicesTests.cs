/*
 * Tests the crash report and the About information against the real support port and the current
 * user's registry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using VALMEBEX.Client.ViewModels;
using Xunit;

namespace BookmarkChecker.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void CrashReportIsSentThenTheWindowCloses()
        {
            var received = new List<string>();
            // The server binds the support port from the program's settings, so the report reaches
            // it; each request is recorded as its path plus its body.
            using (new LocalServer((path, body) => { received.Add(path + " " + body); return Tuple.Create(200, ""); }, LocalServer.SupportPort))
            {
                var crash = new CrashViewModel(new InvalidOperationException("disk is gone"));
                int closings = 0;
                crash.Closing += (s, e) => closings++;

                // Declining closes the window and sends nothing; closings keeps counting across
                // both commands, so the later check expects 2.
                crash.DontSendAndExit.Execute(null);
                Assert.Empty(received);
                Assert.Equal(1, closings);

                crash.SendAndExit.Execute(null);
                Assert.Equal(2, closings);
                string report = Assert.Single(received);
                Assert.StartsWith("/errors ", report);
                Assert.Contains("System.InvalidOperationException: disk is gone", report);
                Assert.Contains("\"DisplayName\":\"Bookmark Checker\"", report);
                Assert.Contains(new AboutViewModel().InstanceId, report);
            }
        }

        [Fact]
        public void AboutShowsTheProgramsInformation()
        {
            var about = new AboutViewModel();

            Assert.Equal("Bookmark Checker", about.AppName);
            Assert.Equal("1.0.0.0", about.AppVersion);
            // InstanceId must parse as a GUID, and the same value must be stored under the
            // program's key in the current user's registry.
            Guid id;
            Assert.True(Guid.TryParse(about.InstanceId, out id));
            // Kept for the next start.
            Assert.Equal(about.InstanceId, Registry.CurrentUser.OpenSubKey(@"Software\VALMEBEX\Bookmark Checker").GetValue("InstanceId"));
        }
    }
}
