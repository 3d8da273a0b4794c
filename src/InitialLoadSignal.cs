using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Holds the signal types, with one nested group for each load step. Each group has the same five
/// signals: Start, Progress carrying a ProgressNotifier, Success, Error carrying the Exception (the
/// patch group's carries an InitialLoadError, which can hold a message and buttons for the error
/// window), and End.
/// </summary>
public class InitialLoadSignal
{
    /// <summary>
    /// The splash screen's view of the whole initial load: overall progress and the error that
    /// stopped it.
    /// </summary>
    public class Progress_Signal : Zenject.Signal<Progress_Signal, ProgressNotifier>
    { }

    public class Error_Signal : Zenject.Signal<Error_Signal, InitialLoadError>
    { }

    /// <summary>
    /// The groups are nested so that identical names stay distinct types. Zenject keys signals by
    /// type, so merging two groups would let one step's listeners hear another step's events.
    /// </summary>
    public class CheckLoginSystemSignal
    {
        public class ConfigStream_Start_Signal : Zenject.Signal<ConfigStream_Start_Signal>
        { }

        public class ConfigStream_Progress_Signal : Zenject.Signal<ConfigStream_Progress_Signal, ProgressNotifier>
        { }

        public class ConfigStream_Success_Signal : Zenject.Signal<ConfigStream_Success_Signal>
        { }

        public class ConfigStream_Error_Signal : Zenject.Signal<ConfigStream_Error_Signal, Exception>
        { }

        public class ConfigStream_End_Signal : Zenject.Signal<ConfigStream_End_Signal>
        { }
    }

    public class PatchSystemSignal
    {
        public class ConfigStream_Start_Signal : Zenject.Signal<ConfigStream_Start_Signal>
        { }

        public class ConfigStream_Progress_Signal : Zenject.Signal<ConfigStream_Progress_Signal, ProgressNotifier>
        { }

        public class ConfigStream_Success_Signal : Zenject.Signal<ConfigStream_Success_Signal>
        { }

        public class ConfigStream_Error_Signal : Zenject.Signal<ConfigStream_Error_Signal, InitialLoadError>
        { }

        public class ConfigStream_End_Signal : Zenject.Signal<ConfigStream_End_Signal>
        { }
    }
    /// <summary>
    /// InitialLoadSystem injects this group's error signal. Some installer must therefore declare
    /// it before that system is resolved.
    /// </summary>
    public class CloudSaveSystemSignal
    {
        public class ConfigStream_Start_Signal : Zenject.Signal<ConfigStream_Start_Signal>
        { }

        public class ConfigStream_Progress_Signal : Zenject.Signal<ConfigStream_Progress_Signal, ProgressNotifier>
        { }

        public class ConfigStream_Success_Signal : Zenject.Signal<ConfigStream_Success_Signal>
        { }

        public class ConfigStream_Error_Signal : Zenject.Signal<ConfigStream_Error_Signal, Exception>
        { }

        public class ConfigStream_End_Signal : Zenject.Signal<ConfigStream_End_Signal>
        { }
    }

    public class AnnouncementSystemSignal
    {
        public class ConfigStream_Start_Signal : Zenject.Signal<ConfigStream_Start_Signal>
        { }

        public class ConfigStream_Progress_Signal : Zenject.Signal<ConfigStream_Progress_Signal, ProgressNotifier>
        { }

        public class ConfigStream_Success_Signal : Zenject.Signal<ConfigStream_Success_Signal>
        { }

        public class ConfigStream_Error_Signal : Zenject.Signal<ConfigStream_Error_Signal, Exception>
        { }

        public class ConfigStream_End_Signal : Zenject.Signal<ConfigStream_End_Signal>
        { }
    }

    public class LoadIAPLocalScheduleSystemSignal
    {
        public class ConfigStream_Start_Signal : Zenject.Signal<ConfigStream_Start_Signal>
        { }

        public class ConfigStream_Progress_Signal : Zenject.Signal<ConfigStream_Progress_Signal, ProgressNotifier>
        { }

        public class ConfigStream_Success_Signal : Zenject.Signal<ConfigStream_Success_Signal>
        { }

        public class ConfigStream_Error_Signal : Zenject.Signal<ConfigStream_Error_Signal, Exception>
        { }

        public class ConfigStream_End_Signal : Zenject.Signal<ConfigStream_End_Signal>
        { }
    }
}
