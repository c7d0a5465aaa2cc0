using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class UnInstallTests
    {
        [Fact]
        public void UninstallStartsModalizerPlusWithMinusUAndGoesOn()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnInstallExample.exe");
            var start = new ProcessStartInfo(exe) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process example = Process.Start(start))
            {
                string output = example.StandardOutput.ReadToEnd();
                example.WaitForExit();

                Assert.Contains("MODALIZERPLUS started with arguments: -u", output);
                Assert.Contains("The uninstall goes on.", output);
                Assert.Equal(0, example.ExitCode);
            }
        }
    }
}
