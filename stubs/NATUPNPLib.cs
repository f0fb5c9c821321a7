// Stand-in for Windows' NAT UPnP COM library (NATUPNPLib), which talks to the router and can't be
// had here. It plays a router that keeps the port mappings it is given and refuses a port outside
// 1-65535, with only the members UpnpHelper calls.
using System;
using System.Collections.Generic;

namespace NATUPNPLib
{
    public interface UPnPNAT
    {
        IStaticPortMappingCollection StaticPortMappingCollection { get; }
    }

    public interface IStaticPortMappingCollection
    {
        void Add(int lExternalPort, string bstrProtocol, int lInternalPort, string bstrInternalClient, bool bEnabled, string bstrDescription);
    }

    public class UPnPNATClass : UPnPNAT, IStaticPortMappingCollection
    {
        private static readonly List<string> Mappings = new List<string>();

        public IStaticPortMappingCollection StaticPortMappingCollection { get { return this; } }

        public void Add(int lExternalPort, string bstrProtocol, int lInternalPort, string bstrInternalClient, bool bEnabled, string bstrDescription)
        {
            if (lExternalPort < 1 || lExternalPort > 65535 || lInternalPort < 1 || lInternalPort > 65535)
                throw new ArgumentException("The router refused the port mapping " + lExternalPort + " -> " + lInternalPort);
            lock (Mappings)
                Mappings.Add(string.Format("{0} {1} {2}:{3} {4}", bstrProtocol, lExternalPort, bstrInternalClient, lInternalPort, bstrDescription));
        }
    }
}
