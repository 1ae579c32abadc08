/*
 * Custom install step that, once the base installation finishes, starts the vcredist_x86.exe found
 * in the folder of this assembly; the container made in the constructor is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;

namespace SELTALIO.SetupInstall
{
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        private IContainer components;

        public Installer()
        {
            InitializeComponent();
        }

        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
            System.Reflection.Assembly objAssembly =
               System.Reflection.Assembly.GetExecutingAssembly();
            // Cuts the assembly path at its last backslash and adds one back, so C:\App\Setup.dll
            // yields C:\App\.
            string targetDirectory =
               objAssembly.Location.Remove(
               objAssembly.Location.LastIndexOf(@"\")) + @"\";
            // Starts the process without waiting for it to exit.
            System.Diagnostics.Process.Start(targetDirectory + @"\vcredist_x86.exe");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
