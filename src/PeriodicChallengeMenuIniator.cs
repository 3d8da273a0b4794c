/*
 * On Start, sends the UI to the Lives state when the player has no lives left for the current
 * periodic challenge.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

public class PeriodicChallengeMenuIniator : MonoBehaviour
{
   [Inject] private UIEvent _uiEvent;
   [Inject] private LifeSystem lifeSystem;
   [Inject] private PeriodicChallengeSystem periodicChallengeSystem;
   private void Start()
   {
      if(lifeSystem.IsPlayerLifeEmpty(periodicChallengeSystem.CurrentChallengeID))
      {
         _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Lives, new ModalStruct());
      }
   }
}
