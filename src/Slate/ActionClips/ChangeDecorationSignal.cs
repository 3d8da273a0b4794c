/*
 * Timeline clip that, when entered, logs its group name and raises a static event carrying its Id.
 * Any decoration code subscribed to that event reacts to the change.
 */
using Slate;
using Slate.ActionClips;
using UnityEngine;

namespace Slate.ActionClips
{
    [Category("Dreamscapes")]
    [Description("Determine when the decoration change")]
    public class ChangeDecorationSignal : ActorActionClip
    {
        public string QuestId;
        public string GroupName;
        public string Id;

        protected override void OnEnter()
        {
            Debug.Log("Change decoration for group:" + GroupName);

            CinematicDecorationChange.ChangeDecoration(Id);
        }
    }
}

/// <summary>
/// Static event hub that lets cinematic clips reach decoration listeners without holding references
/// to them.
/// </summary>
public class CinematicDecorationChange
{
    public delegate void CinematicChangeDecorationObject(string id);
    public static event CinematicChangeDecorationObject ChangeDecorationE;

    public static void ChangeDecoration(string id)
    {
        // With no subscribers the call does nothing, so a clip can fire before any listener has
        // registered.
        if (ChangeDecorationE != null)
        {
            ChangeDecorationE(id);
        }
    }
}
