/*
 * Records finished tutorials as a collection of done keys on the injected PlayerTutorialData. The
 * collection can be replaced whole, ClearTutorialEnvironment adds a key once, and IsTutorialDone
 * checks membership.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;

    public class PlayerTutorialDataMutator
    {
        [Inject] private PlayerTutorialData playerTutorialData;

        // public ================================================= //
        public PlayerTutorialDataMutator()
        {

        }

        public void SetTutorialEnvironmentData(ObscuredStringReactiveCollection val)
        {
            this.playerTutorialData.tutorialDoneKeys = val;
        }

        public void SetTutorialEnvironmentData(List<string> val)
        {
            this.playerTutorialData.tutorialDoneKeys = new ObscuredStringReactiveCollection(val);
        }

        public void ClearTutorialEnvironment(string val)
        {
            // A key is added only when absent, so it is stored at most once through this method
            // and repeating a completion changes nothing.
            if(!this.playerTutorialData.tutorialDoneKeys.Contains(val))
            {
                this.playerTutorialData.tutorialDoneKeys.Add(val);
            }
        }

        public Boolean IsTutorialDone(string key)
        {
            return this.playerTutorialData.tutorialDoneKeys.Contains(key);
        }
    } // PlayerTutorialDataMutator
} // Fentaza.Dreamscapes
