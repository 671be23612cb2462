#!/usr/bin/env python3
"""Writes the example's small ESRI shapefiles (.shp with a dBase .dbf table) into this folder:
regions (polygons), rivers (polylines) and towns (points), each with a NAME column."""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))


def poly(kind, parts):
    pts = [p for part in parts for p in part]
    xs, ys = [p[0] for p in pts], [p[1] for p in pts]
    rec = struct.pack('<i4d2i', kind, min(xs), min(ys), max(xs), max(ys), len(parts), len(pts))
    start = 0
    for part in parts:
        rec += struct.pack('<i', start)
        start += len(part)
    return rec + b''.join(struct.pack('<2d', x, y) for x, y in pts)


def point(x, y):
    return struct.pack('<i2d', 1, x, y)


def write_shp(name, kind, records, box):
    length = 100 + sum(8 + len(r) for r in records)
    with open(os.path.join(HERE, name + '.shp'), 'wb') as f:
        f.write(struct.pack('>i20xi', 9994, length // 2))
        f.write(struct.pack('<2i4d32x', 1000, kind, *box))
        for i, r in enumerate(records):
            f.write(struct.pack('>2i', i + 1, len(r) // 2) + r)


def write_dbf(name, columns, rows):
    row_length = 1 + sum(width for _, _, width in columns)
    with open(os.path.join(HERE, name + '.dbf'), 'wb') as f:
        f.write(struct.pack('<4BiHH20x', 3, 126, 1, 1, len(rows), 33 + 32 * len(columns), row_length))
        for col, kind, width in columns:
            f.write(struct.pack('<11sc4xBB14x', col.encode(), kind.encode(), width, 0))
        f.write(b'\r')
        for row in rows:
            f.write(b' ')
            for (col, kind, width), value in zip(columns, row):
                text = str(value)
                f.write((text.ljust(width) if kind == 'C' else text.rjust(width)).encode())
        f.write(b'\x1a')


BOX = (0.0, 0.0, 100.0, 60.0)
write_shp('regions', 5, [
    poly(5, [[(0, 0), (0, 60), (40, 60), (45, 30), (40, 0), (0, 0)]]),
    poly(5, [[(40, 0), (45, 30), (40, 60), (100, 60), (100, 30), (70, 0), (40, 0)]]),
    poly(5, [[(70, 0), (100, 30), (100, 0), (70, 0)]]),
], BOX)
write_dbf('regions', [('NAME', 'C', 12), ('AREA', 'N', 6)],
          [('Westmark', 2550), ('Eastmark', 3000), ('Southcape', 450)])
write_shp('rivers', 3, [
    poly(3, [[(5, 55), (20, 40), (30, 35), (50, 20), (80, 10)]]),
    poly(3, [[(60, 55), (62, 40), (50, 20)]]),
], BOX)
write_dbf('rivers', [('NAME', 'C', 12)], [('Long River',), ('North Brook',)])
write_shp('towns', 1, [point(20, 40), point(50, 20), point(75, 45), point(90, 8)], BOX)
write_dbf('towns', [('NAME', 'C', 12), ('PEOPLE', 'N', 7)],
          [('Aberton', 12000), ('Confluence', 54000), ('Highfield', 8000), ('Capeport', 21000)])
