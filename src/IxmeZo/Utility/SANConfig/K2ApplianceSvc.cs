/*
 * Runs as a Windows service that exposes configuration objects over .NET Remoting. Main hands one
 * instance to the service control manager, which then calls OnStart. OnStart reads the HTTP and
 * TCP ports from ChannelSettings, loads the process configuration file into Remoting, and
 * registers one HTTP channel and one TCP channel. It then publishes six singleton objects under
 * fixed URIs. OnStop does nothing, so the channels stay registered until the process exits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using IxmeZo.Utility.ServerUtil;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace IxmeZo.Utility.SANConfig
{
    public class K2ApplianceSvc : System.ServiceProcess.ServiceBase
    {
        ///<summary> 
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.Container components = null;


        public K2ApplianceSvc()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }


        /// <summary> 
        /// The main entry point for the process.
        /// </summary>
        static void Main()
        {
            System.ServiceProcess.ServiceBase[] ServicesToRun;

            // This process hosts only this one service.
            ServicesToRun = new System.ServiceProcess.ServiceBase[] { new K2ApplianceSvc() };

            System.ServiceProcess.ServiceBase.Run(ServicesToRun);
        }


        /// <summary>
        /// This name must match the ServiceName that ProjectInstaller registers, because the
        /// service control manager starts the service by that name.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "K2ApplianceSvc";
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

        /// <summary>
        /// Set things in motion so your service can do its work.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            Int32 httpPort;
            Int32 tcpPort;
            UInt32 endTime;

            // The settings are looked up by the same text that ProjectInstaller uses as the
            // display name.
            ChannelSettings.GetSANConfigChannelSettings(
                "IxmeZo K2 Config", out httpPort, out tcpPort, out endTime);

            string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            // If the path is empty, OnStart throws, which makes the service fail to start instead
            // of running without Remoting settings.
            if (configFile.Length == 0)
            {
                throw new ApplicationException("configuration file '.\\" + configFile + "' not found");
            }

            // The configuration file is loaded before the channels below are registered.
            RemotingConfiguration.Configure(configFile, false);

            IDictionary httpProps = new Hashtable();
            httpProps["port"] = httpPort;
            BinaryServerFormatterSinkProvider httpServerProv = new BinaryServerFormatterSinkProvider();
            // Low restricts which types the binary formatter will deserialize from incoming HTTP
            // calls.
            httpServerProv.TypeFilterLevel = TypeFilterLevel.Low;

            BinaryClientFormatterSinkProvider httpClientProv = new BinaryClientFormatterSinkProvider();
            HttpChannel http = new HttpChannel(httpProps, httpClientProv, httpServerProv);

            ChannelServices.RegisterChannel(http, false);
            // The TCP channel is built from the port alone, so it keeps its default formatter
            // setup.
            IChannel tcp = new TcpChannel(tcpPort);
            ChannelServices.RegisterChannel(tcp, false);

            // Singleton mode means a single instance serves every client at this URI on both
            // channels.
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(SANCfgCommonInterface.SANDevice),
                "SANDevice",
                WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(MxClientInterface.MxClientConfiguration),
                "MxServer",
                WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(SANCfgCommonInterface.FSClient),
                "FSClient",
                WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(iScsiClientInterface.iScsiInitiatorConfiguration),
                "iScsiInitiator",
                WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(MxClientInterface.MxDbConfiguration),
                "MxDbConfiguration",
                WellKnownObjectMode.Singleton);

            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(SANServerInterface.FtpServer),
                "FtpServer",
                WellKnownObjectMode.Singleton);
        }
        /// <summary>
        /// A null lease means this object never expires if it is marshaled through Remoting.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// The channels are not unregistered here; they disappear when the process ends.
        /// </summary>
        protected override void OnStop()
        {
        }
    }
}
