/*
 * Moves the player's Rigidbody on each physics step in the direction from IMoveInput, at up to
 * speed units per second, and turns it gradually toward its heading. ResetState returns it to the
 * start point set by Configure and enables movement, and Stop disables it.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>
    /// プレイヤー本体。Rigidbody を使った移動と、リセットで初期状態に戻す処理を持つ。
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class PlayerController : MonoBehaviour, IResettable
    {
        public float speed = 5f;
        public float turnLerp = 0.25f;

        Rigidbody rb;
        Vector3 startPos;
        IMoveInput input;
        bool active;

        void Awake()
        {
            rb = GetComponent<Rigidbody>();
            // Only yaw stays free, so collisions cannot tip the capsule over.
            rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            input = new PlayerInput();
        }

        public void Configure(Vector3 start)
        {
            startPos = start;
        }

        /// <summary>状態を初期化して再び動けるようにする。</summary>
        public void ResetState()
        {
            // active starts false, so the player cannot move until the first ResetState, which
            // StartRun triggers.
            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.position = startPos;
            transform.rotation = Quaternion.identity;
            active = true;
        }

        /// <summary>クリア時などに動きを止める。</summary>
        public void Stop()
        {
            active = false;
            rb.linearVelocity = Vector3.zero;
        }

        void FixedUpdate()
        {
            if (!active) return;
            Vector2 dir = input.GetDirection();
            Vector3 move = new Vector3(dir.x, 0f, dir.y);
            // An input of (1, 1) has length about 1.41 and is scaled to 1, so diagonal moves are
            // no faster.
            if (move.sqrMagnitude > 1f) move.Normalize();
            rb.MovePosition(rb.position + move * speed * Time.fixedDeltaTime);

            // 進行方向に少しずつ向ける（姿勢はゴーストが模倣する）
            if (move.sqrMagnitude > 0.001f)
            {
                // With turnLerp 0.25, each step covers a quarter of the remaining angle, so the
                // turn eases in; zeroing y keeps the player upright.
                Vector3 facing = Vector3.Slerp(transform.forward, move.normalized, turnLerp);
                facing.y = 0f;
                if (facing.sqrMagnitude > 0.001f)
                    transform.rotation = Quaternion.LookRotation(facing, Vector3.up);
            }
        }
    }
}
