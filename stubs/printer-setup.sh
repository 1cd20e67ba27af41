#!/bin/sh
# Sets up the printers of this machine: CUPS with the virtual PDF printer "PDF" (printed pages land
# as PDF files in ~/PDF). Run by .ci/run and before starting the programs.
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -o printer-is-shared=no -o PageSize=A4 2>/dev/null
lpadmin -d PDF
