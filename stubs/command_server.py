#!/usr/bin/env python3
"""Stand-in for the command server that TCPController connects to (a server that commands other
machines). It listens on 127.0.0.1:PORT, prints each message a client sends (its heartbeat, and
the Response to each command), and sends each line typed on its input, ended by &^!, to every
client, e.g. {"f":"writeserial","p1":"hello"}
Usage: command_server.py PORT
"""
import select, socket, sys

END = b"&^!"


def main():
    server = socket.create_server(("127.0.0.1", int(sys.argv[1])))
    inputs, received = [server, sys.stdin], {}
    print("listening on", server.getsockname(), flush=True)
    while True:
        for s in select.select(inputs, [], [])[0]:
            if s is server:
                client, address = server.accept()
                inputs.append(client)
                received[client] = b""
                print("connected", address, flush=True)
            elif s is sys.stdin:
                line = sys.stdin.readline()
                if not line:
                    inputs.remove(s)
                    continue
                for client in received:
                    client.sendall(line.strip().encode() + END)
            else:
                data = s.recv(4096)
                if not data:
                    inputs.remove(s)
                    del received[s]
                    print("disconnected", flush=True)
                    continue
                received[s] += data
                while END in received[s]:
                    message, _, received[s] = received[s].partition(END)
                    print("received:", message.decode("utf-8", "replace"), flush=True)


if __name__ == "__main__":
    main()
