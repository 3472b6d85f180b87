/*
 * Builds a screen-space overlay canvas in code: Create adds the canvas, scaler and raycaster, adds
 * an EventSystem only when the scene has none, then attaches GameUI and runs Build, which makes
 * every text, the win panel and two buttons. SetStatus, SetGem, Flash, ShowWin and HideWin write
 * into the Text and panel fields Build fills, so Build must run before any of them. The buttons
 * call whatever onRetry and onReset hold at click time, so handlers may be set after Create. Flash
 * starts a countdown that Update runs down to hide the message.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OneManHeist
{
    /// <summary>
    /// 画面UI。周回数・ゴースト数、宝石の所持、短いメッセージ、クリア表示と
    /// リトライ／リセットボタンを、プレハブを使わずコードだけで組み立てる。
    /// </summary>
    public class GameUI : MonoBehaviour
    {
        public System.Action onRetry;
        public System.Action onReset;

        /// <summary>Flash のメッセージを表示しておく秒数。</summary>
        public float flashSeconds = 1.5f;

        Font font;
        Text statusText;
        Text gemText;
        Text messageText;
        GameObject winPanel;
        Text winText;
        float flashLeft;

        public static GameUI Create()
        {
            var canvasGo = new GameObject("GameUI", typeof(RectTransform));
            var canvas = canvasGo.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            var scaler = canvasGo.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // With matchWidthOrHeight 0.5, CanvasScaler weighs the width and height ratios to this
            // reference equally; a 540 x 960 screen gives both ratios 0.5, so every size below is
            // drawn at half scale.
            scaler.referenceResolution = new Vector2(1080, 1920);
            scaler.matchWidthOrHeight = 0.5f;
            canvasGo.AddComponent<GraphicRaycaster>();

            // Buttons need an EventSystem to be clicked, and PlayerInput.IsOverUI needs one so that
            // a touch starting on a button doesn't steer.
            if (Object.FindFirstObjectByType<EventSystem>() == null)
            {
                var esGo = new GameObject("EventSystem");
                esGo.AddComponent<EventSystem>();
                esGo.AddComponent<StandaloneInputModule>();
            }

            var ui = canvasGo.AddComponent<GameUI>();
            ui.Build();
            return ui;
        }

        void Build()
        {
            font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");

            // 上部：周回とゴースト数、その下に宝石の所持
            statusText = CreateText("Status", transform, new Vector2(0.5f, 1f), new Vector2(0, -90),
                                    new Vector2(1000, 100), 56);
            gemText = CreateText("Gem", transform, new Vector2(0.5f, 1f), new Vector2(0, -190),
                                 new Vector2(1000, 90), 48);
            messageText = CreateText("Message", transform, new Vector2(0.5f, 0.5f), new Vector2(0, 300),
                                     new Vector2(1000, 120), 64);
            messageText.color = new Color(1f, 0.4f, 0.4f);
            messageText.gameObject.SetActive(false);

            // 中央：クリア表示（半透明の帯に文字）
            winPanel = CreateRect("Win", transform, new Vector2(0.5f, 0.5f), Vector2.zero, new Vector2(1000, 360));
            var panel = winPanel.AddComponent<Image>();
            panel.color = new Color(0f, 0f, 0f, 0.7f);
            // Keeps the dim band from taking touches, so it doesn't block drags or the buttons
            // while the win text is up.
            panel.raycastTarget = false;
            winText = CreateText("WinText", winPanel.transform, new Vector2(0.5f, 0.5f), Vector2.zero,
                                 new Vector2(1000, 360), 72);
            winText.color = new Color(1f, 0.85f, 0.3f);
            winPanel.SetActive(false);

            // 下部：ボタンは常に表示
            CreateButton("RetryButton", "リトライ", new Vector2(-250, 160), () => onRetry?.Invoke());
            CreateButton("ResetButton", "リセット", new Vector2(250, 160), () => onReset?.Invoke());
        }

        public void SetStatus(int run, int ghosts)
        {
            statusText.text = $"周回 {run}  ゴースト {ghosts}";
        }

        public void SetGem(bool has)
        {
            gemText.text = has ? "宝石: 所持" : "宝石: なし";
        }

        /// <summary>短いメッセージを出し、flashSeconds 後に自動で消す。</summary>
        public void Flash(string message)
        {
            messageText.text = message;
            messageText.gameObject.SetActive(true);
            // Restarts the countdown, so a second Flash while one is showing replaces the text and
            // keeps it for a full flashSeconds from the later call.
            flashLeft = flashSeconds;
        }

        public void ShowWin(int ghosts)
        {
            winText.text = $"脱出成功！ ゴースト {ghosts} 体";
            winPanel.SetActive(true);
        }

        public void HideWin()
        {
            winPanel.SetActive(false);
        }

        void Update()
        {
            if (flashLeft <= 0f) return;
            flashLeft -= Time.deltaTime;
            // At 60 frames a second and the default 1.5 seconds, the message goes away on about
            // the 90th Update after Flash.
            if (flashLeft <= 0f) messageText.gameObject.SetActive(false);
        }

        void CreateButton(string name, string label, Vector2 pos, UnityAction onClick)
        {
            var size = new Vector2(440, 170);
            var go = CreateRect(name, transform, new Vector2(0.5f, 0f), pos, size);
            go.AddComponent<Image>().color = new Color(0.25f, 0.3f, 0.42f, 0.9f);
            go.AddComponent<Button>().onClick.AddListener(onClick);
            // The label ignores raycasts (see CreateText), so a click hits the Image on the
            // button's own object.
            CreateText("Label", go.transform, new Vector2(0.5f, 0.5f), Vector2.zero, size, 60).text = label;
        }

        Text CreateText(string name, Transform parent, Vector2 anchor, Vector2 pos, Vector2 size, int fontSize)
        {
            var text = CreateRect(name, parent, anchor, pos, size).AddComponent<Text>();
            text.font = font;
            text.fontSize = fontSize;
            text.alignment = TextAnchor.MiddleCenter;
            text.color = Color.white;
            // 文字はタッチを遮らない（ドラッグ操作の邪魔をしない）
            text.raycastTarget = false;
            return text;
        }

        static GameObject CreateRect(string name, Transform parent, Vector2 anchor, Vector2 pos, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the new object's local values, so the anchor, position and size
            // set next are in the parent's units.
            go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            // Equal min and max anchors give the rect a fixed size: sizeDelta is its size and
            // anchoredPosition is the offset of its centre from that one anchor point.
            rt.anchorMin = anchor;
            rt.anchorMax = anchor;
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return go;
        }
    }
}
