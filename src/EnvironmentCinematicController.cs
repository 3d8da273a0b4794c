/*
 * Builds and runs environment cinematics for a quest, in two steps that must be subscribed in
 * order. CacheCinematic looks up the serialized cutscene by quest id in the injected database. It
 * turns that cutscene into updatables bound to the given decoration objects and stores a new
 * player, sized to the cutscene length, in the shared player field. PlayCachedCinematic then
 * drives that stored player and signals once playback ends. Both observables are deferred, so
 * nothing happens until they are subscribed.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.Environment.Cinematic;
using UniRx;
using UnityEngine;
using Zenject;

public class EnvironmentCinematicController
{
    [Inject]
    public EnvironmentCinematicDatabase database;

    private EnvironmentCinematicPlayer player;

    /// <summary>
    /// Cache Cinematic Data
    /// </summary>
    public IObservable<Unit> CacheCinematic(string questId, IDecorationObject[] decorationObjects)
    {
        // The body runs on each subscription, and each run replaces any earlier player with a
        // fresh one.
        return Observable.Create<Unit>(observer =>
        {
            SerializedCinematicData data = database.GetItemById(questId);
            List<IUpdatable> updatables = CinematicDeserializer.DeserializeToUpdatables(data, decorationObjects);
            // The cutscene Length becomes the time after which the player finishes.
            this.player = new EnvironmentCinematicPlayer(updatables, data.Cinematic.Length);

            observer.OnNext(Unit.Default);
            observer.OnCompleted();

            return Disposable.Empty;
        });            
    }
    
    /// <summary>
    /// Play Environment Cinematic
    /// </summary>
    public IObservable<Unit> PlayCachedCinematic()
    {            
        // Emits once and completes only from the player's finish callback; the player must have
        // been built by a subscribed CacheCinematic first.
        return Observable.Create<Unit>(observer =>
        {
            this.player.Play(()=>
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            });

            // The empty disposable means unsubscribing does not stop playback already started.
            return Disposable.Empty;
        });
    }

    private class ObjectFinder : IDecorationObjectFinder
    {
        private IDecorationObject[] Objects;

        public ObjectFinder(IDecorationObject[] objects)
        {
            this.Objects = objects;
        }

        /// <summary>
        /// Linear scan that returns the GameObject of the first object whose ID equals guid, or
        /// null when none matches.
        /// </summary>
        public GameObject GetGameObjectByGUID(string guid)
        {
            GameObject go = null;

            for (int i = 0; i < Objects.Length; i++)
            {
                if (Objects[i].ID == guid)
                {
                    go = Objects[i].gameObject;
                    break;
                }
            }

            return go;
        }
    }
}
