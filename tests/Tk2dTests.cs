/*
 * Builds small tk2d tile maps by hand, runs RenderMeshBuilder on them and checks the chunk mesh's
 * vertices, UVs, colours, submeshes and renderer settings, then exercises the demo coin, follow
 * camera and drop-down item components. Map resets the host and wires one 2x2 chunk with a 3x3
 * colour grid and three sprite definitions, and Built reads back the mesh the builder stored on
 * that chunk. Because each test makes its own map, raw tiles, prefab slots, dirty flags and colour
 * mode can be changed before the build call.
 */
using tk2dRuntime.TileMap;
using UnityEngine;
using Xunit;

public class Tk2dTests
{
	private static readonly Material Stone = new Material("stone");

	private static readonly Material Grass = new Material("grass");

	/// <summary>
	/// One 2x2 chunk of raw tiles over three one-unit sprites (stone, grass, stone), with a colour
	/// channel whose first corner is red.
	/// </summary>
	private static tk2dTileMap Map(params int[] rawTiles)
	{
		Host.Reset();
		GameObject chunkObject = new GameObject("Chunk");
		chunkObject.AddComponent<MeshFilter>();
		chunkObject.AddComponent<MeshRenderer>();
		// Nine colours cover the 3x3 corner grid of a 2x2 tile chunk; corner 0 is red, the rest
		// white.
		Color32[] colors = new Color32[9];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = i == 0 ? new Color32(255, 0, 0, 255) : new Color32(255, 255, 255, 255);
		}
		tk2dTileMap map = new GameObject("Map").AddComponent<tk2dTileMap>();
		map.partitionSizeX = map.partitionSizeY = 2;
		map.data = new tk2dTileMapData { tilePrefabs = new Object[3], Layers = new[] { new LayerInfo { sortingLayerName = "Tiles", sortingOrder = 3 } }, useSortingLayers = true };
		// Sprites 0 and 2 use material 0 (stone) and sprite 1 uses material 1 (grass), giving
		// valid sprite ids 0 to 2.
		map.SpriteCollectionInst = new tk2dSpriteCollectionData { spriteDefinitions = new[] { Sprite(0), Sprite(1), Sprite(0) }, materials = new[] { Stone, Grass }, materialInsts = new[] { Stone, Grass } };
		map.Layers = new[] { new Layer { numRows = 1, numColumns = 1, divX = 2, divY = 2, chunks = new[] { new SpriteChunk { spriteIds = rawTiles, gameObject = chunkObject, Dirty = true } } } };
		map.ColorChannel = new ColorChannel { numColumns = 1, chunks = new[] { new ColorChunk { colors = colors } } };
		return map;
	}

	private static tk2dSpriteDefinition Sprite(int materialId) => new tk2dSpriteDefinition
	{
		positions = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) },
		uvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
		indices = new[] { 0, 2, 1, 1, 2, 3 },
		materialId = materialId,
		untrimmedBoundsData = new[] { Vector3.zero, new Vector3(1f, 1f, 0f) }
	};

	private static Mesh Built(tk2dTileMap map) => map.Layers[0].chunks[0].mesh;

	[Fact]
	public void ChunkMeshHasATileQuadPerSpriteAndASubmeshPerUsedMaterial()
	{
		// Tile -1 is empty and 7 is past the three sprites, so only two quads with eight vertices
		// are expected.
		tk2dTileMap map = Map(0, 1 | (int)tk2dTileFlags.FlipX, -1, 7);
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: false);
		Mesh mesh = Built(map);
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(new Vector3(-0.5f, -0.5f), mesh.vertices[0]);
		// Vertex 4 starts the flipped grass tile one unit right: its -0.5 corner mirrors to 0.5
		// and shifts to 1.5.
		Assert.Equal(new Vector3(1.5f, -0.5f), mesh.vertices[4]);
		Assert.Equal(new Vector2(1f, 1f), mesh.uv[7]);
		Assert.Equal(1f, mesh.colors[0].r);
		Assert.Equal(0f, mesh.colors[0].g);
		Assert.Equal(2, mesh.subMeshCount);
		Assert.Equal(new[] { 0, 2, 1, 1, 2, 3 }, mesh.GetTriangles(0));
		// The flipped tile's indices 0,2,1,1,2,3 are offset by 4 and reversed, so the winding
		// flips with the mirror.
		Assert.Equal(new[] { 7, 6, 5, 5, 6, 4 }, mesh.GetTriangles(1));
		Renderer renderer = map.Layers[0].chunks[0].gameObject.GetComponent<Renderer>();
		Assert.Equal(new[] { Stone, Grass }, renderer.materials);
		Assert.Equal("Tiles", renderer.sortingLayerName);
		Assert.Equal(3, renderer.sortingOrder);
		Assert.Same(mesh, renderer.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void PrefabTilesAreSkippedInPlayAndKeptInEditMode()
	{
		tk2dTileMap map = Map(0, 1, -1, -1);
		// Giving tile 0 a prefab drops its quad in play, leaving 4 vertices, while the forced
		// edit-mode build keeps both tiles for 8.
		map.data.tilePrefabs[0] = Host.Prefab(new GameObject("Crate"));
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: false);
		Assert.Equal(4, Built(map).vertices.Length);
		RenderMeshBuilder.Build(map, editMode: true, forceBuild: true);
		Assert.Equal(8, Built(map).vertices.Length);
	}

	[Fact]
	public void ColourIsInterpolatedAcrossTheTileOrSolid()
	{
		tk2dTileMap map = Map(0, -1, -1, -1);
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: true);
		// Vertex 3 is tile 0's top-right corner, white in the grid, so interpolation gives it
		// green 1.
		Assert.Equal(1f, Built(map).colors[3].g);
		map.data.colorMode = tk2dTileMapData.ColorMode.Solid;
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: true);
		// In solid mode every vertex takes the red of the tile's first corner, so green is 0
		// throughout.
		Assert.All(Built(map).colors, color => Assert.Equal(0f, color.g));
	}

	[Fact]
	public void CleanChunkIsNotRebuiltUnlessForced()
	{
		tk2dTileMap map = Map(0, -1, -1, -1);
		// A clean chunk without forceBuild gets no mesh at all; forcing builds its single quad.
		map.Layers[0].chunks[0].Dirty = false;
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: false);
		Assert.Null(Built(map));
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: true);
		Assert.Equal(4, Built(map).vertices.Length);
	}

	[Fact]
	public void SkipMeshGenerationLeavesTheMeshEmptyInPlay()
	{
		tk2dTileMap map = Map(0, -1, -1, -1);
		// The edit-mode build runs first, and the play-mode build must still leave the mesh
		// without vertices.
		map.data.Layers[0].skipMeshGeneration = true;
		RenderMeshBuilder.Build(map, editMode: true, forceBuild: true);
		RenderMeshBuilder.Build(map, editMode: false, forceBuild: true);
		Assert.Empty(Built(map).vertices);
	}

	[Fact]
	public void CoinAnimatesOnlyWhileVisible()
	{
		Host.Reset();
		GameObject coin = new GameObject("Coin");
		tk2dSpriteAnimator animator = coin.AddComponent<tk2dSpriteAnimator>();
		coin.AddComponent<tk2dTileMapDemoCoin>().animator = animator;
		// This coin has no animator; after a frame it must disable itself and log an error.
		tk2dTileMapDemoCoin bare = new GameObject("Bare").AddComponent<tk2dTileMapDemoCoin>();
		Host.Frame();
		Assert.False(animator.enabled);
		coin.SendMessage("OnBecameVisible");
		Assert.True(animator.enabled);
		coin.SendMessage("OnBecameInvisible");
		Assert.False(animator.enabled);
		Assert.False(bare.enabled);
		Assert.Contains("Error: Coin - Assign animator in the inspector before proceeding.", Host.Log);
	}

	[Fact]
	public void FollowCamFollowsThenZoomsAndPans()
	{
		Host.Reset();
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		tk2dTileMapDemoFollowCam follow = camera.AddComponent<tk2dTileMapDemoFollowCam>();
		follow.cam = camera.AddComponent<tk2dCamera>();
		follow.minZoomX = -100f;
		follow.maxZoomX = 100f;
		follow.target = new GameObject("Target").transform;
		follow.target.position = new Vector3(3f, 4f, 0f);
		Host.Frame();
		// The first frame snaps to the target's x and y while keeping the camera's z of -10.
		Assert.Equal(new Vector3(3f, 4f, -10f), camera.transform.position);
		// Zooming out runs until ZoomFactor reaches 0.01 and pans past x 50; zooming in returns it
		// to 0.2 and pans below -50.
		follow.zoomout();
		Host.Run(5.8f);
		Assert.Equal(0.01f, follow.cam.ZoomFactor);
		Assert.True(camera.transform.position.x > 50f);
		Host.Run(1f);
		follow.zoomin();
		Host.Run(3.4f);
		Assert.Equal(0.2f, follow.cam.ZoomFactor);
		Assert.True(camera.transform.position.x < -50f);
	}

	[Fact]
	public void DropDownItemRaisesSelectionWhileEnabledAndCommitsItsLabel()
	{
		Host.Reset();
		GameObject entry = new GameObject("Entry");
		tk2dUIDropDownItem item = entry.AddComponent<tk2dUIDropDownItem>();
		item.uiItem = entry.AddComponent<tk2dUIItem>();
		item.label = entry.AddComponent<tk2dTextMesh>();
		tk2dUIDropDownItem selected = null;
		item.OnItemSelected += chosen => selected = chosen;
		Host.Frame();
		item.uiItem.SimulateClick();
		Assert.Same(item, selected);
		selected = null;
		// A disabled item must not raise OnItemSelected even when its uiItem is clicked.
		item.enabled = false;
		item.uiItem.SimulateClick();
		Assert.Null(selected);
		item.LabelText = "Hard";
		Assert.Equal("Hard", item.label.shownText);
	}
}
