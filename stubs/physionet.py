#!/usr/bin/env python3
"""Stand-in for PhysioNet's file server, which can't be reached where IBP_Sim is built and tested.

Serves the files under FOLDER, laid out as PhysioNet's are (files/<database>/<version>/<record>.hea
and .dat), on 127.0.0.1:PORT; a missing file gets 404. The path is taken from the request URL's
path alone, so it also answers requests sent to it as an HTTP proxy (http_proxy=http://127.0.0.1:PORT).

Usage: python3 stubs/physionet.py FOLDER PORT
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def __init__(self, *args, **kwargs):
        super().__init__(*args, directory=sys.argv[1], **kwargs)

    def do_GET(self):
        self.path = urllib.parse.urlsplit(self.path).path
        if os.path.isfile(self.translate_path(self.path)):
            super().do_GET()
        else:
            self.send_error(404)


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2])), Handler).serve_forever()
