/*
 * Wraps an NPC GameObject with its id and gives access to its isometric transform and character
 * animator, each looked up on first use and then cached. Position and facing are set through these
 * cached components.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
	[RequireComponent(typeof(IsoTransform))]
	public class Npc : MonoBehaviour
	{
		#region ----------------------- Variables -------------------------

		[SerializeField] private GameConstants.NpcId id;

		private Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform isoTransform;
		private CharacterAnimator characterAnimator;

		#endregion //Variables

		public IsoTransform IsoTransform
		{
			get
			{
				// Unity's null check also treats a destroyed component as null, so the lookup is
				// repeated in that case.
				if (isoTransform == null)
				{
					isoTransform = GetComponent<IsoTransform>();
				}

				return isoTransform;
			}
		}
		public CharacterAnimator CharacterAnimator
		{
			get
			{
				if (characterAnimator == null)
				{
					// Searches this object first and then its children, keeping the first match.
					characterAnimator = GetComponentInChildren<CharacterAnimator>();
				}

				return characterAnimator;
			}
		}

		#region ----------------------- Public Method -------------------------
		public GameConstants.NpcId Id { get => id; }

		public void SetDirection(Direction direction)
		{
			CharacterAnimator.SetAnimationDirection(direction);
		}

		public void SetIsoTransformPosition(Vector3 isoTransPos)
		{
			IsoTransform.Position = isoTransPos;
		}
		#endregion
	}

}
