#!/usr/bin/env python3
"""Stand-in for the GitHub releases server that UpdateService asks for the latest release.

Serves one release on 127.0.0.1 only: GET .../releases/latest answers with the given version,
notes and one zip asset made of the given files, and GET /download/<asset> serves that zip.
Prints the latest-release URL (the value for FASTFOOD_RELEASES_URL) as its first line.

    python3 stubs/release_server.py --version 9.9.0 --notes "..." [--port 8765] FILE...
"""
import argparse, io, json, os, zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

args = argparse.ArgumentParser()
args.add_argument("--version", required=True)
args.add_argument("--notes", default="")
args.add_argument("--port", type=int, default=0)
args.add_argument("files", nargs="*")
a = args.parse_args()

buf = io.BytesIO()
with zipfile.ZipFile(buf, "w") as z:
    for f in a.files:
        z.write(f, os.path.basename(f))
asset, asset_name = buf.getvalue(), "FastFoodSystem-%s.zip" % a.version


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        base = "http://127.0.0.1:%d" % self.server.server_port
        if self.path.endswith("/releases/latest"):
            body, kind = json.dumps({
                "tag_name": "v" + a.version, "name": "", "body": a.notes, "html_url": base + "/releases",
                "assets": [{"name": asset_name, "size": len(asset), "browser_download_url": base + "/download/" + asset_name}],
            }).encode(), "application/json"
        elif self.path == "/download/" + asset_name:
            body, kind = asset, "application/zip"
        else:
            return self.send_error(404)
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
print("http://127.0.0.1:%d/repos/ixbenia/FastFood/releases/latest" % server.server_port, flush=True)
server.serve_forever()
