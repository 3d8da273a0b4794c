// Stand-in for UniRx.UnityUIComponentExtensions: uGUI bindings (button clicks as a stream, values into Text and
// Selectable.interactable).
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText(this IObservable<string> source, Text text) =>
            source.Subscribe(x => text.text = x);

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text) =>
            source.Subscribe(x => text.text = x == null ? string.Empty : x.ToString());

        public static IDisposable SubscribeToInteractable(this IObservable<bool> source, Selectable selectable) =>
            source.Subscribe(x => selectable.interactable = x);

        /// <summary>Unit on each onClick of the button, while subscribed.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button) => Observable.Create<Unit>(observer =>
        {
            UnityAction handler = () => observer.OnNext(Unit.Default);
            button.onClick.AddListener(handler);
            return Disposable.Create(() => button.onClick.RemoveListener(handler));
        });
    }
}
