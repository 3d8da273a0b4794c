/*
 * Serializable record of a SpriteRenderer's sprite name and sorting order. It can only be filled
 * from a renderer, because restoring throws NotSupportedException.
 */
using System;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Zenject;
using System.Linq.Expressions;

[Serializable]
public class UnitySpriteRendererSurrogate : ISurrogateClass<SpriteRenderer>
{
    public string TextureName;
    public int Order;
    
    public void GetSerializedData(SpriteRenderer obj)
    {
        throw new NotSupportedException();
    }

    public void SetSerializedData(SpriteRenderer input)
    {
        if (input.sprite != null)
        {
            TextureName = input.sprite.name;
        }
        else
        {
            // Placeholder name that is stored when the renderer has no sprite.
            TextureName = "Empty";
        }
        
        Order = input.sortingOrder;
    }
}
