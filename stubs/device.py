#!/usr/bin/env python3
"""Stand-in for a marine interface device (AM43, CM42, RS11 or MD33) on the far end of a
socat pseudo-terminal pair. It is no device: it prints each frame the program sends, one line
each (Python's escapes for CR, LF and other unprintable bytes), answers the query "@?" with a
line naming the model it was started as, and sends each line typed on its standard input,
ended by CR LF, as a line the device sends.

    device.py PORT MODEL
"""
import os
import select
import sys
import time

port_name, model = sys.argv[1], sys.argv[2]
port = os.open(port_name, os.O_RDWR | os.O_NOCTTY)
received = typed = b''
while True:
    ready, _, _ = select.select([port, 0], [], [])
    if 0 in ready:
        chunk = os.read(0, 4096)
        if not chunk:
            break
        *lines, typed = (typed + chunk).split(b'\n')
        for line in lines:
            os.write(port, line + b'\r\n')
    if port in ready:
        frame = os.read(port, 4096)
        print(repr(frame)[2:-1], flush=True)
        received += frame
        if b'@?' in received:
            received = b''
            # A device takes a moment to answer, as a real one does at its baud rate.
            time.sleep(0.2)
            os.write(port, b'Model ' + model.encode() + b' ready\r\n')
        else:
            # "@" and "?" may come in two frames.
            received = received[-1:]
