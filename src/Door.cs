/*
 * Slides a door straight down by slideDepth toward its open position, or back up to where it stood
 * at Awake, moving a little each frame toward whichever position the flag from SetOpen selects.
 * Its collider blocks only while the door is in the upper half of its travel.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>スイッチに連動して下にスライドする扉。閉じている間だけ行く手を塞ぐ。</summary>
    public class Door : MonoBehaviour, IResettable
    {
        public float slideDepth = 2.2f;   // 収納時に沈む量
        public float slideSpeed = 9f;

        Collider col;
        Vector3 closedPos;
        Vector3 openPos;
        bool open;

        void Awake()
        {
            col = GetComponent<Collider>();
            closedPos = transform.position;
            // With the default depth 2.2 and a door built at y 1.5, the open position is y -0.7,
            // and the collider turns off once the door falls below y 0.4.
            openPos = closedPos + Vector3.down * slideDepth;
        }

        public void SetOpen(bool value)
        {
            open = value;
        }

        public void ResetState()
        {
            open = false;
            transform.position = closedPos;
            if (col != null) col.enabled = true;
        }

        void Update()
        {
            Vector3 target = open ? openPos : closedPos;
            transform.position =
                Vector3.MoveTowards(transform.position, target, slideSpeed * Time.deltaTime);

            // 半分以上沈んでいる間はすり抜けさせる
            if (col != null)
                col.enabled = transform.position.y > closedPos.y - slideDepth * 0.5f;
        }
    }
}
