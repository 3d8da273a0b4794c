using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// The hold-to-decorate bar shown at the touch point during a long press. Hiding it stops the
    /// fill, so an early release never completes it.
    /// </summary>
    public class NewDecorateFillBar : MonoBehaviour
    {
        [SerializeField] private Slider slider;

        public RectTransform RectTransform
        {
            get { return (RectTransform)transform; }
        }

        public void Activate(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetPosition(Vector2 position)
        {
            RectTransform.position = position;
        }

        public void TweenSlider(float duration, Action onComplete)
        {
            StopAllCoroutines();
            StartCoroutine(CoFill(duration, onComplete));
        }

        private IEnumerator CoFill(float duration, Action onComplete)
        {
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                slider.value = time / duration;
                yield return null;
            }

            slider.value = 1;
            onComplete();
        }
    }
}
