/*
 * Declares a two-method contract for UI elements that can be shown and hidden.
 */
using UnityEngine;


namespace Vellaro.UI
{
    public interface IUiElement
    {
        void Show();
        void Hide();
    }
} 
