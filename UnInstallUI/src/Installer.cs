/*
 * Runs MODALIZERPLUS.exe with -u from this assembly's folder before uninstalling, and waits for it
 * to finish. A negative exit code aborts the uninstall with InstallException. Failure to start or
 * wait is only shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace UnInstallUI
{
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Stays 0 unless the process finished, so a launch failure never blocks the uninstall.
        /// </summary>
        private int ModalizerExitCode;
        private IContainer components;

        public Installer()
        {
            InitializeComponent();
        }

        private void Installer_BeforeUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                string modalizerPlusPath = Path.Combine(Path.GetDirectoryName(typeof(Installer).Assembly.Location), "MODALIZERPLUS.exe");

                using (Process uninstallerProcess = new Process())
                {
                    uninstallerProcess.StartInfo = new ProcessStartInfo(modalizerPlusPath, "-u");
                    uninstallerProcess.Start();
                    uninstallerProcess.WaitForExit();
                    ModalizerExitCode = uninstallerProcess.ExitCode;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs after the catch too; for example, exit code -1 throws, while 0 or 1 lets
                // the uninstall continue.
                if (ModalizerExitCode < 0)
                {
                    throw new InstallException("Uninstall was canceled by user");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from the constructor so the handler is attached before BeforeUninstall is raised.
        /// </summary>
        private void InitializeComponent()
        {
            BeforeUninstall += new InstallEventHandler(Installer_BeforeUninstall);
        }
    }
}
