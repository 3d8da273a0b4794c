/*
 * Declares one callback that implementing types provide to react to a back-button action.
 */
using UnityEngine;


namespace Vellaro.UI
{
    public interface IBackButtonListener
    {
        void OnBackButton();
    }
} 
