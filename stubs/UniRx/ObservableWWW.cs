// Stand-in for UniRx.ObservableWWW and WWWErrorException: HTTP requests through the WWW stand-in, run as a
// coroutine on the player loop (one request per subscription).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        /// <summary>The response text, then completion; OnError(WWWErrorException) when the request fails.</summary>
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Observable.FromCoroutine<string>((observer, cancel) =>
                Fetch(new WWW(url, null, headers ?? new Dictionary<string, string>()), observer, w => w.text, progress, cancel));

        /// <summary>The finished WWW itself (text, bytes, texture), then completion.</summary>
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) =>
            Observable.FromCoroutine<WWW>((observer, cancel) =>
                Fetch(new WWW(url, null, headers ?? new Dictionary<string, string>()), observer, w => w, progress, cancel));

        static IEnumerator Fetch<T>(WWW www, IObserver<T> observer, Func<WWW, T> result, IProgress<float> progress, CancellationToken cancel)
        {
            while (!www.isDone && !cancel.IsCancellationRequested)
            {
                progress?.Report(www.progress);
                yield return null;
            }
            if (cancel.IsCancellationRequested) yield break;
            progress?.Report(www.progress);
            if (!string.IsNullOrEmpty(www.error))
            {
                observer.OnError(new WWWErrorException(www, www.text));
                yield break;
            }
            observer.OnNext(result(www));
            observer.OnCompleted();
        }
    }

    /// <summary>A failed WWW request: the raw error ("404 Not Found"), the status code parsed from it when there
    /// was a response, the response text and headers.</summary>
    public class WWWErrorException : Exception
    {
        public string RawErrorMessage { get; private set; }
        public bool HasResponse { get; private set; }
        public string Text { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public Dictionary<string, string> ResponseHeaders { get; private set; }
        public WWW WWW { get; private set; }

        public WWWErrorException(WWW www, string text) : base(www.error)
        {
            WWW = www;
            RawErrorMessage = www.error;
            ResponseHeaders = www.responseHeaders;
            Text = text;
            var parts = RawErrorMessage.Split(' ', ':');
            if (parts.Length != 0 && int.TryParse(parts[0], out var statusCode))
            {
                HasResponse = true;
                StatusCode = (HttpStatusCode)statusCode;
            }
        }

        public override string ToString() => string.IsNullOrEmpty(Text) ? RawErrorMessage : RawErrorMessage + " " + Text;
    }
}
