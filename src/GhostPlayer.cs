/*
 * Replays a GhostRecording at one stored frame per physics step by writing position and rotation
 * directly. Play snaps to the first frame, and after the last frame the ghost holds that pose
 * until StopPlayback or a new Play.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>録画を再生し、同じ軌跡・同じ時刻で動かすだけのゴースト。</summary>
    public class GhostPlayer : MonoBehaviour
    {
        GhostRecording rec;
        int index;
        bool playing;

        public void Play(GhostRecording recording)
        {
            rec = recording;
            index = 0;
            playing = true;
            if (rec != null && rec.FrameCount > 0)
            {
                transform.position = rec.positions[0];
                transform.rotation = rec.rotations[0];
            }
        }

        public void StopPlayback()
        {
            playing = false;
        }

        void FixedUpdate()
        {
            if (!playing || rec == null || rec.FrameCount == 0) return;
            // With 100 frames, index climbs to 99 and then stops, so i stays at the final pose.
            int i = Mathf.Min(index, rec.FrameCount - 1);
            transform.position = rec.positions[i];
            transform.rotation = rec.rotations[i];
            if (index < rec.FrameCount - 1) index++;
        }
    }
}
