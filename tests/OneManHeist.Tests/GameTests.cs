/*
 * Drives the game through the stub engine and checks what it shows on screen and in the scene.
 * BootedGame loads the game assembly and runs one frame once for the whole class, keeping the
 * manager count, player position and status text of that frame. xUnit then builds a new GameTests
 * for every test, and each of those taps リセット first. Tests act mostly through Play.Run commands
 * (keys, drag, tap, wait), with Tap finding a label's text and tapping the centre of its
 * rectangle. They read results back from UI texts and scene objects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace OneManHeist.Tests
{
    /// <summary>Boots the game once, as Unity does, and keeps what its first frame showed.</summary>
    public class BootedGame
    {
        /// <summary>
        /// The first frame's values are kept here because each test begins with a reset, which
        /// changes the run count in the status.
        /// </summary>
        public readonly int managers;
        public readonly Vector3 player;
        public readonly string status;

        public BootedGame()
        {
            Engine.Load(typeof(GameBootstrap).Assembly);
            Engine.RunFrame();
            managers = Object.FindObjectsByType<GameManager>(FindObjectsSortMode.None).Length;
            player = GameTests.Player.position;
            status = GameTests.Shown("Status");
        }
    }

    /// <summary>Played through examples/Play's commands; each test starts from リセット.</summary>
    public class GameTests : IClassFixture<BootedGame>
    {
        readonly BootedGame boot;

        public GameTests(BootedGame boot)
        {
            this.boot = boot;
            Tap("リセット");
        }

        internal static Transform Player => Object.FindFirstObjectByType<PlayerController>().transform;

        /// <summary>The text of the named UI object while it is on screen, else null.</summary>
        internal static string Shown(string name) =>
            Object.FindObjectsByType<Text>(FindObjectsSortMode.None).FirstOrDefault(t => t.name == name)?.text;

        /// <summary>
        /// A false result from Play.Run fails the test with the command itself as the message.
        /// </summary>
        static void Do(string command) => Assert.True(Play.Run(command), command);

        static void Tap(string label)
        {
            // Single throws unless exactly one text reads the label; corners 0 and 2 are bottom
            // left and top right, so their midpoint is the rectangle's centre.
            var c = new Vector3[4];
            Object.FindObjectsByType<Text>(FindObjectsSortMode.None).Single(t => t.text == label)
                .rectTransform.GetWorldCorners(c);
            Do($"tap {(c[0].x + c[2].x) / 2} {(c[0].y + c[2].y) / 2}");
        }

        /// <summary>
        /// Walks left 70 steps and up 20 onto the switch, as the switch test shows, then retries so
        /// that a ghost replays this walk and holds the door open.
        /// </summary>
        static void WalkOntoSwitchAndRetry()
        {
            Do("keys -1 0 70");
            Do("keys 0 1 20");
            Tap("リトライ");
        }

        [Fact]
        public void Boot_builds_one_stage_and_a_second_bootstrap_destroys_itself()
        {
            Assert.Equal(1, boot.managers);
            Assert.Equal("(3.50, 1.00, -5.00)", boot.player.ToString());
            Assert.Equal("周回 1  ゴースト 0", boot.status);

            var manager = GameManager.Instance;
            var second = new GameObject("GameBootstrap");
            second.AddComponent<GameBootstrap>();
            Do("wait 1");
            // The check goes through UnityEngine.Object's ==, which Unity makes true for a
            // destroyed object.
            Assert.True(second == null);
            Assert.Same(manager, GameManager.Instance);
        }

        [Fact]
        public void Keys_move_the_player_until_the_outer_wall()
        {
            Do("keys 1 0 1");
            // One step of keys 1 0 moves x from 3.5 to 3.6, so each step moves 0.1.
            Assert.Equal(3.6f, Player.position.x, 4);
            Do("keys 1 0 40");
            float x = Player.position.x;
            Assert.InRange(x, 5.6f, 5.7001f);   // the wall's inner face is at 6.2, the player 0.5 wide each side
            Do("keys 1 0 5");
            Assert.Equal(x, Player.position.x);
        }

        [Fact]
        public void Touch_drag_steers_by_its_length_but_not_from_a_button()
        {
            // The drag starts at the screen's centre (540 of 1080 wide), and its 70 pixels move
            // the player 0.5, from 3.5 to 4.
            Do("drag 540 900 70 0 10");
            Assert.Equal(4f, Player.position.x, 4);
            // An 11-pixel drag, far shorter than the 70 above, leaves the player in place.
            Do("drag 540 900 0 11 10");
            Assert.Equal("(4.00, 1.00, -5.00)", Player.position.ToString());
            string status = Shown("Status");
            Do("drag 290 160 0 300 10");   // begins on リトライ and ends off it: neither steers nor clicks
            Assert.Equal("(4.00, 1.00, -5.00)", Player.position.ToString());
            Assert.Equal(status, Shown("Status"));
        }

        [Fact]
        public void Switch_opens_the_door_only_while_stood_on()
        {
            var door = Object.FindFirstObjectByType<Door>();
            var doorCollider = door.GetComponent<Collider>();
            var pad = Object.FindFirstObjectByType<Switch>();

            Do("keys -1 0 70");
            for (int i = 0; i < 20; i++)
            {
                Do("keys 0 1 1");
                // While the door sinks, its collider stays on exactly as long as the door's y is
                // above 0.4, checked at each of the 20 steps.
                Assert.Equal(door.transform.position.y > 0.4f, doorCollider.enabled);
            }
            Assert.True(pad.Pressed);
            Assert.Equal(-0.7f, door.transform.position.y, 4);
            Assert.False(doorCollider.enabled);

            // Stepping off for 20 steps and then waiting 15 lets the door rise back to 1.5 and its
            // collider turn on again.
            Do("keys 0 -1 20");
            Do("wait 15");
            Assert.False(pad.Pressed);
            Assert.Equal(1.5f, door.transform.position.y, 4);
            Assert.True(doorCollider.enabled);

            Do("keys 1 0 35");
            Do("keys 0 1 80");
            Assert.InRange(Player.position.z, 1.2f, 1.3001f);   // the closed door stops it
        }

        [Fact]
        public void Exit_without_the_gem_shows_a_message_and_no_win()
        {
            WalkOntoSwitchAndRetry();
            Do("keys -1 0 35");
            Do("keys 0 1 80");   // through the door the ghost holds open, to the right of the gem
            Do("keys 1 0 35");
            Do("keys 0 1 55");
            Assert.Equal("宝石が必要！", Shown("Message"));
            Assert.Null(Shown("WinText"));
            // The message is temporary: 80 idle steps clear it.
            Do("wait 80");
            Assert.Null(Shown("Message"));
        }

        [Fact]
        public void A_ghost_holds_the_door_while_the_player_takes_the_gem_and_wins()
        {
            WalkOntoSwitchAndRetry();
            // The retry turned the first run's walk into one ghost.
            Assert.EndsWith("ゴースト 1", Shown("Status"));
            Assert.Equal("宝石: なし", Shown("Gem"));
            Do("keys -1 0 35");
            Do("keys 0 1 110");
            // The ghost stops where its recorded walk ends: 70 steps of -0.1 on x and 20 of +0.1
            // on z take (3.5, 1, -5) to (-3.5, 1, -3).
            Assert.Equal("(-3.50, 1.00, -3.00)", Object.FindFirstObjectByType<GhostPlayer>().transform.position.ToString());
            Assert.Equal("宝石: 所持", Shown("Gem"));
            Do("keys 1 0 35");
            Do("keys 0 1 25");
            Assert.Equal("脱出成功！ ゴースト 1 体", Shown("WinText"));
            var won = Player.position;
            // Once the game is won, movement input is ignored.
            Do("keys 0 -1 10");
            Assert.Equal(won, Player.position);
        }

        [Fact]
        public void Retry_keeps_runs_over_two_frames_and_Reset_drops_every_ghost()
        {
            // The run number is the status's first group of digits, so the test works whatever
            // count earlier tests left.
            int run = int.Parse(Regex.Match(Shown("Status"), @"\d+").Value);
            Tap("リトライ");   // two frames after the reset
            Assert.Equal($"周回 {run + 1}  ゴースト 0", Shown("Status"));
            Do("wait 1");
            Tap("リトライ");   // three frames
            Assert.Equal($"周回 {run + 2}  ゴースト 1", Shown("Status"));
            // Reset still counts as a new run, adding 1 to the count, while removing every ghost.
            Tap("リセット");
            Assert.Equal($"周回 {run + 3}  ゴースト 0", Shown("Status"));
            Assert.Empty(Object.FindObjectsByType<GhostPlayer>(FindObjectsSortMode.None));
        }
    }
}
