/*
 * Builds the whole game from code after the first scene loads. A load hook spawns one bootstrap
 * object, and its Start sets portrait mode, no screen sleep and 60 fps. It then creates the camera
 * and light, the stage, the UI and the GameManager, hands the manager the stage references and UI,
 * wires the UI's retry and reset callbacks to the manager, and starts the first run.
 */
using UnityEngine;

namespace OneManHeist
{
    /// <summary>
    /// 画像参照を使わずシーンを自動構築する起動クラス。
    /// RuntimeInitializeOnLoadMethod でシーンに自身を生成し、
    /// 以降のステージ構築・UI・ゲーム進行のすべてを組み立てる。
    /// </summary>
    public class GameBootstrap : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every instance: a second bootstrap that reaches Start
        /// destroys itself instead of building another stage.
        /// </summary>
        static bool built;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void EnsureExists()
        {
            // 複数回生成されないようにする
            if (Object.FindFirstObjectByType<GameBootstrap>() != null) return;
            // Runs once per application start, so a scene that already holds a bootstrap gets no
            // extra one.
            var go = new GameObject("GameBootstrap");
            go.AddComponent<GameBootstrap>();
        }

        void Start()
        {
            if (built)
            {
                Destroy(gameObject);
                return;
            }
            built = true;

            // 縦・スリープ設定（実機での画質/挙動安定用）
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;

            BuildCameraAndLight();
            var stageBuilder = new StageBuilder(new GameObject("Stage").transform);
            StageRefs refs = stageBuilder.Build();
            GameUI ui = GameUI.Create();

            var managerGo = new GameObject("GameManager");
            var manager = managerGo.AddComponent<GameManager>();
            // Setup must run before StartRun, which reads refs, the recorder and the UI that Setup
            // stores.
            manager.Setup(refs, ui);
            // Callbacks are assigned after Setup, so a button press always finds the manager
            // ready.
            ui.onRetry = manager.Retry;
            ui.onReset = manager.ResetAll;

            manager.StartRun();
        }

        void BuildCameraAndLight()
        {
            var camGo = new GameObject("MainCamera");
            camGo.tag = "MainCamera";
            var cam = camGo.AddComponent<Camera>();
            cam.backgroundColor = new Color(0.08f, 0.09f, 0.12f);
            cam.fieldOfView = 38f;
            camGo.transform.position = new Vector3(0f, 17f, -13f);
            camGo.transform.rotation = Quaternion.Euler(52f, 0f, 0f);

            var lightGo = new GameObject("Sun");
            var light = lightGo.AddComponent<Light>();
            light.type = LightType.Directional;
            light.intensity = 1.1f;
            light.color = new Color(1f, 0.97f, 0.9f);
            lightGo.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
            RenderSettings.ambientLight = new Color(0.45f, 0.47f, 0.55f);
        }
    }
}
