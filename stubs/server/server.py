#!/usr/bin/env python3
# Stand-in for the app's web servers (api.example, news.example, ...), reached as an HTTP proxy through the
# standard http_proxy setting: the app's host names stay as they are. Serves the files under files/.
# Usage: server.py [port]   (port 0: any free port; the port is printed on the first line)
import os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        name = os.path.basename(url.path)
        path = os.path.join(HERE, 'files', name)
        if name and os.path.isfile(path):
            with open(path, 'rb') as f:
                self.answer(200, f.read(), 'application/gzip')
        else:
            self.answer(404, b'not found', 'text/plain')

    def answer(self, status, body, kind):
        self.send_response(status)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == '__main__':
    server = ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8089), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
