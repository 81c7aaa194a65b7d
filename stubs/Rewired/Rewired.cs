// Stand-in for the Rewired input plug-in (commercial, not to be had here): its players, their
// actions and joysticks, worked by the host in place of real controllers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();

        public class PlayerHelper
        {
            public IList<Player> Players { get; } = new List<Player>();
            public int playerCount { get { return Players.Count; } }
            public Player GetPlayer(int playerId) { return Players[playerId]; }
        }

        public class ControllerHelper
        {
            public bool GetAnyButton() { return players.Players.Any(player => player.AnyButtonDown); }
        }
    }

    public class Player
    {
        readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        public readonly int id;
        public readonly ControllerHelper controllers = new ControllerHelper();

        public Player(int id) { this.id = id; }

        public bool GetButtonDown(string action) { return Down(action); }
        public bool GetNegativeButtonDown(string action) { return Down("-" + action); }
        internal bool AnyButtonDown { get { return downFrames.Keys.Any(Down); } }

        /// <summary>For the host: the action ("-Action" for its negative side) goes down in the next frame.</summary>
        public void Press(string action) { downFrames[action] = Time.frameCount + 1; }

        bool Down(string action)
        {
            int frame;
            return controllers.joystickCount > 0 && downFrames.TryGetValue(action, out frame) && frame == Time.frameCount;
        }

        /// <summary>The host plugs and unplugs the player's joysticks.</summary>
        public class ControllerHelper { public int joystickCount; }
    }
}

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : MonoBehaviour { public bool UseAllRewiredGamePlayers { get; set; } }
}
