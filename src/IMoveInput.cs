using UnityEngine;

namespace OneManHeist
{
    /// <summary>移動方向の入力元。x が左右、y が前後で、長さは 1 以下。</summary>
    public interface IMoveInput
    {
        Vector2 GetDirection();
    }
}
