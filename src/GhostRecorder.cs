/*
 * Captures the player's position and rotation on every physics step while recording is on, into a
 * GhostRecording whose two parallel lists grow together because Add appends to both. Playback also
 * advances once per physics step, so ghosts move at the recorded pace.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OneManHeist
{
    /// <summary>物理フレームごとの姿勢を蓄積し、ゴースト再生の材料を作る。</summary>
    public class GhostRecorder : MonoBehaviour
    {
        public GhostRecording Recording { get; private set; } = new GhostRecording();
        bool isRecording;

        public void StartRecording()
        {
            // A new object instead of clearing the lists, so a recording GameManager already kept
            // as a ghost stays intact.
            Recording = new GhostRecording();
            isRecording = true;
        }

        public void StopRecording()
        {
            isRecording = false;
        }

        void FixedUpdate()
        {
            if (!isRecording) return;
            Recording.Add(transform.position, transform.rotation);
        }
    }

    /// <summary>録画データ本体：位置と姿勢の時系列。</summary>
    [System.Serializable]
    public class GhostRecording
    {
        /// <summary>
        /// Counts positions only, which matches rotations as long as frames are added through Add.
        /// </summary>
        public int FrameCount => positions.Count;
        public List<Vector3> positions = new List<Vector3>();
        public List<Quaternion> rotations = new List<Quaternion>();

        public void Add(Vector3 pos, Quaternion rot)
        {
            positions.Add(pos);
            rotations.Add(rot);
        }
    }
}
