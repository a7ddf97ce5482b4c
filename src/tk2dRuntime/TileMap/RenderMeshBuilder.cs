/*
 * Turns tile map chunk data into Unity meshes. Build walks every non-empty layer chunk by chunk.
 * It skips a chunk whose sprite and color data are both clean unless forced, clears the old mesh
 * and calls BuildForChunk. BuildForChunk visits the chunk's tiles in the order set by the map's
 * sort method. It appends each tile sprite's vertices, colors and UVs to shared lists and its
 * indices to one list per material. It then writes these into the chunk mesh, with one submesh for
 * each material that has triangles.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace tk2dRuntime.TileMap
{
	public static class RenderMeshBuilder
	{
		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, 
			ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
		{
			List<Vector3> pos = new List<Vector3>();
			List<Color> col = new List<Color>();
			List<Vector2> uv = new List<Vector2>();
			List<Vector2> uv2 = new List<Vector2>();
			
			int[] spriteIds = chunk.spriteIds;
			
			Vector3 tileSize = tileMap.data.tileSize;
			int numDefinitions = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
			
			UnityEngine.Object[] tilePrefabs = tileMap.data.tilePrefabs;
			
			tk2dSpriteDefinition firstDef = tileMap.SpriteCollectionInst.FirstValidDefinition;
			bool createNormals = firstDef != null && firstDef.normals != null && firstDef.normals.Length > 0;	
		
			bool createUv2 = tileMap.data.generateUv2;
			
			tk2dTileMapData.ColorMode colorMode = tileMap.data.colorMode;
			// Colour given to every vertex when corner colours are not used: the channel's
			// clearColor when colour was requested and a channel exists, otherwise white; it is
			// read before useColor may be switched off below.
			Color32 clearColor = (Color32)(useColor == true && tileMap.ColorChannel != null ? tileMap.ColorChannel.clearColor : Color.white);
			if (colorChunk == null || colorChunk.colors.Length == 0)
				useColor = false; // not set up

			
			int startX = 0, loopX = 0, incX = 0;
			int startY = 0, loopY = 0, incY = 0;
			
			// Gives, per axis, a start, an end and a step; the loops compare with != so the step
			// must land exactly on the end value.
			BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, 
				tileMap.partitionSizeX, tileMap.partitionSizeY, 
				out startX, out loopX, out incX,
				out startY, out loopY, out incY);

			float tileOffsetX = 0.0f;
			float tileOffsetY = 0.0f;
			tileMap.data.GetTileOffset(out tileOffsetX, out tileOffsetY);
			
			// One index list per collection material, picked by def.materialId, so each material
			// can become its own submesh.
			List<int>[] indices = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
			for (int i = 0; i < indices.Length; ++i)
			{
				indices[i] = new List<int>();
			}
			
			// Colours sit on tile corners, so each row has one more entry than tiles; with
			// partitionSizeX 32, tile (2,1) reads corners 35, 36, 68 and 69.
			int rawTileColCount = tileMap.partitionSizeX + 1;

			for (int y = startY; y != loopY; y += incY)
			{
				// Rows whose absolute index baseY + y is odd shift by tileOffsetX tiles, even rows
				// by none, so the stagger stays consistent across chunk borders.
				float xOffset = ((baseY + y) & 1) * tileOffsetX;
				
				for (int x = startX; x != loopX; x += incX)
				{
					// Row-major, partitionSizeX per row; the raw value holds the tile index plus
					// flip and rotate flags.
					int rawTile = spriteIds[y * tileMap.partitionSizeX + x];
					int tile = BuilderUtil.GetTileFromRawTile(rawTile);
					bool tileFlipX = BuilderUtil.IsRawTileFlagSet(rawTile, tk2dTileFlags.FlipX);
					bool tileFlipY = BuilderUtil.IsRawTileFlagSet(rawTile, tk2dTileFlags.FlipY);
					bool tileRot90 = BuilderUtil.IsRawTileFlagSet(rawTile, tk2dTileFlags.Rot90);

					// Add offset to position for odd rows
					Vector3 pAdjust = new Vector3(tileSize.x * (x + xOffset), tileSize.y * y, 0.0f);
					// Empty cells and ids past the collection produce no geometry.
					if (tile < 0 || tile >= numDefinitions) 
					{
						continue;
					}
					
					// When prefabs are skipped, tiles with a prefab assigned are left out of the
					// mesh.
					if (skipPrefabs == true && tilePrefabs[tile])
					{
						continue;
					}
					
					tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[tile];
					
					// Offsets this sprite's local indices into the chunk's shared vertex list.
					int baseVertex = pos.Count;
					for (int ctr = 0; ctr < def.positions.Length; ++ctr)
					{
						Vector3 pTile = BuilderUtil.ApplySpriteVertexTileFlags(tileMap, def, def.positions[ctr],
							tileFlipX, tileFlipY, tileRot90);

						if (useColor && colorChunk != null)
						{
			                Color c1 = (Color)colorChunk.colors[y * rawTileColCount + x];
			                Color c2 = (Color)colorChunk.colors[y * rawTileColCount + x + 1];
			                Color c3 = (Color)colorChunk.colors[(y + 1) * rawTileColCount + x];
			                Color c4 = (Color)colorChunk.colors[(y + 1) * rawTileColCount + (x + 1)];
							switch (colorMode)
							{
							case tk2dTileMapData.ColorMode.Interpolate:
								Vector3 pos2 = pTile - def.untrimmedBoundsData[0]; // half tile offset relative to trimmed tile graphic
								Vector3 unitPos2 = pos2 + tileMap.data.tileSize * 0.5f; // half tile offset relative to grid
								// Example: tileSize (1,1), untrimmedBoundsData[0] zero, vertex at
								// (-0.5,0.5) gives unitPos2 (0,1), so u = 0, v = 1 and the colour
								// is c3.
								float u = Mathf.Clamp01(unitPos2.x / tileMap.data.tileSize.x);
								float v = Mathf.Clamp01(unitPos2.y / tileMap.data.tileSize.y);
			                    Color interpColour = Color.Lerp(Color.Lerp(c1, c2, u), Color.Lerp(c3, c4, u), v);
								col.Add(interpColour);
								break;
							case tk2dTileMapData.ColorMode.Solid:
								// Solid mode paints the whole tile with the corner colour at (x,
								// y).
								col.Add(c1);
								break;
							}
						}
						else
						{
							col.Add(clearColor);
						}
						
						if (createUv2)
						{
							// uv2 must keep one entry per vertex, so sprites without normalized
							// UVs are padded with zero.
							if (def.normalizedUvs.Length == 0)
							{
								uv2.Add(Vector2.zero);
							}
							else
							{
								uv2.Add(def.normalizedUvs[ctr]);
							}
						}						
						pos.Add(pAdjust + pTile);
						uv.Add(def.uvs[ctr]);
					}
					
					// Flipping exactly one axis mirrors the winding; reversing the whole index
					// list reverses each triangle, and flipping both axes cancels out.
					bool inv = false;
					if (tileFlipX) inv = !inv;
					if (tileFlipY) inv = !inv;
					System.Collections.Generic.List<int> currIndicie = indices[def.materialId];
					for (int ctr = 0; ctr < def.indices.Length; ++ctr)
					{
						int idx = inv?(def.indices.Length - 1 - ctr):ctr;
						currIndicie.Add(baseVertex + def.indices[idx]);
					}
				}
			}

			
			if (chunk.mesh == null)
			{
				chunk.mesh = tk2dUtil.CreateMesh();
			}
			// Clearing first drops old triangles that could point past the new, shorter vertex
			// array.
			chunk.mesh.Clear();
			chunk.mesh.vertices = pos.ToArray();
			chunk.mesh.uv = uv.ToArray();
			if (createUv2)
			{
				chunk.mesh.uv2 = uv2.ToArray();
			}
			chunk.mesh.colors = col.ToArray();
			
			List<Material> usedMaterials = new List<Material>();
			// mid follows the material index alongside the loop, and only lists with triangles add
			// a material, so renderer materials line up with the submesh order set below.
			int mid = 0;
			int usedMaterialCount = 0;
			foreach (System.Collections.Generic.List<int> subIndices in indices)
			{
				// Not all materials are used in all chunks of a tilemap, so make sure the unused
				// ones are ignored
				if (subIndices.Count > 0)
				{
					usedMaterials.Add(tileMap.SpriteCollectionInst.materialInsts[mid]);
					++usedMaterialCount;
				}
				++mid;
			}
			// With no triangles at all, subMeshCount and renderer materials are left unchanged.
			if (usedMaterialCount > 0)
			{
				chunk.mesh.subMeshCount = usedMaterialCount;
				chunk.gameObject.GetComponent<Renderer>().materials = usedMaterials.ToArray();
				int sub = 0;
				foreach (System.Collections.Generic.List<int> subIndices in indices)
				{
					if (subIndices.Count > 0)
					{
						chunk.mesh.SetTriangles(subIndices.ToArray(), sub);
						++sub;
					}
				}
			}
			
			chunk.mesh.RecalculateBounds();
			
			// Normals are only built when the collection's first valid definition carries normals.
			if ( createNormals )
			{
				chunk.mesh.RecalculateNormals();
				// We do not create tangents as they are not required for
				// tiled sprites...
			}
			MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
			meshFilter.sharedMesh = chunk.mesh;
		}
		
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
		{
			bool skipPrefabs = !editMode;
			bool useColor = !forceBuild;
			int numLayers = tileMap.data.NumLayers;
			for (int layer = 0; layer < numLayers; ++layer)
			{
				Layer layerInstance = tileMap.Layers[layer];
				if (layerInstance.IsEmpty) 
					continue;

				LayerInfo layerInfo = tileMap.data.Layers[layer];
				// Per-corner colour needs both a non-empty colour channel and the layer's own
				// useColor setting.
				bool layerUseColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor;
				bool useSortingLayer = tileMap.data.useSortingLayers;
				for (int y = 0; y < layerInstance.numRows; ++y)
				{
					// First absolute tile row of this chunk, passed on so odd-row offsets match
					// across chunks.
					int baseY = y * layerInstance.divY;
					for (int x = 0; x < layerInstance.numColumns; ++x)
					{
						int baseX = x * layerInstance.divX;
						
						SpriteChunk chunk = layerInstance.GetChunk(x, y);
						ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(x, y);
						bool colorChunkDirty = colorChunk != null && colorChunk.Dirty;
						
						// Don't build mesh if chunk is not dirty, and we already have a mesh
						if (forceBuild == false && colorChunkDirty == false && chunk.Dirty == false)
						{
							continue;
						}
						
						// Cleared before the empty check, so a chunk emptied since the last build
						// loses its old geometry.
						if (chunk.mesh) chunk.mesh.Clear();
						
						if (chunk.IsEmpty)
						{
							continue; // Early out
						}
						
						// Same as editMode || !skipMeshGeneration: at runtime, flagged layers are
						// cleared above but never rebuilt.
						if (editMode || (!editMode && !layerInfo.skipMeshGeneration))
						{
							BuildForChunk(tileMap, chunk, colorChunk, layerUseColor, skipPrefabs, baseX, baseY);
							
							if (chunk.gameObject != null && useSortingLayer)
							{
								Renderer renderer = chunk.gameObject.GetComponent<Renderer>();
								if (renderer != null)
								{
									renderer.sortingLayerName = layerInfo.sortingLayerName;
									renderer.sortingOrder = layerInfo.sortingOrder;
								}
							}
						}
						
						if (chunk.mesh)
						{
							tileMap.TouchMesh(chunk.mesh);
						}
					}
				}
			}
		}
	}
}
