/*
 * ScriptableObject asset that stores an identifier string and one MapContainer area layout.
 */
using UnityEngine;
using Newtonsoft.Json;
using Fentaza.Dreamscapes.Environment;

public class AreaScriptable : ScriptableObject
{
    public string Id;
    public MapContainer map;
}
