/*
 * Empty MonoBehaviour with no fields or methods; attaching it adds no behaviour.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaScanHelper : MonoBehaviour
{
}
