/*
 * Declares ResetState, one hook for restoring an object's starting state.
 */
namespace OneManHeist
{
    /// <summary>周回開始時に初期状態へ戻るもの。GameManager.StartRun が呼ぶ。</summary>
    public interface IResettable
    {
        void ResetState();
    }
}
