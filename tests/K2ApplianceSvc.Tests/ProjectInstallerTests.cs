/*
 * Checks that the installer holds exactly one service installer, carrying the service's
 * ServiceName and the expected display name, and exactly one process installer running as
 * LocalSystem.
 */
using System.Linq;
using System.ServiceProcess;
using K2ApplianceSvc;
using Xunit;

namespace IxmeZo.Utility.SANConfig.Tests
{
    public class ProjectInstallerTests
    {
        [Fact]
        public void InstallsTheServiceUnderItsOwnNameAsLocalSystem()
        {
            using (ProjectInstaller installer = new ProjectInstaller())
            using (K2ApplianceSvc service = new K2ApplianceSvc())
            {
                // Single throws when there are zero or several ServiceInstallers, which fails the
                // test.
                ServiceInstaller serviceInstaller = installer.Installers.OfType<ServiceInstaller>().Single();

                Assert.Equal(service.ServiceName, serviceInstaller.ServiceName);
                // This name is also the prefix of the appSettings keys that the remoting test
                // reads.
                Assert.Equal("IxmeZo K2 Config", serviceInstaller.DisplayName);
                Assert.Equal(ServiceAccount.LocalSystem,
                    installer.Installers.OfType<ServiceProcessInstaller>().Single().Account);
            }
        }
    }
}
