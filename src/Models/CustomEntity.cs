/*
 * One bus-controller detector entry: its host and detector low addresses, plus the gateway and
 * auto numbers it uploads under.
 */
using System;

namespace MIMETIA.SerialTool.Models
{
    /// <summary>
    /// 总线控制器的一个探头, kept in CustomList.xml
    /// </summary>
    [Serializable]
    public class CustomEntity
    {
        public int HostLow { get; set; }

        public int DetectorLow { get; set; }

        public string GatewayNo { get; set; }

        public string AutoNo { get; set; }
    }
}
