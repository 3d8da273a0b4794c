/*
 * Contract for a placed decoration. It exposes identity, model, rendering and scene objects, plus
 * a list of quest states. One of those states is active, set by id, by instance or by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
	public interface IDecorationObject
	{
		/// <summary>
		/// These names match Unity's Component properties, so an implementing component satisfies
		/// them with its built-in transform and gameObject.
		/// </summary>
		new Transform transform { get; }
		new GameObject gameObject { get; }

		string ID { get; }
		Transform LoopingParticlesContainer { get; }
		DecorationModel Model { get; }
		Transform SpawnPointTransform { get; }
		int SelectedIndex { get; }

		List<QuestState> QuestStates { get; set; }
		QuestState ActiveQuestState { get; }
		SpriteRenderer SpriteRenderer { get; }
		Material DecorationMaterial { get; }

		void ActivateFx(bool isOn);
		void ForceSetId(string id);
		QuestState GetQuestStateById(string id);
		void SetActiveQuestState(string id);
		void SetActiveQuestState(QuestState questState);
		void SetDefaultActiveQuestState();
		void SetQuestStates(List<QuestState> states);
		void SetSelectedIndex(int index);
	}

}
