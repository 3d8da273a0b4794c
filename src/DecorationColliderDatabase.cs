/*
 * Asset that maps string keys to arrays of 2D collider points, with lookup by key. A missing key
 * logs a warning and yields null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using Dreamscapes;

[CreateAssetMenu(fileName = "DecorationDatabase", menuName = "Dreamscapes/Environment/Data/Decoration Collider Database")]
public class DecorationColliderDatabase : ScriptableObject
{
	[SerializeField] DecorationDatabase decorationDatabase;
	[SerializeField] QuestDatabase questDatabase;

	public List<StringVector2> CollidersData = new List<StringVector2>();
	
	/// <summary>
	/// Scans the list twice, once to check the key and once to fetch it. If two entries share a
	/// key, the first in list order wins. Callers must handle a null result.
	/// </summary>
	public Vector2[] GetColliderPoints(string key)
	{
		if(!CollidersData.Exists(x => x.key == key))
		{
			Debug.LogWarning("Collider with key: " + key + " not found in database");
			return null;
		}

		return CollidersData.Find(x => x.key == key).points;
	}

	[Serializable]
	public struct StringVector2
	{
		public string key;
		public Vector2[] points;
	}
}
