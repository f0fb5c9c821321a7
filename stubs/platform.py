#!/usr/bin/env python3
"""Stand-in for the IoT platform's HTTP API, on 127.0.0.1:PORT.
- POST .../gateway/Updatesensors/{gatewayNo} (Uploader) and POST .../gateway/update/{no}
  (WebAPIHelper.GatewayUpdate): a post with an empty userkey header is refused; any other is
  kept under its gateway, and the answer is the platform's JResult JSON built from what came.
- GET shows what it holds, per gateway.
It also answers requests sent to it as an HTTP proxy (absolute URLs, and CONNECT for https, which
it ends itself with a self-signed certificate made by openssl for that host, printing its path), so
WebAPIHelper's fixed host reaches it with http_proxy=http://127.0.0.1:PORT set.
Usage: platform.py PORT
"""
import json, os, socketserver, ssl, subprocess, sys, tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

held = {}
certificates = tempfile.mkdtemp()


def tls_for(host):
    path = os.path.join(certificates, host)
    if not os.path.exists(path + ".pem"):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=" + host,
                        "-addext", "subjectAltName=DNS:" + host, "-keyout", path + ".key", "-out", path + ".pem"],
                       check=True, capture_output=True)
        print("certificate for", host, "(trust it with: cert-sync --user %s.pem):" % path, path + ".pem", flush=True)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(path + ".pem", path + ".key")
    return context


class Platform(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, obj):
        data = json.dumps(obj, ensure_ascii=False, indent=1).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_CONNECT(self):
        context = tls_for(self.path.rpartition(":")[0])
        self.send_response(200)
        self.end_headers()
        self.connection = context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = socketserver._SocketWriter(self.connection)

    def do_GET(self):
        self.answer(200, held)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        kind, _, gateway = urlsplit(self.path).path.rstrip("/").rpartition("/")
        if not kind.lower().endswith(("/gateway/updatesensors", "/gateway/update")):
            return self.answer(404, {"successful": False, "message": "no such API: " + self.path})
        if not self.headers.get("userkey"):
            return self.answer(200, {"successful": False, "message": "userkey is empty"})
        try:
            received = json.loads(body)
        except ValueError:
            return self.answer(200, {"successful": False, "message": "the body is not JSON: " + body})
        held.setdefault(gateway, []).append({"api": kind.rpartition("/")[2], "received": received})
        self.answer(200, {"successful": True, "message": "gateway %s received %s" % (gateway, json.dumps(received, ensure_ascii=False))})


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Platform).serve_forever()
