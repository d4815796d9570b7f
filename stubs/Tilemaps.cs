// Stand-in for Unity (UnityEngine.Tilemaps): cells of unit size at the origin, each placed tile with
// its own colour.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, Color> tiles = new Dictionary<Vector3Int, Color>();
        public Vector3 cellSize => new Vector3(1, 1, 0);

        /// <summary>The bounds of the placed tiles.</summary>
        public BoundsInt cellBounds => tiles.Count == 0 ? new BoundsInt() : new BoundsInt
        {
            min = new Vector3Int(tiles.Keys.Min(p => p.x), tiles.Keys.Min(p => p.y), tiles.Keys.Min(p => p.z)),
            max = new Vector3Int(tiles.Keys.Max(p => p.x) + 1, tiles.Keys.Max(p => p.y) + 1, tiles.Keys.Max(p => p.z) + 1),
        };

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position);
            else tiles[position] = Color.white;
        }

        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public Color GetColor(Vector3Int position) => tiles.TryGetValue(position, out Color c) ? c : Color.white;

        public void SetColor(Vector3Int position, Color color)
        {
            if (tiles.ContainsKey(position)) tiles[position] = color;
        }

        /// <summary>With a cell depth of 0 every point lies in layer 0.</summary>
        public Vector3Int WorldToCell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);
        public Vector3 CellToWorld(Vector3Int c) => new Vector3(c.x, c.y, 0);
        public Vector3 GetCellCenterWorld(Vector3Int c) => CellToWorld(c) + cellSize / 2f;
    }
}
