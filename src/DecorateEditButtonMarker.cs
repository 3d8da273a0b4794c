/*
 * MonoBehaviour that holds an inspector reference to a QuestModel asset.
 */
using AdvancedInspector;
using UnityEngine;

public class DecorateEditButtonMarker : MonoBehaviour
{
    [DontAllowSceneObject]
    public QuestModel model;
}
