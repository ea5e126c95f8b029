using System;
using System.Configuration;
using System.Globalization;

namespace IxmeZo.Utility.ServerUtil
{
    public class ChannelSettings
    {
        /// <summary>
        /// Reads the channel settings of the named service from the appSettings
        /// of the program's configuration file: NAME.HttpPort, NAME.TcpPort and NAME.EndTime.
        /// </summary>
        public static void GetSANConfigChannelSettings(
            string serviceName, out Int32 httpPort, out Int32 tcpPort, out UInt32 endTime)
        {
            httpPort = Read<Int32>(serviceName + ".HttpPort");
            tcpPort = Read<Int32>(serviceName + ".TcpPort");
            endTime = Read<UInt32>(serviceName + ".EndTime");
        }

        private static T Read<T>(string key)
        {
            string value = ConfigurationManager.AppSettings[key];

            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new ApplicationException("setting '" + key + "' is missing or not a number: '" + value + "'", e);
            }
        }
    }
}
