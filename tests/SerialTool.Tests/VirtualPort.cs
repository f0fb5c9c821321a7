/*
 * Gives tests a pseudo-terminal that stands in for a serial device. The constructor opens the
 * master end and exposes the slave's path, and the test reads and writes raw bytes on the master.
 * Read polls the non-blocking descriptor until enough bytes arrive, 10 s pass, or the port is
 * disposed. Serve runs that loop on a background thread, and Dispose sets the shared flag that
 * stops it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MIMETIA.SerialTool.Tests
{
    /// <summary>
    /// A virtual serial port: a pseudo-terminal whose slave Path the code under test opens, while
    /// the test plays the device on the master end.
    /// </summary>
    public class VirtualPort : IDisposable
    {
        [DllImport("libc")] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);

        /// <summary>
        /// O_NOCTTY keeps the terminal from becoming the test process's controlling terminal.
        /// O_NONBLOCK makes read return at once when nothing is waiting, which is why Read sleeps
        /// and polls.
        /// </summary>
        private const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;

        private readonly int master;

        /// <summary>
        /// Written by Dispose on the test thread and read by the Serve thread.
        /// </summary>
        private volatile bool disposed;

        public string Path { get; private set; }

        public VirtualPort()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY | O_NONBLOCK);
            // grantpt and unlockpt must run before the slave at Path can be opened.
            grantpt(master);
            unlockpt(master);
            Path = Marshal.PtrToStringAnsi(ptsname(master));
        }

        public void Write(byte[] data)
        {
            write(master, data, (IntPtr)data.Length);
        }

        public void Write(string text)
        {
            Write(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>What the program wrote, once count bytes came or 10 s passed.</summary>
        public byte[] Read(int count)
        {
            var data = new List<byte>();
            var buffer = new byte[256];
            for (var deadline = DateTime.Now.AddSeconds(10); data.Count < count && DateTime.Now < deadline && !disposed; )
            {
                // Asking only for the bytes still missing leaves any later bytes for the next
                // call. With count 17 and 10 bytes already read, at most 7 are taken.
                int n = read(master, buffer, (IntPtr)Math.Min(buffer.Length, count - data.Count));
                if (n > 0)
                    data.AddRange(new ArraySegment<byte>(buffer, 0, n));
                else
                    Thread.Sleep(10);
            }
            return data.ToArray();
        }

        /// <summary>Answers each 17-byte bus request with what reply gives for it.</summary>
        public void Serve(Func<byte[], byte[]> reply)
        {
            new Thread(() =>
            {
                while (!disposed)
                {
                    // A short result, caused by a timeout or by disposal, is dropped and not
                    // answered.
                    byte[] request = Read(17);
                    if (request.Length == 17)
                        Write(reply(request));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            disposed = true;
            // The Serve loop sleeps 10 ms between empty polls, so this pause gives it time to see
            // the flag before the descriptor is closed.
            Thread.Sleep(50);
            close(master);
        }
    }
}
