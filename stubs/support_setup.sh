#!/usr/bin/env bash
# Starts the stand-in of the vendor's support server (stubs/support_server.py) for Send Error
# Report: makes a self-signed certificate for webdav.backupvendor.example, points that name at
# this machine in /etc/hosts, makes Mono trust the certificate (cert-sync --user), and starts the
# server on 127.0.0.1:443 in the background. Reports land in $SUPPORT_DIR/reports.jsonl
# (default /tmp/backupvendor-support). Needs root (port 443, /etc/hosts), openssl and mono.
set -euo pipefail
HOST=webdav.backupvendor.example
DIR=${SUPPORT_DIR:-/tmp/backupvendor-support}
HERE=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$DIR"
if [ ! -f "$DIR/cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=$HOST" \
    -addext "subjectAltName=DNS:$HOST" -keyout "$DIR/key.pem" -out "$DIR/cert.pem" 2>/dev/null
fi
grep -q "[[:space:]]$HOST\$" /etc/hosts || echo "127.0.0.1 $HOST" >> /etc/hosts
cert-sync --user "$DIR/cert.pem" >/dev/null
if [ -f "$DIR/server.pid" ] && kill -0 "$(cat "$DIR/server.pid")" 2>/dev/null; then
  kill "$(cat "$DIR/server.pid")"; sleep 1
fi
nohup python3 "$HERE/support_server.py" "$DIR/cert.pem" "$DIR/key.pem" "$DIR/reports.jsonl" \
  > "$DIR/server.log" 2>&1 &
echo $! > "$DIR/server.pid"
sleep 1
kill -0 "$(cat "$DIR/server.pid")" && echo "support stand-in listening on https://$HOST (reports: $DIR/reports.jsonl)"
