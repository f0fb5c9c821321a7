/*
 * Asks the router, through the UPnP NAT COM library, to forward an external TCP port to a port on
 * this machine's IPv4 address, and reports the outcome in a Models.Result.
 */
using NATUPNPLib;
using System;
using System.Net;
using System.Net.Sockets;

namespace MIMETIA.SerialTool
{
    public class UpnpHelper
    {
        #region UPNP
        public static Models.Result SetUpnpPort(int eport, int iport, string name = "Zalnelor API")
        {
            Models.Result ret = new Models.Result();
            IPAddress insideaddress = getInterNetAddress();
            Console.WriteLine("内网IP：" + insideaddress);
            Console.WriteLine("设置UPnP");
            string appname = name;//描述

            UPnPNAT upnpnat = new UPnPNATClass();
            IStaticPortMappingCollection mappings = upnpnat.StaticPortMappingCollection;

            // A null collection means no UPnP-capable router answered, so nothing is mapped and
            // Successful is left unset.
            if (mappings == null)
            {
                ret.Message = "没有检测到路由器，或者路由器不支持UPnP功能。";
                return ret;
            }
            else
            {
                try
                {
                    // Maps external port eport to iport on the local address, enabled and
                    // described by name; a refusal from the router arrives as an exception.
                    mappings.Add(eport, "TCP", iport, insideaddress.ToString(), true, appname);
                    ret.Successful = true;
                }
                catch (Exception ex)
                {
                    ret.Message = ex.Message;
                    CommonHelper.WriteErrorLog(ex);
                }
                return ret;
            }
        }

        public static IPAddress getInterNetAddress()
        {
            string hostName = Dns.GetHostName();   //获取本机名 
            IPAddress[] addressList = Dns.GetHostEntry(hostName).AddressList;

            foreach (IPAddress ipa in addressList)
            {
                if (ipa.AddressFamily == AddressFamily.InterNetwork)
                    return ipa;
            }

            // Falls back to the first address of any family when none is IPv4; an empty list
            // throws here.
            return addressList[0];
        }
        #endregion
    }
}
