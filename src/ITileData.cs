/// <summary>
/// Asset data that AbstractAssetDataLoader can look up by key.
/// </summary>
public interface ITileData
{
}
