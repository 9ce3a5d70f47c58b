#!/usr/bin/env python3
# Writes each <Name>.bytes beside its <Name>.tsv in Util.DataSerializer's format (little-endian):
# an int32 row count, then each row's fields in column order. Line 1 of a .tsv names the columns,
# line 2 gives their types: int, float, bool (0 or 1), string, or an enum of src/ (cell = member name).
import glob, os, re, struct

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.join(HERE, '..', '..', 'src')

def read_enums():
    enums = {}
    for path in glob.glob(os.path.join(SRC, '**', '*.cs'), recursive=True):
        text = re.sub(r'//[^\n]*|/\*.*?\*/', '', open(path, encoding='utf-8-sig').read(), flags=re.S)
        for name, body in re.findall(r'\benum\s+(\w+)\s*\{(.*?)\}', text, re.S):
            members, value = {}, -1
            for item in filter(None, (m.strip() for m in body.split(','))):
                member, _, number = (s.strip() for s in item.partition('='))
                value = int(number) if number else value + 1
                members[member] = value
            enums.setdefault(name, members)
    return enums

def pack(kind, cell, enums):
    if kind == 'int':
        return struct.pack('<i', int(cell))
    if kind == 'float':
        return struct.pack('<f', float(cell))
    if kind == 'bool':
        return struct.pack('<?', cell == '1')
    if kind == 'string':
        data = cell.encode('utf-8')
        return struct.pack('<h', len(data)) + data
    return struct.pack('<i', enums[kind][cell])

def main():
    enums = read_enums()
    for path in sorted(glob.glob(os.path.join(HERE, '*.tsv'))):
        lines = open(path, encoding='utf-8').read().splitlines()
        names, kinds = lines[0].split('\t'), lines[1].split('\t')
        rows = [line.split('\t') for line in lines[2:]]
        out = bytearray(struct.pack('<i', len(rows)))
        for number, row in enumerate(rows, 3):
            if len(row) != len(names):
                raise SystemExit('%s line %d: %d cells, %d columns' % (path, number, len(row), len(names)))
            for kind, cell in zip(kinds, row):
                out += pack(kind, cell, enums)
        open(path[:-4] + '.bytes', 'wb').write(out)
        print('%s: %d rows' % (os.path.basename(path)[:-4], len(rows)))

main()
