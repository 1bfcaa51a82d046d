#!/usr/bin/env bash
# Installs what the project needs from Debian's packages (run as root).
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
  mono-complete xvfb xauth tesseract-ocr tesseract-ocr-eng sqlite3 gcc \
  fonts-dejavu-core
