// Does the setup host's part and no more: creates the installer and raises its BeforeUninstall,
// as the .NET Framework's Installer.Uninstall does first.
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;

namespace UnInstallExample
{
    public static class Program
    {
        public static int Main()
        {
            var installer = new UnInstallUI.Installer();
            MethodInfo onBeforeUninstall = typeof(Installer).GetMethod("OnBeforeUninstall", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                onBeforeUninstall.Invoke(installer, new object[] { new Hashtable() });
            }
            catch (TargetInvocationException ex) when (ex.InnerException is InstallException)
            {
                Console.WriteLine(ex.InnerException.Message);
                return 1;
            }
            Console.WriteLine("The uninstall goes on.");
            return 0;
        }
    }
}
