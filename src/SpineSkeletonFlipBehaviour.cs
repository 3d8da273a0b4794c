/*
 * Serialized per-clip flags flipX and flipY carried by flip clips.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour {
	public bool flipX;
	public bool flipY;
}
