/*
 * Starts the service executable under mono-service and waits until the TCP and HTTP ports in its
 * own configuration file accept connections. Over both channels it then checks three things: each
 * of six object URIs gives a proxy that reports the expected type, an unknown URI fails with
 * RemotingException, and passing an unrelated object to Equals raises SecurityException. The
 * process id that mono-service writes to the lock file is used to kill the service afterwards.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security;
using System.Threading;
using Xunit;

namespace IxmeZo.Utility.SANConfig.Tests
{
    public class K2ApplianceSvcTests
    {
        /// <summary>
        /// Each entry pairs an object URI with the type whose full name its proxy's ToString must
        /// return. Every URI is appended to both channel base URLs.
        /// </summary>
        private static readonly object[][] Served =
        {
            new object[] { "SANDevice", typeof(SANCfgCommonInterface.SANDevice) },
            new object[] { "MxServer", typeof(MxClientInterface.MxClientConfiguration) },
            new object[] { "FSClient", typeof(SANCfgCommonInterface.FSClient) },
            new object[] { "iScsiInitiator", typeof(iScsiClientInterface.iScsiInitiatorConfiguration) },
            new object[] { "MxDbConfiguration", typeof(MxClientInterface.MxDbConfiguration) },
            new object[] { "FtpServer", typeof(SANServerInterface.FtpServer) },
        };

        [Fact]
        public void ServesTheSixObjectsOverTcpAndBinaryHttp()
        {
            string exe = typeof(K2ApplianceSvc).Assembly.Location;
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(exe).AppSettings.Settings;
            int tcpPort = int.Parse(settings["IxmeZo K2 Config.TcpPort"].Value);
            int httpPort = int.Parse(settings["IxmeZo K2 Config.HttpPort"].Value);
            string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock");

            // Raises the per-host limit on connections that this process's HTTP requests share.
            ServicePointManager.DefaultConnectionLimit = 100;
            ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            // Without the binary sink provider, the HTTP client channel would format its messages
            // as SOAP.
            ChannelServices.RegisterChannel(
                new HttpClientChannel(new Hashtable(), new BinaryClientFormatterSinkProvider()), false);

            // WaitForExit covers only the launcher, so readiness is polled below before any remote
            // call is made.
            Process.Start("mono-service", "-l:" + lockFile + " " + exe).WaitForExit();
            try
            {
                // WaitUntil gives up after about ten seconds without failing the test.
                WaitUntil(() => Listens(tcpPort) && Listens(httpPort));

                foreach (string url in new[] { "tcp://localhost:" + tcpPort + "/", "http://localhost:" + httpPort + "/" })
                {
                    foreach (object[] served in Served)
                    {
                        object proxy = Activator.GetObject((Type)served[1], url + served[0]);
                        Assert.Equal(((Type)served[1]).FullName, proxy.ToString());
                    }

                    // GetObject only builds a proxy. The unknown URI is reported when the first
                    // call, ToString, reaches the server.
                    object unknown = Activator.GetObject(typeof(MarshalByRefObject), url + "NoSuchObject");
                    Assert.Throws<RemotingException>(() => unknown.ToString());

                    object device = Activator.GetObject(typeof(MarshalByRefObject), url + "SANDevice");
                    // The call sends a new local FSClient as its argument, and the test expects
                    // that call to be refused.
                    Assert.Throws<SecurityException>(() => device.Equals(new SANCfgCommonInterface.FSClient()));
                }
            }
            finally
            {
                // Waits for the lock file, whose text is the process id passed to kill.
                WaitUntil(() => File.Exists(lockFile));
                Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit();
                // The lock file disappearing is taken as the sign that the service has stopped.
                WaitUntil(() => !File.Exists(lockFile));
            }
        }

        /// <summary>
        /// Checks the condition before each sleep, up to 100 times at 100 ms apart, and returns
        /// whether or not it ever held.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// A port counts as listening when a TCP connection to localhost succeeds. The using block
        /// closes that connection at once.
        /// </summary>
        private static bool Listens(int port)
        {
            try
            {
                using (new TcpClient("localhost", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
