/*
 * Asset that holds the decoration models and the lists of category, subcategory and part names
 * used for validation. The lists are exposed as properties that return the live lists. It also
 * holds the text asset, output folder and editor input folders.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using AdvancedInspector;
using Dreamscapes;
using CodeStage.AntiCheat.ObscuredTypes;
using Fentaza.Dreamscapes.Environment;

[CreateAssetMenu(fileName = "DecorationDatabase", menuName = "Dreamscapes/Environment/Data/Decoration Database")]
public class DecorationDatabase : ScriptableObject
{
	/// <summary>
	/// Sentinel entry that SortList keeps at the head of a name list.
	/// </summary>
	public const string Empty = "EMPTY";
	[SerializeField] List<DecorationModel> decorationModels;
	[Group("Validation"), SerializeField] List<string> validCategories;
	[Group("Validation"), SerializeField] List<string> validSubcategories;
	[Group("Validation"), SerializeField] List<string> validParts;
	[SerializeField] TextAsset textAsset;
	[SerializeField] string outputFolder;
	[SerializeField, Tooltip("From EditorDefaultResources")] string[] prefabInputFolders;
	[SerializeField, Tooltip("From EditorDefaultResources")] string iconInputFolder;
	


	public List<string> ValidCategories { get { return validCategories; } }
	public List<string> ValidSubCategories { get { return validSubcategories; } }
	public List<string> ValidParts { get { return validParts; } }
	public List<DecorationModel> DecorationModels { get { return decorationModels; } }

	/// <summary>
	/// Sorts a name list and pins Empty at index 0, adding it even if it was absent. For example,
	/// ["b","EMPTY","a"] becomes ["EMPTY","a","b"]. Remove drops only the first "EMPTY", so a
	/// duplicate "EMPTY" is sorted in with the other names.
	/// </summary>
	void SortList(List<string> list)
	{
		list.Remove(Empty);
		list.Sort();
		list.Insert(0, Empty);
	}
}
