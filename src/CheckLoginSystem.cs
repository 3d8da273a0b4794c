/*
 * Runs the login check as the first stage of initial loading and reports it through injected
 * start, progress, success, error and end signals. CheckLogin fires the start signal and builds
 * the shared progress counter as soon as it is called, then returns an observable whose
 * subscription asks the auth singleton for a login result. The progress field is shared with
 * UpdateProgress, so CheckLogin must run before the login stream is built.
 */
using System;
using Fentaza.Auth;
using Zenject;
using UniRx;
using UnityEngine;
public class CheckLoginSystem{
    [Inject] InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Start_Signal configStream_Start_Signal;
    [Inject] InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Success_Signal configStream_Success_Signal;
    [Inject] InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject] InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Progress_Signal configStream_Progress_Signal;
    [Inject] InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_End_Signal configStream_End_Signal;

    ProgressNotifier progress;

    public IObservable<Unit> CheckLogin()
    {
        configStream_Start_Signal.Fire();
        // COUNT is 2, so the two UpdateProgress steps on a successful check, CHECK_LOGIN then
        // CHECK_LOGIN_COMPLETE, each add one toward that total.
        progress = new ProgressNotifier((int) InitialLoadConstant.CheckLoginEnum.COUNT, 0, InitialLoadConstant.CheckLoginEnum.CHECK_LOGIN.ToString());
        return Observable.Create((IObserver<Unit> obs) =>
        {
            var serverStream = ClientStream();
            // The caller's OnNext and OnCompleted are raised from this Finally block, after the
            // progress is marked complete and the end signal has fired.
            serverStream.Finally(() => {
                progress.Complete(InitialLoadConstant.CheckLoginEnum.CHECK_LOGIN_COMPLETE.ToString());
                configStream_Progress_Signal.Fire(progress);
                configStream_End_Signal.Fire();
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }).Subscribe((Unit _) =>
            {
                configStream_Success_Signal.Fire();
            }, (Exception ex) =>
            {
                 configStream_Error_Signal.Fire(ex);
                obs.OnError(ex);
            });
            // Returning Disposable.Empty means disposing the caller's subscription does not
            // unsubscribe from the inner login stream.
            return Disposable.Empty;
        });
    }

    IObservable<Unit> EditorStream()
    {
        return CheckLoginStatus().Select((Unit checkLoginData) =>
        {
            return checkLoginData;
        });
    }

    IObservable<Unit> ClientStream()
    {
        return CheckLoginStatus().Select((Unit checkLoginData) =>
        {
            return checkLoginData;
        });
    }
    // CHECK LOGIN
    IObservable<Unit> CheckLoginStatus()
    {
        // This runs when the stream is built inside CheckLogin's subscription, before the auth
        // call itself is subscribed.
        UpdateProgress(InitialLoadConstant.CheckLoginEnum.CHECK_LOGIN.ToString());
        return Observable.Create((IObserver<Unit> obs) =>
        {
            TTAuth.Instance.LoginStream().Subscribe((AuthResult res) => {
                if(res.IsSuccess){ // If Already Login, login is automatic
                    UpdateProgress(InitialLoadConstant.CheckLoginEnum.CHECK_LOGIN_COMPLETE.ToString());
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                }else {
                    obs.OnError(new Exception("Login Failed"));
                }
            }, (Exception ex) =>{
                obs.OnError(ex);
            });
            return Disposable.Empty;
        });
    }

    void UpdateProgress(string message){
        progress.Increment(1, message);
        configStream_Progress_Signal.Fire(progress);
    }
}
