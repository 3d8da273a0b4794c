/*
 * Fires each clip's add or remove action once, on the frame where timeline time first passes that
 * clip's start. The mixer keeps the previous frame's time, and a clip triggers only if that time
 * was at or before the start and the current time is after it. Playing backwards therefore
 * triggers nothing.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Com.LuisPedroFonseca.ProCamera2D;

public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour
{
    private float _currentTime;

    public override void ProcessFrame (Playable playable, FrameData info, object playerData)
    {
        int inputCount = playable.GetInputCount ();
        // The root playable's time is used because it is timeline time, matching the clip start
        // values.
        Playable timelineTimeNode = playable.GetGraph().GetRootPlayable(0);
        float currTime = (float) timelineTimeNode.GetTime();

        for (int i = 0; i < inputCount; i++) {
            ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour> inputPlayable = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i);
            PC2DAddOrRemoveCameraTargetBehaviour input = inputPlayable.GetBehaviour ();
            // Edit-mode previews never change camera targets.
            if (Application.isPlaying && _currentTime <= input.ClipStartTime && currTime > input.ClipStartTime) {
                if (input.action == PC2DAddOrRemoveCameraTarget.Add) {
                    ProCamera2D.Instance.AddCameraTarget(input.cameraTarget);
                } else {
                    ProCamera2D.Instance.RemoveCameraTarget(input.cameraTarget);
                }
            }
        }
        _currentTime = currTime;
    }
}
