#!/usr/bin/env python3
"""Stand-in for the vendor's support server (host webdav.backupvendor.example), which receives
the reports that SendErrorReport posts to /cgi-bin/Notify_unicode?. It can't be had here, so this
small HTTPS server on 127.0.0.1:443 answers each POST to that path with 200 and appends the
decoded form fields (EMAIL, SUBJECT, CONTENT, user_email) of every report as one JSON line to the
reports file. Started by stubs/support_setup.sh.

Usage: support_server.py CERT KEY REPORTS_FILE
"""
import http.server, json, ssl, sys, urllib.parse

CERT, KEY, REPORTS = sys.argv[1:4]
PATH = "/cgi-bin/Notify_unicode"


class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path.split("?")[0] != PATH:
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = {k: v[0] for k, v in urllib.parse.parse_qs(body, keep_blank_values=True).items()}
        with open(REPORTS, "a", encoding="utf-8") as f:
            f.write(json.dumps(fields) + "\n")
        reply = b"OK"
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


server = http.server.ThreadingHTTPServer(("127.0.0.1", 443), Handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(CERT, KEY)
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
