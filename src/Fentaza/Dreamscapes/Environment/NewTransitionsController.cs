/*
 * Wraps the enter and exit transitions of the ProCamera2DTransitionsFX singleton, each with an
 * optional completion callback.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
	public class NewTransitionsController
	{
		public NewTransitionsController()
		{
		}

		public void Enter(Action onFinishedCallback = null)
		{
			if(onFinishedCallback != null)
			{
				// The handler is assigned rather than added, so it replaces any earlier one, and
				// it clears itself after running so it fires once. When no callback is passed, any
				// handler already set is left in place.
				ProCamera2DTransitionsFX.Instance.OnTransitionEnterEnded = () => {
					onFinishedCallback();
					ProCamera2DTransitionsFX.Instance.OnTransitionEnterEnded = null;
				};
			}
			ProCamera2DTransitionsFX.Instance.TransitionEnter();
		}

		public void Exit(Action onFinishedCallback = null)
		{
			if(onFinishedCallback != null)
			{
				ProCamera2DTransitionsFX.Instance.OnTransitionExitEnded = () => {
					onFinishedCallback();
					ProCamera2DTransitionsFX.Instance.OnTransitionExitEnded = null;
				};
			}
			ProCamera2DTransitionsFX.Instance.TransitionExit();
		}
	}
}
