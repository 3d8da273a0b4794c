/*
 * Groups the Zenject signal types used by periodic challenges. The life, level and finished
 * signals carry one string argument. The claim-reward, level-check, check-result and
 * update-condition signals carry no arguments.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
   public class PeriodicChallengeSignal
   {
      /// <summary>
      /// The string payload is passed through from whoever fires the signal. Listeners receive it
      /// as is.
      /// </summary>
      public class LifeChangedSignal : Signal<LifeChangedSignal, string>
      {
      }

      public class LevelChangedSignal : Signal<PeriodicChallengeSignal.LevelChangedSignal, string>
      {
      }

      public class PeriodicChallengeFinishedSignal
         : Signal<PeriodicChallengeSignal.PeriodicChallengeFinishedSignal, string>
      {
      }

      /// <summary>
      /// The remaining signals carry no payload and only announce that an event happened.
      /// </summary>
      public class PeriodicChallengeClaimRewardSignal : Signal<PeriodicChallengeClaimRewardSignal>
      {
      }

      public class PeriodicLevelCheckSignal : Signal<PeriodicLevelCheckSignal>
      {
      }

      public class PeriodicLevelCheckResultSignal : Signal<PeriodicLevelCheckResultSignal>
      {
      }

      public class PeriodicLevelUpdateConditionSignal : Signal<PeriodicLevelUpdateConditionSignal>
      {
      }
   }
}
