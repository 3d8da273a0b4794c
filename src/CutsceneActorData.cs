/*
 * Per-cutscene actor list that TestSlateCinematic reads by index to load and bind actors.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutsceneActorData : MonoBehaviour
{
    public List<CutsceneData>         cutsceneActorData;
}
