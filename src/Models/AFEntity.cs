/*
 * Parses one framed serial reply from a device into a record of running status, fault code, PV
 * currents and voltages, grid, power and temperature readings, energy totals and run times.
 * GetEntity checks the start and end bytes and the checksum, undoes byte escaping, and checks the
 * device address and function code. It then passes the remaining payload to the constructor, which
 * reads each field at a fixed offset. Checking stops at the first failure, whose reason is put in
 * the Result's Message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIMETIA.SerialTool.Models
{
    [Serializable]
    public class AFEntity
    {
        /// <summary>
        /// 运行状态
        /// </summary>
        public byte yxzt { get; set; }
        /// <summary>
        /// 故障低8位
        /// </summary>
        public byte gzdm { get; set; }
        /// <summary>
        /// PV1 电流
        /// </summary>
        public short pv1dl { get; set; }
        /// <summary>
        /// PV1 电压
        /// </summary>
        public short pv1dy { get; set; }
        /// <summary>
        /// PV2 电流
        /// </summary>
        public short pv2dl { get; set; }
        /// <summary>
        /// PV2 电压
        /// </summary>
        public short pv2dy { get; set; }
        /// <summary>
        /// 逆变电流
        /// </summary>
        public short nbdl { get; set; }
        /// <summary>
        /// 电网电压
        /// </summary>
        public short dwdy { get; set; }
        /// <summary>
        /// 当前功率
        /// </summary>
        public short dqgl { get; set; }
        /// <summary>
        /// 阻性电流
        /// </summary>
        public short fzgl { get; set; }
        /// <summary>
        /// 散热器温度
        /// </summary>
        public short srqwd { get; set; }
        /// <summary>
        /// 机箱温度
        /// </summary>
        public short jxwd { get; set; }
        /// <summary>
        /// 当天发电量
        /// </summary>
        public short dtfdl { get; set; }
        /// <summary>
        /// 总的发电量
        /// </summary>
        public int zfdl { get; set; }
        /// <summary>
        /// 当天运行时间
        /// </summary>
        public short dtyxsj { get; set; }
        /// <summary>
        /// 总运行时间
        /// </summary>
        public short zyxsj { get; set; }

        /// <summary>
        /// Sums the still-escaped bytes between the start byte and the last three, keeps the low 8
        /// bits, and requires the third-from-last byte to be 0x00 and the second-from-last to equal
        /// that sum. For example, 02 01 FF 05 00 05 03 sums 01+FF+05 = 261, and 261 % 256 = 5
        /// matches. The ushort sum may wrap, but that never changes the result, since 65536 is a
        /// multiple of 256.
        /// </summary>
        private static bool ValidataData(byte[] data)
        {
            ushort sum = 0;

            //累加(去除开头字节及最后三个字节)
            for (int i = 1; i < data.Length - 3; i++)
            {
                var b = (ushort)data[i];
                sum += b;
            }

            //sum除256，余数
            byte res = (byte)(sum % 256);

            //与最后两位比较
            return data[data.Length - 3] == 0x00 && res == data[data.Length - 2];
        }

        public static Result<AFEntity> GetEntity(byte[] data, short address)
        {
            var result = new Result<AFEntity>();

            // The raw frame is logged as hex before any check, so rejected frames are recorded
            // too.
            CommonHelper.WriteLog(CommonHelper.bytesToHexStr(data),true);
            //开头02，结尾03
            if (data[0] == 0x02 && data[data.Length - 1] == 0x03)
            {
                //验证数据正确性
                if (ValidataData(data))
                {
                    List<byte> newData = new List<byte>();

                    //字节替换
                    for (int i = 1; i < data.Length - 3; i++)     //去除开头结束以及校验位
                    {
                        // A 0x1B byte escapes the next one: 1B E7 stands for 02, 1B E8 for 03 and
                        // 1B 00 for 1B, so the marker values can be carried inside the frame. The
                        // i++ skips the consumed second byte. A 1B followed by any other byte is
                        // copied as it is.
                        if (data[i] == 0x1B && data[i + 1] == 0xE7)
                        {
                            newData.Add(0x02);
                            i++;
                        }
                        else if (data[i] == 0x1B && data[i + 1] == 0xE8)
                        {
                            newData.Add(0x03);
                            i++;
                        }
                        else if (data[i] == 0x1B && data[i + 1] == 0x00)
                        {
                            newData.Add(0x1B);
                            i++;
                        }
                        else
                        {
                            newData.Add(data[i]);
                        }
                    }
                    // The first two unescaped bytes form the address, high byte first: 00 05 gives
                    // 5. After the match, those two bytes and the next two are dropped, which
                    // leaves the function code at index 0.
                    var array = newData.ToArray();
                    //验证地址
                    if (array[0] * 256 + array[1] == address)
                    {
                        //去除前4个字节
                        newData.RemoveRange(0, 4);

                        var realData = newData.ToArray();

                        //功能码验证
                        if (realData[0] == 0xa2)
                        {
                            // Any exception from the constructor, such as an index error on a
                            // payload shorter than its offsets, is caught here. Its message is
                            // returned and logged.
                            try
                            {
                                var entity = new AFEntity(realData);

                                result.Successful = true;
                                result.Data = entity;
                            }
                            catch (Exception ex)
                            {
                                result.Message = ex.Message;
                                CommonHelper.WriteErrorLog(ex);
                            }
                        }
                        else
                        {
                            result.Message = "not a2 data";
                        }
                    }
                    else
                    {
                        result.Message = "invalid address";
                    }
                }
                else
                {
                    result.Message = "invalid check bit";
                }
            }
            else
            {
                result.Message = "invalid start or end byte";
            }

            return result;
        }

        /// <summary>
        /// Expects the function code at index 0, the status at 1 and the fault byte at 2. Two-byte
        /// values start at offset 3 in steps of 2, a four-byte total sits at 25, and the two run
        /// times are at 29 and 31, so 33 bytes are read. pos stays 0, so the offsets are absolute.
        /// </summary>
        public AFEntity(byte[] realData)
        {
            int pos = 0;

            this.yxzt = realData[pos + 1];
            this.gzdm = realData[pos + 2];
            this.pv1dl = CommonHelper.bytesToShort(realData, pos + 3);
            this.pv1dy = CommonHelper.bytesToShort(realData, pos + 5);
            this.pv2dl = CommonHelper.bytesToShort(realData, pos + 7);
            this.pv2dy = CommonHelper.bytesToShort(realData, pos + 9);
            this.nbdl = CommonHelper.bytesToShort(realData, pos + 11);
            this.dwdy = CommonHelper.bytesToShort(realData, pos + 13);
            this.dqgl = CommonHelper.bytesToShort(realData, pos + 15);
            this.fzgl = CommonHelper.bytesToShort(realData, pos + 17);
            this.srqwd = CommonHelper.bytesToShort(realData, pos + 19);
            this.jxwd = CommonHelper.bytesToShort(realData, pos + 21);
            this.dtfdl = CommonHelper.bytesToShort(realData, pos + 23);
            this.zfdl = CommonHelper.bytesToInt(realData, pos + 25);
            this.dtyxsj = CommonHelper.bytesToShort(realData, pos + 29);
            this.zyxsj = CommonHelper.bytesToShort(realData, pos + 31);
        }

        public override string ToString()
        {
            // Field values joined by commas in declaration order, with no labels.
            return $"{this.yxzt},{this.gzdm},{this.pv1dl},{this.pv1dy},{this.pv2dl},{this.pv2dy},{this.nbdl},{this.dwdy},{this.dqgl},{this.fzgl},{this.srqwd},{this.jxwd},{this.dtfdl},{this.zfdl},{this.dtyxsj},{this.zyxsj}";
        }
    }
}
