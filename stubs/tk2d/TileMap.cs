// Small working replacement of the 2D Toolkit tile map types that RenderMeshBuilder reads, not 2D
// Toolkit itself: plain data the scene fills in, and BuilderUtil doing the tile work (loop order for
// each sort method, tile id and flags from a raw tile, flips and the quarter turn).
using System.Linq;
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>
/// The flag bits above a raw tile's id; a raw tile of -1 is empty.
/// </summary>
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 0x01000000,
	FlipY = 0x02000000,
	Rot90 = 0x04000000
}

public class tk2dSpriteDefinition
{
	public Vector3[] positions;

	public Vector3[] normals = new Vector3[0];

	public Vector2[] uvs;

	public Vector2[] normalizedUvs = new Vector2[0];

	public int[] indices;

	public int materialId;

	/// <summary>
	/// The centre, then the size, of the sprite's untrimmed bounds: the tile's centre in sprite space.
	/// </summary>
	public Vector3[] untrimmedBoundsData;
}

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions;

	public Material[] materials;

	public Material[] materialInsts;

	public tk2dSpriteDefinition FirstValidDefinition => spriteDefinitions.FirstOrDefault(d => d.positions.Length > 0);
}

public class LayerInfo
{
	public bool useColor = true;

	public bool skipMeshGeneration;

	public string sortingLayerName = "Default";

	public int sortingOrder;
}

public class tk2dTileMapData
{
	public enum ColorMode
	{
		Interpolate,
		Solid
	}

	public enum SortMethod
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight
	}

	public enum TileType
	{
		Rectangular,
		Isometric
	}

	public Vector3 tileSize = new Vector3(1f, 1f, 0f);

	public Object[] tilePrefabs;

	public bool generateUv2;

	public ColorMode colorMode;

	public SortMethod sortMethod;

	public TileType tileType;

	public LayerInfo[] Layers;

	public bool useSortingLayers;

	public int NumLayers => Layers.Length;

	/// <summary>
	/// Isometric maps shift odd rows by half a tile in x.
	/// </summary>
	public void GetTileOffset(out float x, out float y)
	{
		x = tileType == TileType.Isometric ? 0.5f : 0f;
		y = 0f;
	}
}

public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data;

	public tk2dSpriteCollectionData SpriteCollectionInst;

	public ColorChannel ColorChannel;

	public Layer[] Layers;

	public int partitionSizeX = 32;

	public int partitionSizeY = 32;

	/// <summary>
	/// Marks a mesh as changed for the editor; at run time there is nothing to do.
	/// </summary>
	public void TouchMesh(Mesh mesh)
	{
	}
}

public static class tk2dUtil
{
	public static Mesh CreateMesh() => new Mesh();
}

namespace tk2dRuntime.TileMap
{
	public class SpriteChunk
	{
		public int[] spriteIds;

		public Mesh mesh;

		public GameObject gameObject;

		public bool Dirty;

		public bool IsEmpty => spriteIds.All(raw => BuilderUtil.GetTileFromRawTile(raw) < 0);
	}

	public class Layer
	{
		public int numRows;

		public int numColumns;

		public int divX;

		public int divY;

		public SpriteChunk[] chunks;

		public bool IsEmpty => chunks.All(c => c.IsEmpty);

		public SpriteChunk GetChunk(int x, int y) => chunks[y * numColumns + x];
	}

	public class ColorChunk
	{
		public Color32[] colors;

		public bool Dirty;
	}

	public class ColorChannel
	{
		public Color clearColor = Color.white;

		public int numColumns;

		public ColorChunk[] chunks = new ColorChunk[0];

		public bool IsEmpty => chunks.Length == 0;

		public ColorChunk GetChunk(int x, int y) => IsEmpty ? null : chunks[y * numColumns + x];
	}

	public static class BuilderUtil
	{
		/// <summary>
		/// The sort method names the corner the tiles are laid from: loops run from there across
		/// the partition.
		/// </summary>
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int startX, out int endX, out int stepX, out int startY, out int endY, out int stepY)
		{
			bool right = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			bool top = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			startX = right ? w - 1 : 0;
			endX = right ? -1 : w;
			stepX = right ? -1 : 1;
			startY = top ? h - 1 : 0;
			endY = top ? -1 : h;
			stepY = top ? -1 : 1;
		}

		public static int GetTileFromRawTile(int rawTile) => rawTile == -1 ? -1 : rawTile & 0x00FFFFFF;

		public static bool IsRawTileFlagSet(int rawTile, tk2dTileFlags flag) => rawTile != -1 && (rawTile & (int)flag) != 0;

		/// <summary>
		/// Turns the vertex a quarter clockwise about the tile's centre, then mirrors it there.
		/// </summary>
		public static Vector3 ApplySpriteVertexTileFlags(tk2dTileMap tileMap, tk2dSpriteDefinition spriteDef, Vector3 pos, bool flipH, bool flipV, bool rot90)
		{
			Vector3 centre = spriteDef.untrimmedBoundsData[0];
			Vector3 offset = pos - centre;
			if (rot90)
			{
				offset = new Vector3(offset.y, 0f - offset.x, offset.z);
			}
			return centre + new Vector3(flipH ? 0f - offset.x : offset.x, flipV ? 0f - offset.y : offset.y, offset.z);
		}
	}
}
