#!/usr/bin/env bash
# The test command: sets up the database (scripts/db.sh), then builds and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh
dotnet test tests
