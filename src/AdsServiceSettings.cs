/*
 * Holds serializable references to the IronSource event and pause handler objects that AdsService
 * instantiates.
 */
using System;
using UnityEngine;

public class AdsServiceSettings
{
    [Serializable]
    public class IronSource
    {
        public IronSourceEvents ironSourceEvents;
        public IronSourcePauseHandler ironSourcePauseHandler;
    }
}
