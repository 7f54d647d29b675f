#!/usr/bin/env python3
"""Stand-in for the Discord desktop app's local IPC endpoint (rich presence).

Listens on the unix socket discord-ipc-0 in the first directory the DiscordRichPresence package
tries on Linux: $XDG_RUNTIME_DIR, $TMPDIR, $TMP, $TEMP, else /temp (or --dir). Frames are
opcode (int32 LE), length (int32 LE), JSON. It answers the handshake with a READY dispatch,
prints each SET_ACTIVITY presence it receives as one JSON line on stdout ("presence: {...}",
"presence: null" when cleared), answers each command with its data and nonce, PING with PONG,
and ends a connection on CLOSE. "closed" is printed when a connection ends, which clears its
presence. The first line printed is "listening on PATH".
"""
import json
import os
import signal
import socket
import struct
import sys
import threading

HANDSHAKE, FRAME, CLOSE, PING, PONG = 0, 1, 2, 3, 4
printing = threading.Lock()


def say(line):
    """Prints one whole line: connections served at once would otherwise interleave theirs."""
    with printing:
        print(line, flush=True)


def socket_dir():
    if "--dir" in sys.argv:
        return sys.argv[sys.argv.index("--dir") + 1]
    for name in ("XDG_RUNTIME_DIR", "TMPDIR", "TMP", "TEMP"):
        if os.environ.get(name):
            return os.environ[name]
    return "/temp"


def read_exact(conn, n):
    data = b""
    while len(data) < n:
        chunk = conn.recv(n - len(data))
        if not chunk:
            return None
        data += chunk
    return data


def send(conn, op, payload):
    body = json.dumps(payload).encode("utf-8")
    conn.sendall(struct.pack("<ii", op, len(body)) + body)


def serve(conn):
    with conn:
        while True:
            header = read_exact(conn, 8)
            if header is None:
                say("closed")
                return
            op, length = struct.unpack("<ii", header)
            body = read_exact(conn, length) if length else b""
            if body is None:
                say("closed")
                return
            msg = json.loads(body.decode("utf-8")) if body else {}
            if op == HANDSHAKE:
                say("handshake: client_id=%s" % msg.get("client_id"))
                send(conn, FRAME, {"cmd": "DISPATCH", "evt": "READY", "nonce": None, "data": {
                    "v": msg.get("v", 1),
                    "config": {"cdn_host": "127.0.0.1", "api_endpoint": "//127.0.0.1/api", "environment": "standin"},
                    "user": {"id": "1", "username": "pilot", "discriminator": "0", "avatar": None}}})
            elif op == FRAME:
                args = msg.get("args") or {}
                if msg.get("cmd") == "SET_ACTIVITY":
                    say("presence: " + json.dumps(args.get("activity")))
                send(conn, FRAME, {"cmd": msg.get("cmd"), "evt": None, "nonce": msg.get("nonce"),
                                   "data": args.get("activity") if msg.get("cmd") == "SET_ACTIVITY" else args})
            elif op == PING:
                send(conn, PONG, msg)
            elif op == CLOSE:
                say("closed")
                return


def main():
    directory = socket_dir()
    os.makedirs(directory, exist_ok=True)
    path = os.path.join(directory, "discord-ipc-0")
    if os.path.exists(path):
        os.unlink(path)
    server = socket.socket(socket.AF_UNIX, socket.SOCK_STREAM)
    server.bind(path)
    server.listen(5)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    print("listening on " + path, flush=True)
    try:
        while True:
            conn, _ = server.accept()
            threading.Thread(target=serve, args=(conn,), daemon=True).start()
    except KeyboardInterrupt:
        pass
    finally:
        os.unlink(path)


if __name__ == "__main__":
    main()
