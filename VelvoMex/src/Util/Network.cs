/*
 * Polls network availability once a second and returns true as soon as any interface is available,
 * or false once the wait time has passed.
 */
using System;
using System.Threading;
using System.Net.NetworkInformation;

namespace VelvoMex.Util
{
    public class Network
    {
        /// <summary>
        /// 网络连接检查
        /// </summary>
        /// <param name="wiatSeconds">等待时间，如果网路等待时间超过此值则返回false</param>
        public static bool NetworkCheck(int wiatSeconds)
        {
            DateTime start = DateTime.Now;
            while (true) {
                if (NetworkInterface.GetIsNetworkAvailable())
                    return true;
                // This check runs after the availability test, so even a zero wait gets one check
                // before false is returned.
                if ((DateTime.Now - start).TotalSeconds > wiatSeconds)
                    return false;
                Thread.Sleep(1000);
            }
        }

    }
}
