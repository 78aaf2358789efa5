#!/usr/bin/env python3
"""Stand-in for a network printer managed by App Manager (ClonerMetro).

One process is one printer on one loopback address (127.0.0.2, 127.0.0.3 ...):
  UDP 161   SNMP v1/v2c GetRequest: sysDescr, sysObjectID, sysUpTime, sysName,
            sysLocation, hrDeviceDescr, ifPhysAddress.
  TCP 80    HTTP GET/HEAD of /data/data0005.bin (widget list: JSON PrinterInfo with
            "Device Info") and /data/data0006.bin (backup data), with Basic
            authentication when --id/--passcode are given.
  TCP 9100  applies what it receives: widget command files (install, upgrade, delete),
            restore data (becomes data0006.bin), firmware (new ESS version).
`printer.py --parse FILE` prints the commands of a 9100 job file (exit 0) or the
error (exit 1). Standard library only.
"""
import argparse
import base64
import email.utils
import http.server
import json
import os
import re
import socket
import socketserver
import struct
import sys
import threading
import time

UEL = b"\x1b%-12345X"
PJL_ENTER = b"@PJL ENTER LANGUAGE=DOWNLOAD\r\n"
PJL_UPGRADE = re.compile(rb"@PJL UPGRADE ESS=([0-9A-Za-z.]+)\r?\n")
MAGIC = b"KJSMRT-AIO-AG-B\0"
HEADER_SIZE = 64  # magic, 11 int32 fields, header checksum
CMD_START, CMD_END, DTYPE_WIDGET = 0, 15, 1
CMD_NAMES = {1: "INSTALL", 2: "UPGRADE", 5: "DELETE"}
NAME_LANG = "en"  # App Manager's language key for English texts
ESS = re.compile(r"ESS [0-9A-Za-z.]+")


def log(text):
    sys.stderr.write("%s %s\n" % (time.strftime("%H:%M:%S"), text))
    sys.stderr.flush()


def dotted(version):
    """'1.2.3' or (1, 2, 3) -> '1.2.3', checked to be Major.Minor.Revision."""
    text = version if isinstance(version, str) else ".".join(str(n) for n in version)
    if not re.fullmatch(r"\d+\.\d+\.\d+", text):
        raise ValueError("%r is not Major.Minor.Revision" % text)
    return text


# ---------------------------------------------------------------- 9100 jobs

