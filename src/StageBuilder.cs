/*
 * Lays out the level from primitive boxes and a capsule: a walled floor split by a partition whose
 * centre gap is a sliding door, a pressure switch in the near half, the gem beyond the door, an
 * exit pad and the player. Build returns the player, its recorder, the start point, every
 * resettable object and a factory for numbered, translucent ghost capsules. Every object is
 * parented under the root given to the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OneManHeist
{
    /// <summary>ステージを実行時に組み立てた結果。</summary>
    public class StageRefs
    {
        public PlayerController player;
        public GhostRecorder recorder;
        public Vector3 startPoint;
        /// <summary>
        /// Takes a ghost index and returns a new ghost under the stage root.
        /// </summary>
        public Func<int, GameObject> ghostFactory;
        /// <summary>
        /// Filled in build order: door, switch, gem, exit, then the player, and StartRun resets
        /// them in that order.
        /// </summary>
        public List<IResettable> resettables = new List<IResettable>();
    }

    /// <summary>
    /// プレハブの参照を避け、箱(Primitive)とトリガーをコードだけで配置する。
    /// </summary>
    public class StageBuilder
    {
        /// <summary>
        /// One colour per ghost index, repeating every four, so the fifth ghost takes the first
        /// colour again.
        /// </summary>
        static readonly Color[] GhostPalette =
        {
            new Color(0.3f, 0.85f, 1f),
            new Color(1f, 0.55f, 0.85f),
            new Color(1f, 0.8f, 0.3f),
            new Color(0.6f, 1f, 0.55f),
        };

        /// <summary>
        /// Parent of every created object, so the whole stage hangs under one transform.
        /// </summary>
        readonly Transform root;

        public StageBuilder(Transform root)
        {
            this.root = root;
        }

        public StageRefs Build()
        {
            var refs = new StageRefs();

            // 床と外壁
            BuildBox("Ground", new Vector3(0, -0.5f, 1f), new Vector3(13, 1, 19),
                     new Color(0.18f, 0.20f, 0.26f));
            BuildBox("Wall_L", new Vector3(-6.4f, 1.5f, 1f), new Vector3(0.4f, 3.0f, 19f),
                     WallColor());
            BuildBox("Wall_R", new Vector3(6.4f, 1.5f, 1f), new Vector3(0.4f, 3.0f, 19f),
                     WallColor());
            BuildBox("Wall_Btm", new Vector3(0, 1.5f, -8.2f), new Vector3(13, 3.0f, 0.4f),
                     WallColor());
            BuildBox("Wall_Top", new Vector3(0, 1.5f, 10.2f), new Vector3(13, 3.0f, 0.4f),
                     WallColor());

            // 扉つき仕切り壁（中央が扉の開口 -1.25..1.25）
            BuildBox("Mid_L", new Vector3(-3.75f, 1.5f, 2f), new Vector3(5.0f, 3.0f, 0.4f),
                     WallColor());
            BuildBox("Mid_R", new Vector3(3.75f, 1.5f, 2f), new Vector3(5.0f, 3.0f, 0.4f),
                     WallColor());

            // Fills the 2.5-wide gap between the 5-wide segments, the left spanning -6.25 to -1.25
            // and the right 1.25 to 6.25.
            var doorGo = BuildBox("Door", new Vector3(0, 1.5f, 2f),
                                  new Vector3(2.5f, 3.0f, 0.4f), new Color(0.55f, 0.4f, 0.25f));
            // Door's Awake runs here and captures the position just set as the closed position.
            var door = doorGo.AddComponent<Door>();
            refs.resettables.Add(door);

            // スイッチ（プレイヤーは離れた位置に待機するので、最初は常に非押下）
            var switchGo = BuildBox("Switch", new Vector3(-3.5f, 0.1f, -3f),
                                    new Vector3(1.8f, 0.2f, 1.8f), new Color(0.6f, 0.2f, 0.2f));
            // A trigger, so bodies pass over it and only raise the enter and exit events Switch
            // counts.
            switchGo.GetComponent<Collider>().isTrigger = true;
            var sw = switchGo.AddComponent<Switch>();
            // The switch knows its door, but the door does not know the switch.
            sw.door = door;
            refs.resettables.Add(sw);

            // 宝石（扉の先。スイッチを押さないとたどり着けない）
            var gemGo = BuildBox("Gem", new Vector3(0, 1f, 6f),
                                 new Vector3(0.7f, 0.7f, 0.7f), new Color(1f, 0.2f, 0.8f));
            // The tilt is set before Gem's Awake, but only the position is stored for resets.
            gemGo.transform.rotation = Quaternion.Euler(0f, 45f, 45f);
            gemGo.GetComponent<Collider>().isTrigger = true;
            var gem = gemGo.AddComponent<Gem>();
            refs.resettables.Add(gem);

            // ゴール（宝石を持って乗るとクリア）
            var exitGo = BuildBox("Exit", new Vector3(3.5f, 0.1f, 8.5f),
                                  new Vector3(2.2f, 0.2f, 2.2f), new Color(0.2f, 0.9f, 0.5f));
            exitGo.GetComponent<Collider>().isTrigger = true;
            var exit = exitGo.AddComponent<Exit>();
            refs.resettables.Add(exit);

            // プレイヤー
            var start = new Vector3(3.5f, 1f, -5f);
            var playerGo = BuildCapsule("Player", start, new Color(1f, 0.95f, 0.4f));
            var rb = playerGo.AddComponent<Rigidbody>();
            rb.useGravity = true;
            playerGo.AddComponent<SwitchActivator>();
            // Its Awake freezes X and Z rotation on the Rigidbody added above and creates the
            // input reader.
            var pc = playerGo.AddComponent<PlayerController>();
            pc.Configure(start);
            // On the player object itself, so it samples the player's own transform.
            var recorder = playerGo.AddComponent<GhostRecorder>();

            refs.player = pc;
            refs.recorder = recorder;
            refs.startPoint = start;
            refs.resettables.Add(pc);

            // A method bound to this builder, so ghosts are parented under the same root.
            refs.ghostFactory = CreateGhost;
            return refs;
        }

        GameObject CreateGhost(int index)
        {
            // Index 5 gives 5 % 4 = 1, the second colour.
            var c = GhostPalette[index % GhostPalette.Length];
            var go = GameObject.CreatePrimitive(PrimitiveType.Capsule);
            go.name = $"Ghost_{index + 1}";
            go.transform.SetParent(root);
            go.GetComponent<Collider>().isTrigger = true; // ゴーストは他の物体をすり抜ける

            var rb = go.AddComponent<Rigidbody>();
            // Kinematic and without gravity, so only GhostPlayer's direct transform writes move
            // it.
            rb.isKinematic = true;
            rb.useGravity = false;
            // スイッチを起動できるが、扉などの固体判定は無視する
            go.AddComponent<SwitchActivator>();
            go.AddComponent<GhostPlayer>();

            var col = c;
            // The body is drawn at alpha 0.45 and the marker rod at 0.85, both in the ghost's
            // palette colour.
            col.a = 0.45f;
            go.GetComponent<Renderer>().material = MaterialFactory.Transparent(col);

            // 頭上に目印となる半透明の棒。
            var arrow = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            // Without its collider, only the capsule body overlaps triggers.
            UnityEngine.Object.Destroy(arrow.GetComponent<Collider>());
            arrow.transform.SetParent(go.transform);
            arrow.transform.localPosition = new Vector3(0f, 2.4f, 0f);
            arrow.transform.localScale = new Vector3(0.12f, 1.3f, 0.12f);
            var arrowCol = c;
            arrowCol.a = 0.85f;
            arrow.GetComponent<Renderer>().material = MaterialFactory.Transparent(arrowCol);
            return go;
        }

        GameObject BuildBox(string name, Vector3 pos, Vector3 size, Color color)
        {
            var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.name = name;
            go.transform.SetParent(root);
            go.transform.position = pos;
            // The primitive cube is 1 unit per side, so under the unscaled root its scale equals
            // its size in world units.
            go.transform.localScale = size;
            MaterialFactory.SetColor(go, color);
            return go;
        }

        GameObject BuildCapsule(string name, Vector3 pos, Color color)
        {
            var go = GameObject.CreatePrimitive(PrimitiveType.Capsule);
            go.name = name;
            go.transform.SetParent(root);
            go.transform.position = pos;
            MaterialFactory.SetColor(go, color);
            return go;
        }

        static Color WallColor() => new Color(0.32f, 0.36f, 0.45f);
    }
}
