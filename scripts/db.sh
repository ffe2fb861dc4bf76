#!/usr/bin/env bash
# Starts PostgreSQL if it is down, creates the role and database "erp" if missing, and loads the
# framework stand-in's schema and the screen's schema (which resets their tables).
set -euo pipefail
cd "$(dirname "$0")/.."
version=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$version" main status >/dev/null 2>&1 || pg_ctlcluster "$version" main start
as_postgres() { runuser -u postgres -- psql -tAq "$@"; }
[ "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'erp'")" = 1 ] || as_postgres -c "CREATE ROLE erp LOGIN PASSWORD 'erp'"
[ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'erp'")" = 1 ] || as_postgres -c "CREATE DATABASE erp OWNER erp"
export PGPASSWORD=erp PGOPTIONS='-c client_min_messages=warning'
psql -h localhost -U erp -d erp -q -v ON_ERROR_STOP=1 -f stubs/schema.sql -f src/UID02803C.sql "${@/#/-f}"
