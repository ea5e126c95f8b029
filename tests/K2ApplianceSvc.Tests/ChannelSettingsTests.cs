/*
 * Checks that reading channel settings for a service that has no keys in appSettings throws an
 * ApplicationException naming the missing key.
 */
using System;
using IxmeZo.Utility.ServerUtil;
using Xunit;

namespace IxmeZo.Utility.SANConfig.Tests
{
    public class ChannelSettingsTests
    {
        [Fact]
        public void ServiceWithNoSettingsIsRefusedNamingTheKey()
        {
            Int32 httpPort;
            Int32 tcpPort;
            UInt32 endTime;

            ApplicationException e = Assert.Throws<ApplicationException>(() =>
                ChannelSettings.GetSANConfigChannelSettings("No Such Service", out httpPort, out tcpPort, out endTime));

            // HttpPort is the first key read, so its null value is the one reported.
            Assert.Contains("'No Such Service.HttpPort'", e.Message);
        }
    }
}
