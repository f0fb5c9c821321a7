#!/usr/bin/env python3
"""Stand-in for the serial devices at the far end of the port (a radiation detector and the bus
controller that CustomBus reads). It makes a pseudo-terminal and links its slave at PATH (keeping
the slave open, so the program can close and reopen the port); type that path into 串口号.
- Each line typed on its input is sent as it is (the detector's pulses, e.g. digits).
- Each 17-byte bus request (CustomBus.BuildMessage) is answered with the 19-byte reply that
  CustomBus.GetData reads, carrying the value given for that host-detector.
- Anything else written to the port (writeserial text) is printed.
Usage: serial_device.py PATH [HOST-DETECTOR=VALUE ...]    e.g. serial_device.py /tmp/ttyV0 1-0=12.5
"""
import os, select, sys, tty


def checksum(frame):
    """The two characters of CustomBus.GetHighLow: the byte sum mod 256 as two digits from '0'."""
    bcc = sum(frame) % 256
    return bytes([bcc // 16 + 0x30, bcc % 16 + 0x30])


def reply(request, value):
    body = bytes([7, 0x30, request[2], 0x52, request[4], request[5], 0x30, request[7]])
    body += value.rjust(6)[:6].encode() + b"00"
    return body + checksum(body) + bytes([8])


def main():
    path, values = sys.argv[1], dict(a.split("=", 1) for a in sys.argv[2:])
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    print("device on", path, flush=True)
    inputs, buf = [master, sys.stdin.fileno()], b""
    while True:
        for fd in select.select(inputs, [], [])[0]:
            if fd != master:
                line = os.read(fd, 4096)
                if not line:
                    inputs.remove(fd)
                    continue
                os.write(master, line.rstrip(b"\r\n"))
                continue
            buf += os.read(master, 4096)
            while buf:
                if buf[0] == 5:
                    if len(buf) < 17:
                        break
                    request, buf = buf[:17], buf[17:]
                    key = "%c-%c" % (request[2], request[7])
                    print("request", key, "->", values.get(key, "no such detector"), flush=True)
                    if key in values:
                        os.write(master, reply(request, values[key]))
                else:
                    end = buf.find(b"\x05") if b"\x05" in buf else len(buf)
                    print("written:", buf[:end].decode("utf-8", "replace"), flush=True)
                    buf = buf[end:]


if __name__ == "__main__":
    main()
