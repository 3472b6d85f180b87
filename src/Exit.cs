/*
 * A trigger at the goal. Any collider whose parents carry a PlayerController asks GameManager to
 * clear the run, and ghosts have none.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>ゴール。宝石を持ってここに乗ると脱出成功。</summary>
    public class Exit : MonoBehaviour, IResettable
    {
        void OnTriggerEnter(Collider other)
        {
            // 親に PlayerController があればプレイヤーと判断する
            if (other.GetComponentInParent<PlayerController>() != null)
                GameManager.Instance.TryClear();
        }

        public void ResetState()
        {
            // トリガーは常に有効。特にやることはない。
        }
    }
}
