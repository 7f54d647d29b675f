#!/usr/bin/env python3
"""Stand-in for the EldaVik web API and its weather/navigation data service (a host program).

Answers every address the client calls, on 127.0.0.1, from data.json beside this file and what it
is sent; logs each request to stdout. GET /_stand-in/requests lists what it received.
Usage: python3 server.py [--port N] [--data FILE]   (port 0 = a free port)
"""
import argparse, json, math, os, re, secrets, struct, threading, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

ANON = {"id": 0, "name": "Anonymous", "simbrief": None, "airlines": []}
lock = threading.Lock()
D = {}
S = {"tokens": {}, "plans": {}, "flights": set(), "requests": [], "next_plan": 1}


def km(a_lat, a_lng, b_lat, b_lng):
    p1, p2 = math.radians(a_lat), math.radians(b_lat)
    h = math.sin((p2 - p1) / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(math.radians(b_lng - a_lng) / 2) ** 2
    return 2 * 6371.0 * math.asin(math.sqrt(h))


def bearing(a_lat, a_lng, b_lat, b_lng):
    p1, p2, dl = math.radians(a_lat), math.radians(b_lat), math.radians(b_lng - a_lng)
    y = math.sin(dl) * math.cos(p2)
    x = math.cos(p1) * math.sin(p2) - math.sin(p1) * math.cos(p2) * math.cos(dl)
    return round((math.degrees(math.atan2(y, x)) + 360) % 360)


def airport(icao):
    return next((a for a in D["airports"] if a["icao"] == (icao or "").upper()), None)


def point(ident):
    return airport(ident) or next((n for n in D["navaids"] if n["ident"] == ident.upper()), None)


def near(kind, lat, lng, n=10):
    out = []
    for p in D[kind]:
        d = km(lat, lng, p["lat"], p["lng"])
        out.append(dict(p, km=round(d, 1), nm=round(d / 1.852, 1), bearing=bearing(lat, lng, p["lat"], p["lng"])))
    return sorted(out, key=lambda p: p["km"])[:n]


def pilot(token):
    return S["tokens"].get(token or "", ANON)


def airline_by(key, value):
    return next((a for a in D["airlines"] if a[key] == value), None)


def png(hex_rgb):
    """A 16x16 PNG in one colour."""
    row = b"\x00" + bytes.fromhex(hex_rgb) * 16
    chunk = lambda t, b: struct.pack(">I", len(b)) + t + b + struct.pack(">I", zlib.crc32(t + b))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 16, 16, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(row * 16)) + chunk(b"IEND", b""))


