#!/usr/bin/env python3
"""Stand-in for Google Cloud Storage's JSON API, for the two calls GcpRetrieve makes: list the
objects of a bucket under a prefix, and download an object. It serves a folder: each first-level
folder is a bucket, the files below it its objects, named by their path with "/".
Usage: gcs_server.py PORT FOLDER  (binds 127.0.0.1; point STORAGE_EMULATOR_HOST at it)."""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlparse

ROOT = os.path.abspath(sys.argv[2])


def objects(bucket):
    base = os.path.join(ROOT, bucket)
    for folder, _, files in os.walk(base):
        for name in files:
            path = os.path.join(folder, name)
            yield os.path.relpath(path, base).replace(os.sep, "/"), path


def resource(bucket, name, path):
    return {"kind": "storage#object", "bucket": bucket, "name": name,
            "id": bucket + "/" + name, "size": str(os.path.getsize(path))}


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body, content_type="application/json"):
        data = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlparse(self.path)
        query = parse_qs(url.query)
        parts = [unquote(p) for p in url.path.split("/") if p]
        # [/storage/v1]/b/BUCKET/o[/OBJECT]; the emulator client asks without /storage/v1
        if "b" not in parts or parts.index("b") + 2 >= len(parts) or parts[parts.index("b") + 2] != "o":
            return self.answer(404, {"error": {"code": 404, "message": "not found"}})
        i = parts.index("b")
        bucket = parts[i + 1]
        if not os.path.isdir(os.path.join(ROOT, bucket)):
            return self.answer(404, {"error": {"code": 404, "message": "bucket not found"}})
        if len(parts) > i + 3:
            name = "/".join(parts[i + 3:])
            path = os.path.join(ROOT, bucket, *name.split("/"))
            if not os.path.isfile(path):
                return self.answer(404, {"error": {"code": 404, "message": "object not found"}})
            if query.get("alt") == ["media"]:
                with open(path, "rb") as f:
                    return self.answer(200, f.read(), "application/octet-stream")
            return self.answer(200, resource(bucket, name, path))
        prefix = query.get("prefix", [""])[0]
        delimiter = query.get("delimiter", [""])[0]
        items, prefixes = [], set()
        for name, path in sorted(objects(bucket)):
            if not name.startswith(prefix):
                continue
            rest = name[len(prefix):]
            if delimiter and delimiter in rest:
                prefixes.add(prefix + rest.split(delimiter)[0] + delimiter)
            else:
                items.append(resource(bucket, name, path))
        return self.answer(200, {"kind": "storage#objects", "items": items, "prefixes": sorted(prefixes)})

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
