#!/usr/bin/env python3
"""Stand-in for the launcher API, on 127.0.0.1 only.

POST <address><id>: the JSON data kept for that launcher id in launchers.json, with
"status" always "false": the subscription has run out, whatever the data says.
An unknown id gets 404. GET /files/<name>: the file <name> of the folder given with
--files (the update that launcher_url names, the game archive of launcher_game_url).
"""
import argparse
import json
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=8080)
parser.add_argument("--files", required=True, help="folder served under /files/")
parser.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "launchers.json"))
args = parser.parse_args()


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body, content_type):
        self.send_response(code)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        with open(args.data, encoding="utf-8") as f:
            launchers = json.load(f)
        launcher = launchers.get(self.path.rstrip("/").rsplit("/", 1)[-1])
        if launcher is None:
            self.answer(404, "Лаунчер не найден".encode(), "text/plain; charset=utf-8")
            return
        launcher["status"] = "false"
        self.answer(200, json.dumps(launcher, ensure_ascii=False).encode(), "application/json; charset=utf-8")

    def do_GET(self):
        path = os.path.join(args.files, os.path.basename(self.path))
        if not self.path.startswith("/files/") or not os.path.isfile(path):
            self.answer(404, b"not found", "text/plain")
            return
        with open(path, "rb") as f:
            self.answer(200, f.read(), "application/octet-stream")


ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
