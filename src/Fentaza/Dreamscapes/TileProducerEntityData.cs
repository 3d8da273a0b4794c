/*
 * Serializable data for a tile producer on the board. It holds a fill type and a hit-point count,
 * and it finds its producer definition by name through the shared data centre. The sprite, the
 * explosion prefab and the reported health all follow the current Hp.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
  /// <summary>
  /// this donot have input range, so it should be random or filled entirely
  /// </summary>
  [Serializable]
  [DataContract]
  public class TileProducerEntityData : TileEntityData
  {
    public enum ProducerFillType
    {
      NOT_FILLED,
      RANDOM,
      FILLED
    }

    public TileProducerEntityData()
      : base()
    {
    }

    public TileProducerEntityData(TileData tileData)
      : base(tileData)
    {
    }

    [DataMember]
    public ProducerFillType fillType;

    [IntPlusMinus(1, IntPlusMinusAttribute.GapType.MIN), DataMember]
    public int Hp = 1;

    public override string EntityDataName
    {
      get { return entityData.name; }
      set
      {
        // Setting the name looks that definition up and casts it to TileProducerData, so the name
        // must belong to a producer definition.
        entityData = (TileProducerData)TileDataCenter.Instance.GetData<TileData>(value, false);
      }
    }

    public TileProducerData TileProducerData
    {
      get
      {
        if (entityData != null)
        {
          return (TileProducerData)entityData;
        }
        return null;
      }
    }

    public override Sprite Sprite
    {
      get
      {
        // The sprite and the explosion prefab are chosen per Hp value, so lowering Hp changes what
        // is shown and spawned. Both read TileProducerData, which stays null until a name has been
        // set.
        return TileProducerData.GetSpriteForHp(Hp);
      }
    }

    public override GameObject ExplosionPrefab
    {
      get
      {
        return TileProducerData.GetExplosionPrefabForHp(Hp);
      }
    }

    public override int Health { get { return Hp; } }
  }
}
