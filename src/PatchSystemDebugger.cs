/*
 * Logs the config stream lifecycle to the Unity console. Zenject calls Initialize to subscribe one
 * handler to each of the five injected signals and Dispose to remove them, so logging lasts as
 * long as the binding. Start, success and end log fixed markers, progress logs percent and
 * message, and errors log only the message of the wrapped exception.
 */
using static InitialLoadSignal.PatchSystemSignal;
using System;
using Zenject;
using UnityEngine;

public class PatchSystemDebugger : IInitializable, IDisposable
{
    [Inject] ConfigStream_Start_Signal configStream_Start_Signal;
    [Inject] ConfigStream_Success_Signal configStream_Success_Signal;
    [Inject] ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject] ConfigStream_End_Signal configStream_End_Signal;
    [Inject] ConfigStream_Progress_Signal configStream_Progress_Signal;

    public void Initialize()
    {
        configStream_Start_Signal.Listen(OnConfigStart);
        configStream_Success_Signal.Listen(OnConfigSuccess);
        configStream_Error_Signal.Listen(OnConfigError);
        configStream_End_Signal.Listen(OnConfigEnd);
        configStream_Progress_Signal.Listen(OnConfigProgress);
    }


    public void Dispose()
    {
        // These method groups create new delegates, but they compare equal to the ones given to
        // Listen because target and method match, so the same handlers are removed.
        configStream_Start_Signal.Unlisten(OnConfigStart);
        configStream_Success_Signal.Unlisten(OnConfigSuccess);
        configStream_Error_Signal.Unlisten(OnConfigError);
        configStream_End_Signal.Unlisten(OnConfigEnd);
        configStream_Progress_Signal.Unlisten(OnConfigProgress);
    }

    private void OnConfigStart()
    {
        Debug.Log("[Patch Config Setup] @START ");
    }

    private void OnConfigSuccess()
    {
        Debug.Log("[Patch Config Setup] @Success");
    }

    private void OnConfigError(InitialLoadError error)
    {
        Debug.LogErrorFormat("[Patch Config Setup] @Error\n{0}", error.error.Message);
    }

    private void OnConfigEnd()
    {
        Debug.Log("[Patch Config Setup] @END");
    }

    private void OnConfigProgress(ProgressNotifier progress)
    {
        Debug.LogFormat("{0} - {1}", progress.CurrentPercent, progress.CurrentMessage);
    }
}
