/*
 * Runs the uninstall example as its own process from an empty temporary folder. It then checks
 * that the output shows MODALIZERPLUS started with -u, and that the example reported going on and
 * exited with 0.
 */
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
            // The host runs from its own folder; the installer and MODALIZERPLUS.exe stay in the install folder.
            string host = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string exe = Path.Combine(host, "UnInstallExample.exe");
            // Only the example is copied. MONO_PATH points the runtime back at the test output
            // folder to find the assemblies it references.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnInstallExample.exe"), exe);
            var start = new ProcessStartInfo(exe) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            using (Process example = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = example.StandardOutput.ReadToEnd();
                example.WaitForExit();

                Assert.Contains("MODALIZERPLUS started with arguments: -u", output);
                Assert.Contains("The uninstall goes on.", output);
                Assert.Equal(0, example.ExitCode);
            }
            // The folder is deleted only when every assertion above passes.
            Directory.Delete(host, true);
        }
    }
}
