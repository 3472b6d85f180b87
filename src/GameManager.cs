/*
 * Runs the loop of repeated attempts. Each StartRun destroys the previous ghosts, resets every
 * registered object, spawns one ghost per stored recording from its first frame, and starts
 * recording the player afresh. Retry keeps the run just recorded as a new ghost, while ResetAll
 * drops every stored recording. Gem and Exit report through the static Instance, and Win freezes
 * the player, the recorder and every ghost.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OneManHeist
{
    /// <summary>
    /// ゲーム全体の進行とルール。
    /// ステージ構築と参照解決は GameBootstrap が行い、生成後の初期化は Setup で渡す。
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the most recently awakened manager is the one Gem and Exit reach.
        /// </summary>
        public static GameManager Instance { get; private set; }

        StageRefs refs;
        GameUI ui;
        PlayerController player;
        GhostRecorder recorder;

        readonly List<GhostRecording> ghostRecordings = new List<GhostRecording>();
        readonly List<GameObject> activeGhosts = new List<GameObject>();

        bool hasGem;
        bool won;
        int runIndex;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>生成済みステージの参照とUIを受け取る。</summary>
        public void Setup(StageRefs stageRefs, GameUI gameUi)
        {
            refs = stageRefs;
            ui = gameUi;
            player = refs.player;
            recorder = refs.recorder;
        }

        public void StartRun()
        {
            won = false;
            hasGem = false;

            foreach (var g in activeGhosts)
                if (g != null) Destroy(g);
            activeGhosts.Clear();

            foreach (var r in refs.resettables) r.ResetState();

            for (int i = 0; i < ghostRecordings.Count; i++)
            {
                // Ghost i replays recording i, so older runs keep their order and their palette
                // colour.
                var g = refs.ghostFactory(i);
                g.GetComponent<GhostPlayer>().Play(ghostRecordings[i]);
                activeGhosts.Add(g);
            }

            recorder.StartRecording();
            // runIndex starts at 0, so the first run shows as run 1.
            runIndex++;
            ui.HideWin();
            ui.SetGem(false);
            ui.SetStatus(runIndex, ghostRecordings.Count);
        }

        /// <summary>現在の録画をゴーストとして引き継ぎ、新しい周回を開始する。</summary>
        public void Retry()
        {
            // Stopping first means the kept recording gains no further frames from this run.
            recorder.StopRecording();
            if (recorder.Recording.FrameCount > 2) // 短すぎる録画は無視
                ghostRecordings.Add(recorder.Recording);
            StartRun();
        }

        public void ResetAll()
        {
            ghostRecordings.Clear();
            StartRun();
        }

        public void OnGemCollected()
        {
            hasGem = true;
            ui.SetGem(true);
        }

        public void TryClear()
        {
            // Once the run is won, later touches on the exit are ignored until StartRun clears the
            // flag.
            if (won) return;
            if (hasGem) Win();
            else ui.Flash("宝石が必要！");
        }

        void Win()
        {
            won = true;
            recorder.StopRecording();
            player.Stop();
            foreach (var g in activeGhosts)
            {
                var gp = g != null ? g.GetComponent<GhostPlayer>() : null;
                if (gp != null) gp.StopPlayback();
            }
            ui.ShowWin(ghostRecordings.Count);
        }
    }
}