def pdf(text):
    """A one-page PDF showing one line of text."""
    stream = "BT /F1 18 Tf 72 720 Td (%s) Tj ET" % text
    objs = ["<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            "<< /Length %d >>\nstream\n%s\nendstream" % (len(stream), stream),
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"]
    out, offs = "%PDF-1.4\n", []
    for i, o in enumerate(objs, 1):
        offs.append(len(out))
        out += "%d 0 obj\n%s\nendobj\n" % (i, o)
    xref = len(out)
    out += "xref\n0 %d\n0000000000 65535 f \n" % (len(objs) + 1) + "".join("%010d 00000 n \n" % o for o in offs)
    return (out + "trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(objs) + 1, xref)).encode()


def build_plan(body, plan_id):
    """A flight plan from the route text: known airports and navaids become legs, others are ignored."""
    words = (body.get("routing") or "").upper().split()
    pts = [(w, point(w)) for w in words if point(w)]
    apts = [w for w, p in pts if "icao" in p]
    if len(apts) < 2:
        return None
    dep, arr = airport(apts[0]), airport(apts[-1])
    pts = pts[[w for w, _ in pts].index(apts[0]):len(pts) - [w for w, _ in pts][::-1].index(apts[-1])]
    dists = [0.0] + [km(a["lat"], a["lng"], b["lat"], b["lng"]) / 1.852 for (_, a), (_, b) in zip(pts, pts[1:])]
    track, log, done = sum(dists), [], 0.0
    for (w, p), d in zip(pts, dists):
        done += d
        dm = lambda v, h: "%s%02d°%04.1f'" % (h[v < 0], int(abs(v)), abs(v) % 1 * 60)
        log.append({"ident": w, "freq": p.get("freq", ""), "dist": round(d, 1), "rdist": round(track - done, 1),
                    "gps": dm(p["lat"], "NS") + " " + dm(p["lng"], "EW"), "coords": "%.4f,%.4f" % (p["lat"], p["lng"]),
                    "remarks": p["name"]})
    return {"id": plan_id, "sbrid": body.get("sbrid"), "callsign": body.get("fno"), "crz": body.get("crz"),
            "route": " ".join(words), "waypoints_overrides": body.get("overrides"),
            "waypoints_ignore": " ".join(w for w in words if not point(w)), "dep_icao": dep["icao"], "arr_icao": arr["icao"],
            "dep_time": body.get("dep_time"), "arr_time": body.get("arr_time"),
            "line_dist": str(round(km(dep["lat"], dep["lng"], arr["lat"], arr["lng"]) / 1.852)),
            "track_dist": str(round(track)), "log": log}


def plan_reply(plan):
    return {"is_set": False} if plan is None else {"is_set": True, "data": plan}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def send(self, code, obj, ctype="application/json"):
        data = obj if isinstance(obj, bytes) else json.dumps(obj).encode()
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def error(self, code, message):
        self.send(code, {"error": True, "message": message})

    def do_GET(self):
        self.handle_any(None)

    def do_POST(self):
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8", "replace")
        try:
            body = json.loads(raw) if raw else {}
        except ValueError:
            body = raw
        self.handle_any(body)

    def handle_any(self, body):
        path = unquote(urlsplit(self.path).path).rstrip("/")
        token, airline_token = self.headers.get("X-Pilot-Token"), self.headers.get("X-Airline-Token")
        print(self.command, self.path, "pilot=%s airline=%s" % (token, airline_token), json.dumps(body), flush=True)
        with lock:
            if path != "/_stand-in/requests":
                S["requests"].append({"method": self.command, "path": self.path, "pilot": token, "airline": airline_token, "body": body})
            self.route(self.command + " " + path, body if isinstance(body, dict) else {}, pilot(token), token, airline_token)

    def route(self, req, body, me, token, airline_token):
        base = "http://%s/" % self.headers.get("Host", "127.0.0.1")
        m = lambda pattern: re.fullmatch(pattern, req)
        if req == "GET /_stand-in/requests":
            return self.send(200, S["requests"])
        if req == "POST /api/v3/rx/gps":
            if not body.get("guid"):
                return self.error(400, "guid missing")
            if body["guid"] in S["flights"]:
                return self.send(200, {"error": False})
            S["flights"].add(body["guid"])
            apt = near("airports", float(body.get("lat") or 0), float(body.get("lng") or 0), 1)[0]
            plan = S["plans"].get(me["id"])
            line = airline_by("token", airline_token)
            return self.send(201, {"pilot_id": me["id"], "pilot_name": me["name"], "plan_id": str(plan["id"]) if plan else "",
                                   "near": apt["icao"], "near_km": int(round(apt["km"])),
                                   "spoken": {"d": "%s near %s (%d km)" % (me["name"], apt["icao"], round(apt["km"])),
                                              "s": ("[%s] " % line["abbr"] if line else "")
                                              + ("%s %s-%s" % (plan["callsign"], plan["dep_icao"], plan["arr_icao"]) if plan else "No flight plan")}})
        if m(r"POST /api/v3/rx/(departure|arrival|reset)"):
            if not body.get("guid"):
                return self.error(400, "guid missing")
            if req.endswith("reset"):
                S["flights"].discard(body["guid"])
            return self.send(200, {"error": False})
        if req == "POST /api/v3/issue/report":
            S.setdefault("issues", []).append({k: body.get(k) for k in ("email", "desc", "log")})
            return self.send(201, {"error": False, "id": len(S["issues"])})
        if req == "POST /api/v3/version":
            local, latest = body.get("local_version") or "", D["version"]["latest_version"]
            ver = lambda v: [int(x) for x in re.findall(r"\d+", v)]
            return self.send(200, {"update_available": ver(latest) > ver(local), "latest_version": latest, "local_version": local,
                                   "download_link": base + "download/VELBELIX-Client-" + latest,
                                   "is_force_update": D["version"]["is_force_update"]})
        if req == "GET /api/v3/news":
            return self.send(200, max(D["news"], key=lambda n: n["id"]))
        if req == "GET /api/v3/user/airline/tokens":
            if me is ANON:
                return self.error(401, "Unknown pilot token")
            return self.send(200, [dict(a, iconUrl=base + "files/logos/%s.png" % a["abbr"]) for a in D["airlines"] if a["abbr"] in me["airlines"]])
        if req == "GET /api/v3/fpx/current":
            return self.send(200, plan_reply(S["plans"].get(me["id"])))
        if req == "POST /api/v3/fpx/set":
            plan = build_plan(body, S["next_plan"])
            if plan is None:
                return self.error(400, "The routing must start and end at a known airport")
            S["next_plan"] += 1
            S["plans"][me["id"]] = plan
            return self.send(200, plan_reply(plan))
        if req == "GET /api/v3/fpx/reset":
            S["plans"].pop(me["id"], None)
            return self.send(200, {"error": False})
        if req == "GET /api/v3/fpx/import/simbrief":
            if not me["simbrief"]:
                return self.error(404, "No SimBrief alias set")
            if me["simbrief"] not in D["simbrief"]:
                return self.send(400, b"Error: Unknown UserID", "text/plain")
            if not D["simbrief"][me["simbrief"]]:
                return self.send(400, b"Error: No flight plan on file for the specified user", "text/plain")
            return self.send(200, D["simbrief"][me["simbrief"]])
        if req == "POST /api/v3/fpx/import/coroute/get":
            line = airline_by("token", body.get("airline"))
            if line is None:
                return self.error(404, "Unknown airline")
            return self.send(200, {"error": False, "routes": [{"id": r["id"], "title": "%s %s-%s" % (r["callsign"], r["route"].split()[0], r["route"].split()[-1])}
                                                               for r in D["routes"].get(line["abbr"], [])]})
        if req == "POST /api/v3/fpx/import/coroute/load":
            r = next((r for rs in D["routes"].values() for r in rs if str(r["id"]) == str(body.get("plan_id"))), None)
            if r is None:
                return self.error(404, "Unknown company route")
            return self.send(200, dict({k: v for k, v in r.items() if k != "id"}, error=False))
        if req == "GET /api/v3/fbg/charts":
            return self.send(200, [dict(c, file=base + "files/charts/%s-%d.pdf" % (c["icao"], c["id"])) for c in D["charts"]])
        f = m(r"GET /files/charts/(\w+)-(\d+)\.pdf")
        if f:
            c = next((c for c in D["charts"] if (c["icao"], str(c["id"])) == f.groups()), None)
            return self.send(200, pdf(c["icao"] + " " + c["name"]), "application/pdf") if c else self.error(404, "No such chart")
        f = m(r"GET /files/logos/(\w+)\.png")
        if f:
            a = airline_by("abbr", f.group(1))
            return self.send(200, png(a["background"]), "image/png") if a else self.error(404, "No such logo")
        if req == "POST /auth/sso/link":
            if not body.get("email") or not body.get("password"):
                return self.error(400, "E-mail and password are required")
            email = body["email"].strip().lower()
            p = next((p for p in D["pilots"] if p["email"] == email), None)
            if p is None:
                p = {"id": max(x["id"] for x in D["pilots"]) + 1, "name": email.split("@")[0].title(), "email": email, "simbrief": None, "airlines": []}
                D["pilots"].append(p)
            new = secrets.token_hex(20)
            S["tokens"][new] = p
            return self.send(200, {"error": False, "token": new, "email": email})
        if req == "POST /auth/sso/unlink":
            S["tokens"].pop(body.get("token") or token or "", None)
            return self.send(200, {"error": False})
        return self.wxg(req, base)

    def wxg(self, req, base):
        """The weather/navigation data service."""
        m = re.fullmatch(r"GET /m/(\w+)/(wxl|a)", req)
        if m:
            icao = m.group(1).upper()
            if m.group(2) == "wxl":
                wx = D["weather"].get(icao) or {}
                return self.send(200, {"icao": icao, "metar": wx.get("metar"), "taf": wx.get("taf")})
            return self.send(200, airport(icao) or {"icao": None, "message": "Unknown airport " + icao})
        m = re.fullmatch(r"GET /(a|n)/near/(-?[\d.]+),(-?[\d.]+)/a", req)
        if m:
            return self.send(200, near("airports" if m.group(1) == "a" else "navaids", float(m.group(2)), float(m.group(3))))
        m = re.fullmatch(r"GET /g/a/pos:(-?[\d.]+),(-?[\d.]+)/with:airports([01]),navaids([01])/scan", req)
        if m:
            lat, lng = float(m.group(1)), float(m.group(2))
            return self.send(200, {"airports": near("airports", lat, lng) if m.group(3) == "1" else [],
                                   "navaids": near("navaids", lat, lng) if m.group(4) == "1" else []})
        m = re.fullmatch(r"GET /g/(a|n)/(\w+)/pos:(-?[\d.]+),(-?[\d.]+)/details", req)
        if m:
            kind = "airports" if m.group(1) == "a" else "navaids"
            p = next((p for p in near(kind, float(m.group(3)), float(m.group(4)), 99)
                      if m.group(2).upper() in (str(p["id"]), p.get("icao"), p.get("ident"))), None)
            return self.send(200, p) if p else self.error(404, "Unknown id " + m.group(2))
        m = re.fullmatch(r"GET /g/i/(\w+),(\w+)/ids", req)
        if m:
            ids = lambda a: {"id": a["id"], "icao": a["icao"], "name": a["name"]} if a else None
            return self.send(200, {"dep": ids(airport(m.group(1))), "arr": ids(airport(m.group(2)))})
        return self.error(404, "No such address: " + req)


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--port", type=int, default=8080)
    ap.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json"))
    args = ap.parse_args()
    with open(args.data, encoding="utf-8") as f:
        D.update(json.load(f))
    httpd = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("listening on http://127.0.0.1:%d/" % httpd.server_address[1], flush=True)
    httpd.serve_forever()


if __name__ == "__main__":
    main()
