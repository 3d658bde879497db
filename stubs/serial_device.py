#!/usr/bin/env python3
"""Stand-in for the serial devices Comm Operator talks to: the NCD BridgeX5 I2C adapter, the
Robot Electronics USB-I2C adapter and a plain serial peer. It opens a pty and prints its path (the
COM port to enter in the program), then answers until killed.

    python3 stubs/serial_device.py ncd|robot|echo [--devices 0x20,0x50]

ncd:   BridgeX5 frames (0xAA, length, payload, checksum); I2C commands 0xBC.
robot: USB-I2C commands 0x53 (one byte), 0x54 (no register), 0x55 (one-byte register).
echo:  sends back every byte it gets and prints it in hex on stderr.
Both adapters answer over an emulated I2C bus: devices at the given 7-bit addresses, each a
256-byte register memory; a write of [reg, d1, d2...] sets the pointer to reg and stores d1... from
there; a read returns bytes from the pointer; an address with no device does not acknowledge.
The program needs LD_PRELOAD=stubs/libptyioctl.so to open the pty (see README).
"""
import os, sys, tty

NCD_ERROR = [0xBC, 0x5C, 0xA3, 0x43]


class Bus:
    def __init__(self, addresses):
        self.mem = {a: bytearray(256) for a in addresses}
        self.ptr = {a: 0 for a in addresses}

    def write(self, addr, data):
        if addr not in self.mem:
            return False
        if data:
            self.ptr[addr] = data[0]
            for b in data[1:]:
                self.mem[addr][self.ptr[addr]] = b
                self.ptr[addr] = (self.ptr[addr] + 1) % 256
        return True

    def read(self, addr, count):
        if addr not in self.mem:
            return None
        out = []
        for _ in range(count):
            out.append(self.mem[addr][self.ptr[addr]])
            self.ptr[addr] = (self.ptr[addr] + 1) % 256
        return out


class Port:
    def __init__(self, fd):
        self.fd = fd

    def get(self, n=1):
        data = b""
        while len(data) < n:
            data += os.read(self.fd, n - len(data))
        return list(data)

    def put(self, data):
        os.write(self.fd, bytes(data))


def ncd(port, bus):
    while True:
        if port.get()[0] != 0xAA:
            continue
        length = port.get()[0]
        payload = port.get(length)
        if port.get()[0] != (0xAA + length + sum(payload)) % 256:
            continue
        reply = NCD_ERROR
        if payload[:2] == [0xFE, 0x35]:
            reply = [0x20]  # EEPROM byte 0xF6: an I2C BridgeX
        elif payload and payload[0] == 0xBC and length >= 5:
            count, addr = payload[2], payload[3] >> 1
            if payload[3] & 1:
                data = bus.read(addr, payload[4])
                reply = data if data is not None else NCD_ERROR
            elif bus.write(addr, payload[4:3 + count]):
                reading = payload[3 + count] if len(payload) > 3 + count else 0
                reply = bus.read(addr, reading) if reading else [0x55]
        port.put([0xAA, len(reply)] + reply + [(0xAA + len(reply) + sum(reply)) % 256])


def robot(port, bus):
    while True:
        cmd = port.get()[0]
        if cmd not in (0x53, 0x54, 0x55):
            continue
        addr8 = port.get()[0]
        addr, reading = addr8 >> 1, addr8 & 1
        reg = port.get()[0] if cmd == 0x55 else None
        if cmd == 0x53:
            count = 1
        else:
            count = port.get()[0]
        if reading:
            if reg is not None and not bus.write(addr, [reg]):
                continue
            data = bus.read(addr, count)
            if data is not None:
                port.put(data)
        else:
            data = port.get(count)
            if reg is not None:
                data = [reg] + data
            port.put([1 if bus.write(addr, data) else 0])


def echo(port, bus):
    while True:
        data = list(os.read(port.fd, 1024))
        sys.stderr.write(" ".join("%02X" % b for b in data) + "\n")
        sys.stderr.flush()
        port.put(data)


def main():
    args = sys.argv[1:]
    modes = {"ncd": ncd, "robot": robot, "echo": echo}
    if not args or args[0] not in modes:
        sys.exit(__doc__)
    addresses = [0x20, 0x50]
    if "--devices" in args:
        addresses = [int(a, 0) for a in args[args.index("--devices") + 1].split(",")]
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    try:
        modes[args[0]](Port(master), Bus(addresses))
    except (KeyboardInterrupt, OSError):
        pass


if __name__ == "__main__":
    main()
