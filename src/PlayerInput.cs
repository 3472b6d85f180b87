/*
 * Returns a movement direction no longer than 1. Pressed keyboard axes take priority; otherwise a
 * virtual stick follows one tracked finger and measures how far it has dragged from where it
 * touched down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OneManHeist
{
    /// <summary>
    /// キーボード、またはタッチのドラッグ（仮想スティック）から移動方向を読む。
    /// </summary>
    public class PlayerInput : IMoveInput
    {
        Vector2 origin;
        /// <summary>
        /// -1 means no finger is tracked. It is cleared when every touch is gone or when the
        /// tracked finger lifts or is cancelled.
        /// </summary>
        int fingerId = -1;

        public Vector2 GetDirection()
        {
            Vector2 keys = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            // Readings below 0.1 in length count as no key input, so touch is read instead.
            if (keys.sqrMagnitude > 0.01f) return Vector2.ClampMagnitude(keys, 1f);
            return ReadTouch();
        }

        Vector2 ReadTouch()
        {
            if (Input.touchCount == 0)
            {
                fingerId = -1;
                return Vector2.zero;
            }

            // Read every touch, so that one that began after the tracked one can still take over.
            Vector2 direction = Vector2.zero;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    // UI 上で始まったタッチは移動に使わない
                    if (IsOverUI(touch.fingerId)) continue;
                    fingerId = touch.fingerId;
                    origin = touch.position;
                }

                // Other fingers, including new ones that started over UI, are skipped.
                if (touch.fingerId != fingerId) continue;

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    fingerId = -1;
                    continue;
                }

                Vector2 drag = touch.position - origin;
                // Drags under 12 pixels count as still, and full speed is reached at 140 pixels,
                // so a 70-pixel drag gives half speed.
                direction = drag.magnitude < 12f ? Vector2.zero : Vector2.ClampMagnitude(drag / 140f, 1f);
            }
            return direction;
        }

        static bool IsOverUI(int fingerId)
        {
            var eventSystem = EventSystem.current;
            return eventSystem != null && eventSystem.IsPointerOverGameObject(fingerId);
        }
    }
}
