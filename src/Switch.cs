/*
 * A pressure plate that tracks each SwitchActivator inside its trigger, player or ghost, and holds
 * its linked door open while at least one remains, recolouring itself to match. Two bodies on the
 * plate keep the door open until both have left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OneManHeist
{
    /// <summary>
    /// 踏んでいる間だけ有効。誰かが乗っていれば扉を開く。
    /// 離した瞬間に扉は閉じる（瞬間スイッチ）。
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class Switch : MonoBehaviour, IResettable
    {
        public Door door;            // 連動させる扉
        public Color offColor = new Color(0.6f, 0.2f, 0.2f);
        public Color onColor = new Color(0.2f, 0.9f, 0.4f);

        /// <summary>
        /// A set, so a second enter event from the same activator adds nothing.
        /// </summary>
        readonly HashSet<SwitchActivator> occupants = new HashSet<SwitchActivator>();

        public bool Pressed => occupants.Count > 0;

        void OnTriggerEnter(Collider other)
        {
            var a = other.GetComponentInParent<SwitchActivator>();
            if (a != null)
            {
                occupants.Add(a);
                Refresh();
            }
        }

        void OnTriggerExit(Collider other)
        {
            var a = other.GetComponentInParent<SwitchActivator>();
            if (a != null)
            {
                occupants.Remove(a);
                Refresh();
            }
        }

        public void ResetState()
        {
            // Bodies already on the plate at a restart count again only after a fresh enter event.
            occupants.Clear();
            Refresh();
        }

        void Refresh()
        {
            bool pressed = Pressed;
            // Every enter, exit and reset pushes the current state to the door, so the door's flag
            // follows the occupant count.
            if (door != null) door.SetOpen(pressed);
            MaterialFactory.SetColor(gameObject, pressed ? onColor : offColor);
        }
    }

    /// <summary>スイッチを踏める存在なら付ける目印（プレイヤー・ゴーストの両方）。</summary>
    public class SwitchActivator : MonoBehaviour
    {
    }
}
