/*
 * Asset that maps string keys to sprites through a serializable dictionary. A missing key logs a
 * warning and returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(menuName = "Dreamscapes/Sprite Dictionary", fileName = "Sprite Dictionary", order = -1)]
public class SpriteDictionarySettings : ScriptableObject
{
    [SerializeField] private List<Texture2D> atlases;
    [SerializeField] private StringSpriteDictionary spritesDictionary = new StringSpriteDictionary();
    
    public Sprite GetSprite(string key)
    {
        if (spritesDictionary.ContainsKey(key) == false)
        {
            Debug.LogWarning("No sprite found in dictionary with key " + key);
            return null;
        }

        return spritesDictionary[key];
    }
    
    /// <summary>
    /// Concrete subclass so the generic string-to-sprite dictionary can be serialized.
    /// </summary>
    [Serializable] public class StringSpriteDictionary : UDictionary<string, Sprite>{ }
}
