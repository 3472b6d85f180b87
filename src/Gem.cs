/*
 * A spinning pickup. The first player touch hides it and tells GameManager the gem is held, and
 * ResetState brings it back at the position it had at Awake.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>回収されるとフラグが立ち、消える。周回開始で復活する。</summary>
    public class Gem : MonoBehaviour, IResettable
    {
        public float spinSpeed = 90f;

        Vector3 home;
        bool collected;

        void Awake()
        {
            home = transform.position;
        }

        void Update()
        {
            transform.Rotate(0, spinSpeed * Time.deltaTime, 0);
        }

        void OnTriggerEnter(Collider other)
        {
            // Hiding the object stops further triggers, but the flag also guards against a second
            // touch in the same physics step.
            if (collected) return;
            // 親に PlayerController があればプレイヤーと判断する
            if (other.GetComponentInParent<PlayerController>() != null)
            {
                collected = true;
                gameObject.SetActive(false);
                GameManager.Instance.OnGemCollected();
            }
        }

        public void ResetState()
        {
            collected = false;
            // Only position is restored, so the cube keeps whatever spin angle it had reached.
            transform.position = home;
            gameObject.SetActive(true);
        }
    }
}
