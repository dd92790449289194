#!/usr/bin/env bash
# LimitMachine: install, build, test, start and stop (as root, on Debian).
#   bash run.sh test    installs what the machine lacks, builds, brings up the database and the host, runs the tests
#   bash run.sh start   brings up PostgreSQL with the schema, the Subject Directory stand-in and the web service
#   bash run.sh stop    stops the host (nginx and the Mono FastCGI server)
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
PORT=8731
FCGI_PORT=9731
URL=http://127.0.0.1:$PORT

install() {
    local need=""
    for p in mono-complete mono-fastcgi-server4 nginx-light postgresql-15 curl; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
    fi
}

build() {
    dotnet build LimitMachine.slnx -nologo -v q
}

# $1 = "fresh": drop and load the schema again; otherwise only when the database is missing
database() {
    pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
    if [ "${1:-}" = fresh ] || ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='limitmachine'\"" | grep -q 1; then
        su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
DROP DATABASE IF EXISTS limitmachine;
DROP ROLE IF EXISTS limitmachine;
CREATE ROLE limitmachine LOGIN PASSWORD 'limitmachine';
CREATE DATABASE limitmachine OWNER limitmachine;
SQL
        for f in 002_LimitMachine/db/schema.sql stubs/host.sql; do
            PGPASSWORD=limitmachine psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U limitmachine -d limitmachine -f "$f"
        done
    fi
}

host() {
    stop
    mkdir -p "$RUN/tmp"
    cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/tmp;
    fastcgi_temp_path $RUN/tmp;
    proxy_temp_path $RUN/tmp;
    uwsgi_temp_path $RUN/tmp;
    scgi_temp_path $RUN/tmp;
    server {
        listen 127.0.0.1:$PORT;
        location /sd/ {
            alias $ROOT/stubs/SubjectDirectory/;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$request_filename;
        }
        location / {
            root $ROOT/001_WebService/src/WebService;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    (setsid fastcgi-mono-server4 "/applications=/:$ROOT/001_WebService/src/WebService,/sd:$ROOT/stubs/SubjectDirectory" \
        "/socket=tcp:127.0.0.1:$FCGI_PORT" >"$RUN/fastcgi.log" 2>&1 & echo $! >"$RUN/fastcgi.pid")
    nginx -p "$RUN" -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log"
    for i in $(seq 1 60); do
        if curl -sf "$URL/sd/SubjectDirectory.asmx?wsdl" >/dev/null && curl -sf "$URL/SubjebelleTixService.asmx?wsdl" >/dev/null; then
            return 0
        fi
        sleep 2
    done
    echo "the host did not answer: see $RUN/fastcgi.log" >&2
    return 1
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -p "$RUN" -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log" -s stop 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill -- -"$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
}

case "${1:-}" in
    test)
        install
        build
        database fresh
        host
        trap stop EXIT
        dotnet test tests/Tests.csproj --no-build -nologo
        ;;
    start)
        install
        build
        database
        host
        echo "web service: $URL/SubjebelleTixService.asmx"
        echo "Subject Directory stand-in: $URL/sd/SubjectDirectory.asmx"
        ;;
    stop)
        stop
        ;;
    *)
        echo "usage: bash run.sh test|start|stop" >&2
        exit 2
        ;;
esac
