using System;
using UnityEngine;


namespace Vellaro.UI
{
    /// <summary>
    /// A window shown and hidden by activating its object; the events fire as each begins.
    /// </summary>
    public class UIWindow : MonoBehaviour, IUiElement
    {
        public event Action<UIWindow> OnShowBegins;
        public event Action<UIWindow> OnHideBegins;

        public virtual void Show()
        {
            gameObject.SetActive(true);
            if (OnShowBegins != null)
            {
                OnShowBegins(this);
            }
        }

        public virtual void Hide()
        {
            if (OnHideBegins != null)
            {
                OnHideBegins(this);
            }
            gameObject.SetActive(false);
        }
    }
}
