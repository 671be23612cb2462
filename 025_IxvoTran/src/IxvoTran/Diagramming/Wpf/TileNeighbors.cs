/*
 * Holds four lists of tiles named after the sides of a tile, used by Tile both as its neighbour
 * lists and as its facade. The one-tile constructor puts that same tile in all four lists, which
 * is how a leaf's facade is built. All() joins the lists in Left, Top, Right, Bottom order and
 * keeps repeats, so a tile on several sides appears several times.
 */
using System.Collections.Generic;
using A;

namespace IxvoTran.Diagramming.Wpf
{
    internal class TileNeighbors
    {
        internal TileNeighbors() 
        {            
            Left = new List<Tile>();
            Top = new List<Tile>();
            Right = new List<Tile>();
            Bottom = new List<Tile>();
        }

        internal TileNeighbors(Tile tile) : this()
        {
            Left.Add(tile);
            Top.Add(tile);
            Right.Add(tile);
            Bottom.Add(tile);
        }

        public List<Tile> All()
        {
            var l = new List<Tile>();
            l.AddRange(Left);
            l.AddRange(Top);
            l.AddRange(Right);
            l.AddRange(Bottom);
            return l;
        }

        public override string ToString()
        {
            return DXA.U(31493) + FormatTiles(Left) + 
                DXA.U(31498) + FormatTiles(Top) + 
                DXA.U(31507) + FormatTiles(Right) + 
                DXA.U(31516) + FormatTiles(Bottom) + DXA.U(4013);
        }

        /// <summary>
        /// Joins each tile's id with the DXA.U(25025) text after every entry, so the last entry is
        /// followed by it too; an empty list gives "".
        /// </summary>
        private string FormatTiles(List<Tile> tiles)
        {
            string result = "";
            foreach (Tile t in tiles)
                result += t.ToString() + DXA.U(25025);

            return result;
        }

        internal List<Tile> Left;
        internal List<Tile> Top;
        internal List<Tile> Right;
        internal List<Tile> Bottom;
    }
}
