using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace K2ApplianceSvc
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller K2ApplianceHostSvcProcessInstaller;
        private ServiceInstaller K2ApplianceHostSvcInstaller;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProjectInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The service runs as LocalSystem, so the null user name and password go unused.
        /// ServiceName must equal the one set in K2ApplianceSvc, and DisplayName is the same text
        /// the service passes to ChannelSettings.
        /// </summary>
        private void InitializeComponent()
        {
            this.K2ApplianceHostSvcProcessInstaller = new ServiceProcessInstaller();
            this.K2ApplianceHostSvcInstaller = new ServiceInstaller();

            // we'll run as the system account
            this.K2ApplianceHostSvcProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.K2ApplianceHostSvcProcessInstaller.Password = null;
            this.K2ApplianceHostSvcProcessInstaller.Username = null;

            // configure our display name and service name
            this.K2ApplianceHostSvcInstaller.DisplayName = "IxmeZo K2 Config";
            this.K2ApplianceHostSvcInstaller.ServiceName = "K2ApplianceSvc";
            this.K2ApplianceHostSvcInstaller.Description = "Provides .NET remoting access for server configuration.";
            // tell the Framework to install our host process installer and our service installer together
            this.Installers.AddRange(new Installer[] {
                this.K2ApplianceHostSvcProcessInstaller,
                this.K2ApplianceHostSvcInstaller});
        }

        #endregion
    }
}
