#!/usr/bin/env python3
"""Stand-in for a SA-MP game server, on 127.0.0.1 only: answers the query 'i' packet
with the hostname and player count given at its start. Prints the port it listens on."""
import argparse
import socket
import struct

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=7777, help="0 takes a free port")
parser.add_argument("--hostname", default="Тестовый сервер")
parser.add_argument("--players", type=int, default=0)
parser.add_argument("--max-players", type=int, default=100)
args = parser.parse_args()

hostname = args.hostname.encode("cp1251")
sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
sock.bind(("127.0.0.1", args.port))
print("port", sock.getsockname()[1], flush=True)
while True:
    data, address = sock.recvfrom(2048)
    if len(data) >= 11 and data[:4] == b"SAMP" and data[10:11] == b"i":
        # The request's 11 bytes, password, players, max players, hostname length, hostname.
        sock.sendto(data[:11] + struct.pack("<BHHI", 0, args.players, args.max_players, len(hostname)) + hostname,
                    address)
