#!/bin/bash
# bash run.sh test                         build and run every test (fresh test database)
# bash run.sh start <jid> <screen> [args]  start the program (needs a DISPLAY)
# Installs what a new machine lacks and starts PostgreSQL first.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all

setup() {
    local need=""
    for p in mono-devel libgdiplus xvfb xauth fonts-droid-fallback python3-pyftpdlib postgresql; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need
    fi
    read -r ver cluster _ < <(pg_lsclusters -h | head -1)
    pg_ctlcluster "$ver" "$cluster" start 2>/dev/null || true
    until pg_isready -q -h 127.0.0.1; do sleep 1; done
    su postgres -c "psql -qtc \"SELECT 1 FROM pg_roles WHERE rolname='workflow'\"" | grep -q 1 ||
        su postgres -c "psql -qc \"CREATE ROLE workflow LOGIN CREATEDB PASSWORD 'workflow'\""
    # FTP server for attachments (FtpServer in src/App.config)
    if ! (exec 3<>/dev/tcp/127.0.0.1/2121) 2>/dev/null; then
        mkdir -p /tmp/workflow_ftp
        nohup /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -w -d /tmp/workflow_ftp -u workflow -P workflow >/tmp/workflow_ftp.log 2>&1 &
    fi
}

database() {  # database NAME fresh|keep
    local exists
    exists=$(su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='$1'\"")
    if [ "$2" = fresh ] || [ -z "$exists" ]; then
        su postgres -c "dropdb --if-exists $1 && createdb -O workflow $1"
        for f in db/schema.sql db/seed.sql; do
            PGPASSWORD=workflow psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U workflow -d "$1" -f "$f"
        done
    fi
}

setup
case "$1" in
    test)
        database workflow_test fresh
        # Timeout: a busy machine may take longer than the default 15 s for the first connection
        export WORKFLOW_DB="Host=127.0.0.1;Port=5432;Database=workflow_test;Username=workflow;Password=workflow;Timeout=60"
        xvfb-run -a dotnet test Workflow.sln
        ;;
    start)
        shift
        database workflow keep
        dotnet build -v q src/Workflow.csproj
        exec mono src/bin/Debug/net48/Workflow.exe "$@"
        ;;
    *)
        echo "usage: bash run.sh test | bash run.sh start <jid> <screen> [args]" >&2; exit 2 ;;
esac
