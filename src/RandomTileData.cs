using System;
using System.Runtime.Serialization;
using Fentaza.Dreamscapes;

/// <summary>
/// A tile kind a level draws from. Limit is how many more may be made; -1 is no limit.
/// Level data names the tile by TileDataName.
/// </summary>
[Serializable]
[DataContract]
public class RandomTileData {
	public TileData TileData;

	[DataMember]
	public int Limit;

	[DataMember]
	public bool SugarRushOnly;

	[DataMember]
	public string TileDataName {
		get { return TileData != null ? TileData.name : null; }
		set { TileData = TileDataCenter.Instance.GetData<TileData>(value, false); }
	}
}
