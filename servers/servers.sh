#!/usr/bin/env bash
# Starts or stops the local servers: dovecot (IMAP, 127.0.0.1:10143, any user, password "secret")
# and aiosmtpd (SMTP, 127.0.0.1:10025, storing what it receives in the Maildir $DIR/sent).
# Usage: bash servers/servers.sh start|stop
set -e
DIR=${MAKEMYMAIL_SERVERS:-/tmp/makemymail-servers}
here=$(cd "$(dirname "$0")" && pwd)
stop() {
    [ -f "$DIR/dovecot.conf" ] && /usr/sbin/dovecot -c "$DIR/dovecot.conf" stop 2>/dev/null || true
    [ -f "$DIR/smtp.pid" ] && kill "$(cat "$DIR/smtp.pid")" 2>/dev/null || true
    rm -f "$DIR/smtp.pid"
}
case "$1" in
start)
    stop
    mkdir -p "$DIR/run" "$DIR/state" "$DIR/home"
    chown mail:mail "$DIR/home"
    sed "s|@DIR@|$DIR|g" "$here/dovecot.conf" > "$DIR/dovecot.conf"
    /usr/sbin/dovecot -c "$DIR/dovecot.conf"
    /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:10025 -c aiosmtpd.handlers.Mailbox "$DIR/sent" &
    echo $! > "$DIR/smtp.pid"
    for i in $(seq 50); do
        (echo > /dev/tcp/127.0.0.1/10143) 2>/dev/null && (echo > /dev/tcp/127.0.0.1/10025) 2>/dev/null && exit 0
        sleep 0.2
    done
    echo "servers did not start" >&2
    exit 1
    ;;
stop)
    stop
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
