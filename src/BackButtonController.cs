/*
 * Declares a MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using Fentaza.Dreamscapes.UI;
using Zenject;

public class BackButtonController : MonoBehaviour
{
}
