#!/usr/bin/env bash
# Creates the program's database file from db/schema.sql with the sqlite3 command-line tool.
# Usage: db/create.sh [DatabaseName] [folder]   (defaults: SmartOffice, <repo>/data; the name and folder must
# match Initial Catalog and Data Source in the programs' DatabaseSettings.txt, see db/README.md).
# An existing file is left alone unless FORCE=1 is set.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
name="${1:-SmartOffice}"
folder="${2:-$here/../data}"
mkdir -p "$folder"
file="$folder/$name.db"
if [ -e "$file" ] && [ "${FORCE:-0}" != "1" ]; then
  echo "$file exists (FORCE=1 to make it anew)"; exit 0
fi
rm -f "$file" "$file-wal" "$file-shm"
sqlite3 -bail "$file" < "$here/schema.sql" > /dev/null
# The tables of the other modules, each in a file of its own beside schema.sql, written as SQL Server would take
# them: the few forms SQLite reads otherwise are put in its words first.
for extra in "$here"/*.sql; do
  [ "$extra" = "$here/schema.sql" ] && continue
  perl -pe 's/\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY/INTEGER PRIMARY KEY AUTOINCREMENT/gi;
            s/\((max)\)/(4000)/gi; s/DEFAULT\s*\(?\s*getdate\(\)\s*\)?/DEFAULT CURRENT_TIMESTAMP/gi; s/^\s*GO\s*$//i' "$extra" \
    | sqlite3 -bail "$file" > /dev/null
done
# MasterSettings.AppPhysicalPath: the WebForms site's folder, which holds the mail templates (HTML Template) and
# EmployeesDocuments.
sqlite3 -bail "$file" ".parameter set @path '$(cd "$here/../webforms" && pwd)'" "UPDATE MasterSettings SET AppPhysicalPath = @path"
# The stored procedures: each file of procedures/ is the T-SQL body of the procedure of its name, kept in the table
# StoredProcedures, where the SQL Server stand-in finds it.
sqlite3 -bail "$file" "CREATE TABLE StoredProcedures (Name nvarchar(128) PRIMARY KEY COLLATE NOCASE, Definition ntext)"
for proc in "$here"/procedures/*.sql; do
  [ -e "$proc" ] || continue
  sqlite3 -bail "$file" ".parameter set @name '$(basename "$proc" .sql)'" ".parameter set @file '$proc'" \
    "INSERT INTO StoredProcedures VALUES (@name, CAST(readfile(@file) AS TEXT))"
done
echo "created $file"
