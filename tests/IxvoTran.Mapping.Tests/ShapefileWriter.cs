using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IxvoTran.Mapping.Tests
{
	/// <summary>
	/// Writes small ESRI shapefiles (.shp) and dBase tables (.dbf) for the tests.
	/// </summary>
	static class ShapefileWriter
	{
		public static byte[] PointRecord(double x, double y)
		{
			return Record(w => { w.Write(1); w.Write(x); w.Write(y); });
		}

		/// <summary>
		/// A polyline (3), polygon (5) or their M (23, 25) kind; each part is x,y pairs.
		/// </summary>
		public static byte[] PolyRecord(int type, params double[][] parts)
		{
			double[] xs = parts.SelectMany(p => p.Where((v, i) => i % 2 == 0)).ToArray();
			double[] ys = parts.SelectMany(p => p.Where((v, i) => i % 2 == 1)).ToArray();
			return Record(w =>
			{
				w.Write(type);
				w.Write(xs.Min()); w.Write(ys.Min()); w.Write(xs.Max()); w.Write(ys.Max());
				w.Write(parts.Length);
				w.Write(xs.Length);
				int start = 0;
				foreach (double[] part in parts) { w.Write(start); start += part.Length / 2; }
				foreach (double v in parts.SelectMany(p => p)) w.Write(v);
				if (type == 23 || type == 25)
				{
					w.Write(0.0); w.Write(9.0);
					for (int i = 0; i < xs.Length; i++) w.Write((double)i);
				}
			});
		}

		public static byte[] Record(Action<BinaryWriter> write)
		{
			MemoryStream stream = new MemoryStream();
			write(new BinaryWriter(stream));
			return stream.ToArray();
		}

		/// <summary>
		/// The main file: header with the given box, then the records numbered from 1.
		/// </summary>
		public static void WriteShp(string path, double[] box, params byte[][] records)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				WriteBig(w, 9994);
				w.Write(new byte[20]);
				WriteBig(w, (100 + records.Sum(r => 8 + r.Length)) / 2);
				w.Write(1000);
				w.Write(BitConverter.ToInt32(records[0], 0));
				foreach (double v in box) w.Write(v);
				w.Write(new byte[32]);
				for (int i = 0; i < records.Length; i++)
				{
					WriteBig(w, i + 1);
					WriteBig(w, records[i].Length / 2);
					w.Write(records[i]);
				}
			}
		}

		/// <summary>
		/// A dBase III table; columns are "NAME:C:10" style (name, type letter, width).
		/// </summary>
		public static void WriteDbf(string path, string[] columns, params string[][] rows)
		{
			string[][] cols = columns.Select(c => c.Split(':')).ToArray();
			int rowLength = 1 + cols.Sum(c => int.Parse(c[2]));
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write((byte)3); w.Write(new byte[] { 124, 1, 1 });
				w.Write(rows.Length);
				w.Write((short)(33 + 32 * cols.Length));
				w.Write((short)rowLength);
				w.Write(new byte[20]);
				foreach (string[] c in cols)
				{
					w.Write(Encoding.ASCII.GetBytes(c[0].PadRight(11, '\0')));
					w.Write((byte)c[1][0]);
					w.Write(0);
					w.Write((byte)int.Parse(c[2])); w.Write((byte)0);
					w.Write(new byte[14]);
				}
				w.Write((byte)0x0D);
				foreach (string[] row in rows)
				{
					w.Write((byte)' ');
					for (int i = 0; i < cols.Length; i++)
					{
						int width = int.Parse(cols[i][2]);
						w.Write(Encoding.ASCII.GetBytes(cols[i][1] == "C" ? row[i].PadRight(width) : row[i].PadLeft(width)));
					}
				}
			}
		}

		static void WriteBig(BinaryWriter w, int value)
		{
			w.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
		}
	}
}
