/*
 * Loads tile, grid, decoration and special asset data from Unity Resources by key, trying folders
 * under ScriptableObject/ until one returns an asset of the requested type. GetData is the public
 * entry and searches every folder in turn. GetAssetData instead picks its folders from the exact
 * requested type. Both end in GetDataObject, which performs the single Resources.Load, and a null
 * result means no folder held an asset with that key and type.
 */
using UnityEngine;
using Fentaza.Dreamscapes;

public class AbstractAssetDataLoader : MonoBehaviour
{
    private const string PATH_GRID_DATA = "ScriptableObject/Grid Data/";

    private const string PATH_TILE_DATA = "ScriptableObject/Tile Data/";
    private const string PATH_COLORED_TILE_DATA = "ScriptableObject/Tile Data/!Colored Tile/";
    private const string PATH_EXPLOSIVE_DATA = "ScriptableObject/Explosive Data/";

    private const string PATH_TILE_DECORATION_DATA = "ScriptableObject/Tile Decoration/";
    private const string PATH_GRID_DECORATION_DATA = "ScriptableObject/Grid Decoration Data/";

    private const string PATH_SPECIAL_DATA = "ScriptableObject/Special Data/";


    /// <summary>
    /// Walks the folders in the order Special, Grid, Tile, Colored Tile, Explosive, Tile
    /// Decoration, Grid Decoration, Special, and stops at the first hit, so a key present in two
    /// folders resolves to the earlier one; a key found in both Tile Data and Explosive Data yields
    /// the Tile Data asset.
    /// </summary>
    public static T GetData<T>(string key) where T : AbstractAssetData, ITileData
    {
        var type = typeof(T);

        var assetData = default(T);


        if (type == typeof(AbstractAssetData) || type.IsSubclassOf(typeof(AbstractAssetData)))
        {
            assetData = GetDataObject<T>(PATH_SPECIAL_DATA, key);
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_GRID_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_TILE_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_COLORED_TILE_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_EXPLOSIVE_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_TILE_DECORATION_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_GRID_DECORATION_DATA, key);
            }
            if (assetData == null)
            {
                assetData = GetDataObject<T>(PATH_SPECIAL_DATA, key);
            }
        }

        return assetData;
    }

    /// <summary>
    /// Picks folders by exact type, so subclasses do not match: GridData, TileDecorationData and
    /// GridDecorationData each map to one folder, while TileData tries Tile, Colored Tile and
    /// Explosive in turn and returns early.
    /// </summary>
    private static T GetAssetData<T>(string key) where T : AbstractAssetData, ITileData
    {
        var type = typeof(T);
        var path = string.Empty;

        var assetData = default(T);

        if (type == typeof(GridData))
        {
            path = PATH_GRID_DATA;
        }
        if (type == typeof(TileData))
        {
            path = PATH_TILE_DATA;

            assetData = GetDataObject<T>(path, key);

            if (assetData == null)
            {
                path = PATH_COLORED_TILE_DATA;

                assetData = GetDataObject<T>(path, key);

                if (assetData == null)
                {
                    path = PATH_EXPLOSIVE_DATA;

                    assetData = GetDataObject<T>(path, key);
                }
            }


            return assetData;
        }
        if (type == typeof(TileDecorationData))
        {
            path = PATH_TILE_DECORATION_DATA;
        }
        if (type == typeof(GridDecorationData))
        {
            path = PATH_GRID_DECORATION_DATA;
        }


        assetData = GetDataObject<T>(path, key);

        return assetData;
    }

    /// <summary>
    /// Resources.Load returns null when nothing exists at path + key or the asset there is not a T,
    /// which is what lets the callers chain their fallbacks.
    /// </summary>
    private static T GetDataObject<T>(string path, string key) where T : AbstractAssetData, ITileData
    {
        return Resources.Load<T>(path + key);
    }
}