def checksum(data):
    """CheckSum.cs: sum of the big-endian uint32 words, modulo 2**32."""
    return sum(struct.unpack(">%dI" % (len(data) // 4), data)) & 0xFFFFFFFF


def parse_wops(wops):
    """The commands of a WOPS part as dicts, START and END left out."""
    pos = 0

    def take(size):
        nonlocal pos
        if size < 0 or pos + size > len(wops):
            raise ValueError("WOPS part ends inside a command at byte %d" % pos)
        pos += size
        return wops[pos - size:pos]

    def ints(count):
        return struct.unpack(">%di" % count, take(4 * count))

    if ints(5)[0] != CMD_START:
        raise ValueError("WOPS part does not begin with START")
    commands = []
    while True:
        cmd = ints(1)[0]
        if cmd == CMD_END:
            ints(4)
            if len(wops) - pos > 3 or wops[pos:].strip(b"\0"):
                raise ValueError("%d bytes after the END command" % (len(wops) - pos))
            return commands
        if cmd not in CMD_NAMES:
            raise ValueError("unknown WOPS command %d at byte %d" % (cmd, pos - 4))
        if ints(1)[0] != DTYPE_WIDGET:
            raise ValueError("data type at byte %d is not widget" % (pos - 4))
        command = {"cmd": CMD_NAMES[cmd], "id": take(8).rstrip(b"\0").decode("ascii")}
        if command["cmd"] == "DELETE":
            ints(3)
        else:
            command["version"], command["framework"] = dotted(ints(3)), dotted(ints(3))
            ints(5)  # compressFlg, encryptFlg, 3 params
            command["data"] = take(ints(1)[0])
        commands.append(command)


def parse_job(data):
    """A 9100 job as ("commands", [dict]), ("restore", bytes) or ("firmware", "x.y.z")."""
    end = data.rfind(UEL)
    if not data.startswith(UEL) or end < len(UEL) or data[end + len(UEL):].strip():
        raise ValueError("job is not enclosed in UEL")
    body = data[len(UEL):end]
    upgrade = PJL_UPGRADE.match(body)
    if upgrade:
        return "firmware", upgrade.group(1).decode("ascii")
    if not body.startswith(PJL_ENTER):
        raise ValueError("no @PJL ENTER LANGUAGE=DOWNLOAD or @PJL UPGRADE line")
    body = body[len(PJL_ENTER):]
    if not body.startswith(MAGIC):
        return "restore", body
    if len(body) < HEADER_SIZE:
        raise ValueError("binary header cut short")
    size, sum_wops, _, _, sum_header = struct.unpack(">iIiiI", body[44:HEADER_SIZE])
    wops = body[HEADER_SIZE:]
    if checksum(body[:HEADER_SIZE - 4]) != sum_header:
        raise ValueError("header checksum %08x, computed %08x"
                         % (sum_header, checksum(body[:HEADER_SIZE - 4])))
    if len(wops) != size or size % 4:
        raise ValueError("WOPS part has %d bytes, header says %d" % (len(wops), size))
    if checksum(wops) != sum_wops:
        raise ValueError("WOPS checksum %08x, computed %08x" % (sum_wops, checksum(wops)))
    return "commands", parse_wops(wops)


def describe(kind, value):
    if kind != "commands":
        return ["FIRMWARE ESS %s" % value if kind == "firmware"
                else "RESTORE size %d" % len(value)]
    return ["DELETE %(id)s" % c if c["cmd"] == "DELETE" else
            "%s %s %s fw %s size %d" % (c["cmd"], c["id"], c["version"], c["framework"],
                                        len(c["data"])) for c in value]


# ---------------------------------------------------------------- the printer

class Printer:
    def __init__(self, args):
        self.args, self.lock, self.started = args, threading.Lock(), time.time()
        self.descr, self.hrdescr, self.framework = args.descr, args.hrdescr, dotted(args.framework)
        self.widgets = {}  # ID -> (name, version, framework)
        for text in args.widget:
            wid, version, framework = text.split(",")
            self.widgets[wid] = (wid, dotted(version), dotted(framework))
        os.makedirs(args.state, exist_ok=True)
        self.list_file = os.path.join(args.state, "data0005.bin")
        self.backup_file = os.path.join(args.state, "data0006.bin")
        self.write_widget_list()
        if not os.path.exists(self.backup_file):
            write_file(self.backup_file, (
                "PRINTER SETTINGS\r\nName=%s\r\nLocation=%s\r\nMAC=%s\r\n"
                "Paper=A4\r\nToner save=Off\r\nSleep timer=15\r\n"
                % (args.name, args.location, args.mac)).encode("utf-8"))

    def snmp_values(self):
        uptime = int((time.time() - self.started) * 100) & 0xFFFFFFFF
        return {
            "1.3.6.1.2.1.1.1.0": (0x04, self.descr.encode("utf-8")),
            "1.3.6.1.2.1.1.2.0": (0x06, encode_oid(self.args.oid)),
            "1.3.6.1.2.1.1.3.0": (0x43, uptime.to_bytes(uptime.bit_length() // 8 + 1, "big")),
            "1.3.6.1.2.1.1.5.0": (0x04, self.args.name.encode("utf-8")),
            "1.3.6.1.2.1.1.6.0": (0x04, self.args.location.encode("utf-8")),
            "1.3.6.1.2.1.25.3.2.1.3.1": (0x04, self.hrdescr.encode("utf-8")),
            "1.3.6.1.2.1.2.2.1.6.1": (0x04, bytes.fromhex(re.sub("[:-]", "", self.args.mac))),
        }

    def write_widget_list(self):
        def numbers(text):
            return dict(zip(("Major", "Minor", "Revision"), text.split(".")))
        info = {"Device Info": {"Framework": numbers(self.framework)},
                "Widget": [{"Framework": numbers(framework), "ID": wid,
                            "Name": [{"lang": NAME_LANG, "text": name}],
                            "Version": numbers(version)}
                           for wid, (name, version, framework) in self.widgets.items()]}
        # App Manager waits for this file's time to move on by more than 2 seconds.
        previous = os.path.getmtime(self.list_file) if os.path.exists(self.list_file) else 0
        write_file(self.list_file, json.dumps(info, indent=1).encode("utf-8"), previous + 3)

    def apply_job(self, data, peer):
        try:
            kind, value = parse_job(data)
        except ValueError as error:
            log("9100 from %s: %d bytes rejected: %s" % (peer, len(data), error))
            return
        with self.lock:
            if kind == "commands":
                for c in value:
                    if c["cmd"] == "DELETE":
                        self.widgets.pop(c["id"], None)
                    else:
                        name = self.widgets.get(c["id"], (c["id"],))[0]
                        self.widgets[c["id"]] = (name, c["version"], c["framework"])
                self.write_widget_list()
            elif kind == "restore":
                write_file(self.backup_file, value)
            else:
                self.descr = ESS.sub("ESS " + value, self.descr)
                self.hrdescr = ESS.sub("ESS " + value, self.hrdescr)
                self.started = time.time()  # it restarts after a firmware update
        log("9100 from %s: %d bytes applied: %s"
            % (peer, len(data), "; ".join(describe(kind, value))))


def write_file(path, data, not_before=0.0):
    with open(path + ".tmp", "wb") as f:
        f.write(data)
    os.replace(path + ".tmp", path)
    stamp = max(time.time(), not_before)
    os.utime(path, (stamp, stamp))


# ---------------------------------------------------------------- SNMP (BER)

def tlv(tag, content):
    n = len(content)
    raw = n.to_bytes((n.bit_length() + 7) // 8, "big")
    return bytes([tag]) + (bytes([n]) if n < 0x80 else bytes([0x80 | len(raw)]) + raw) + content


def encode_int(n):
    return n.to_bytes(n.bit_length() // 8 + 1, "big", signed=True)


def encode_oid(text):
    arcs = [int(a) for a in text.strip(".").split(".")]
    out = b""
    for arc in [arcs[0] * 40 + arcs[1]] + arcs[2:]:
        chunk = bytes([arc & 0x7F])
        while arc > 0x7F:
            arc >>= 7
            chunk = bytes([0x80 | (arc & 0x7F)]) + chunk
        out += chunk
    return out


def decode_oid(raw):
    arcs, arc = [], 0
    for byte in raw:
        arc = (arc << 7) | (byte & 0x7F)
        if not byte & 0x80:
            arcs.append(arc)
            arc = 0
    first = min(arcs[0] // 40, 2)
    return ".".join(str(a) for a in [first, arcs[0] - 40 * first] + arcs[1:])


def decode_seq(data):
    """The (tag, content) items of BER-encoded data."""
    items, pos = [], 0
    while pos < len(data):
        tag, length, pos = data[pos], data[pos + 1], pos + 2
        if length & 0x80:
            count = length & 0x7F
            length, pos = int.from_bytes(data[pos:pos + count], "big"), pos + count
        if pos + length > len(data):
            raise ValueError("BER length runs past the packet")
        items.append((tag, data[pos:pos + length]))
        pos += length
    return items


def snmp_answer(printer, packet, peer):
    """The GetResponse packet for a GetRequest, or None (no answer)."""
    (tag, message), = decode_seq(packet)
    (_, version), (_, community), (pdu_tag, pdu) = decode_seq(message)
    version = int.from_bytes(version, "big")
    if community.decode("latin-1") != printer.args.community:
        log("snmp from %s: wrong community %r, no answer" % (peer, community))
        return None
    if tag != 0x30 or pdu_tag != 0xA0 or version not in (0, 1):
        log("snmp from %s: not a v1/v2c GetRequest, no answer" % peer)
        return None
    (_, request_id), _, _, (_, varbind_list) = decode_seq(pdu)
    values, status, index, binds, names = printer.snmp_values(), 0, 0, b"", []
    for number, (_, varbind) in enumerate(decode_seq(varbind_list), 1):
        oid_raw = decode_seq(varbind)[0][1]
        names.append(decode_oid(oid_raw))
        if names[-1] in values:
            value = values[names[-1]]
        elif version == 0:
            value, names[-1] = (0x05, b""), names[-1] + "(noSuchName)"
            status, index = (status, index) if status else (2, number)
        else:
            value, names[-1] = (0x80, b""), names[-1] + "(noSuchObject)"
        binds += tlv(0x30, tlv(0x06, oid_raw) + tlv(*value))
    if status:  # v1 error: the request's variable bindings go back unchanged
        binds = varbind_list
    response = tlv(0xA2, tlv(0x02, request_id) + tlv(0x02, encode_int(status))
                   + tlv(0x02, encode_int(index)) + tlv(0x30, binds))
    log("snmp v%s get from %s: %s" % ("2c" if version else "1", peer, " ".join(names)))
    return tlv(0x30, tlv(0x02, encode_int(version)) + tlv(0x04, community) + response)


def serve_snmp(printer, sock):
    while True:
        packet, peer = sock.recvfrom(65535)
        try:
            answer = snmp_answer(printer, packet, peer[0])
        except (ValueError, IndexError) as error:
            log("snmp from %s: undecodable packet (%s)" % (peer[0], error or "too short"))
            continue
        if answer:
            sock.sendto(answer, peer)


# ---------------------------------------------------------------- HTTP and 9100

def make_http_handler(printer):
    class Handler(http.server.BaseHTTPRequestHandler):
        def log_request(self, code="-", size="-"):
            log("http from %s: %s %s" % (self.client_address[0], self.requestline, code))

        def log_error(self, *args):
            pass  # log_request reports the request

        def authorized(self):
            if not (printer.args.id or printer.args.passcode):
                return True
            expected = "%s:%s" % (printer.args.id or "", printer.args.passcode or "")
            kind, _, token = self.headers.get("Authorization", "").partition(" ")
            try:
                return kind == "Basic" and base64.b64decode(token).decode("utf-8") == expected
            except ValueError:
                return False

        def do_GET(self, with_body=True):
            path = {"/data/data0005.bin": printer.list_file,
                    "/data/data0006.bin": printer.backup_file}.get(self.path.split("?")[0])
            if not path:
                self.send_error(404)
            elif not self.authorized():
                self.send_response(401)
                self.send_header("WWW-Authenticate", 'Basic realm="printer"')
                self.send_header("Content-Length", "0")
                self.end_headers()
            else:
                with printer.lock:
                    with open(path, "rb") as f:
                        data = f.read()
                    mtime = os.path.getmtime(path)
                self.send_response(200)
                self.send_header("Content-Type", "application/octet-stream")
                self.send_header("Content-Length", str(len(data)))
                self.send_header("Last-Modified", email.utils.formatdate(mtime, usegmt=True))
                self.end_headers()
                if with_body:
                    self.wfile.write(data)

        def do_HEAD(self):
            self.do_GET(with_body=False)

    return Handler


def make_raw_handler(printer):
    class Handler(socketserver.BaseRequestHandler):
        def handle(self):  # the job is everything up to the client's shutdown
            with self.request.makefile("rb") as stream:
                printer.apply_job(stream.read(), self.client_address[0])

    return Handler


class RawServer(socketserver.ThreadingTCPServer):
    allow_reuse_address, daemon_threads = True, True


def main():
    p = argparse.ArgumentParser(description="Stand-in for a network printer.")
    p.add_argument("--parse", metavar="FILE", help="print the commands of a 9100 job file")
    p.add_argument("--address", help="address to serve on, e.g. 127.0.0.2")
    p.add_argument("--oid", help="sysObjectID, e.g. 1.3.6.1.4.1.2699.1.2")
    p.add_argument("--name", help="sysName")
    p.add_argument("--descr", help="sysDescr, holding 'ESS x.y.z'")
    p.add_argument("--hrdescr", help="hrDeviceDescr, holding 'ESS x.y.z'")
    p.add_argument("--location", default="", help="sysLocation")
    p.add_argument("--mac", help="MAC address, e.g. 00:11:22:33:44:55")
    p.add_argument("--framework", default="1.0.0", help="widget framework version")
    p.add_argument("--widget", action="append", default=[], metavar="ID,VERSION,FRAMEWORK",
                   help="an installed widget, e.g. WIDGET01,1.0.0,1.0.0 (repeatable)")
    p.add_argument("--id", help="HTTP Basic user ID")
    p.add_argument("--passcode", help="HTTP Basic passcode")
    p.add_argument("--community", default="public", help="SNMP community")
    p.add_argument("--state", help="folder of data0005.bin/data0006.bin "
                                   "(default /tmp/printer-ADDRESS)")
    args = p.parse_args()

    if args.parse:
        try:
            with open(args.parse, "rb") as f:
                print("\n".join(describe(*parse_job(f.read()))))
        except (OSError, ValueError) as error:
            print("error: %s" % error, file=sys.stderr)
            sys.exit(1)
        return

    for name in ("address", "oid", "name", "descr", "hrdescr", "mac"):
        if getattr(args, name) is None:
            p.error("--%s is required" % name)
    args.state = args.state or "/tmp/printer-%s" % args.address
    try:
        printer = Printer(args)
    except ValueError as error:
        p.error(str(error))

    snmp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    snmp.bind((args.address, 161))
    servers = [http.server.ThreadingHTTPServer((args.address, 80), make_http_handler(printer)),
               RawServer((args.address, 9100), make_raw_handler(printer))]
    threading.Thread(target=serve_snmp, args=(printer, snmp), daemon=True).start()
    for server in servers:
        threading.Thread(target=server.serve_forever, daemon=True).start()
    log("printer %s (%s) on %s: SNMP 161, HTTP 80, raw 9100, state %s"
        % (args.name, args.oid, args.address, args.state))
    try:
        threading.Event().wait()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
