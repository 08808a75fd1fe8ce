// Stand-in for the game server: the attributes, text, plugin, player and world-time parts of its API
// that the mod calls. It keeps what the mod hands it where the server's part (example/) can read it.
using System;
using System.Collections.Generic;

namespace Eco.Shared.Serialization
{
    public class SerializedAttribute : Attribute { }
}

namespace Eco.Shared.Localization
{
    public class LocDisplayNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    /// <summary>Text shown to players.</summary>
    public readonly record struct LocString(string Text)
    {
        public override string ToString() => Text;
    }

    public static class Localizer
    {
        public static LocString DoStr(string text) => new(text);
    }
}

namespace Eco.Shared.Networking
{
    public class AutogenClassAttribute : Attribute { }
    public class AutogenAttribute : Attribute { }
    public class AutoRPCAttribute : Attribute { }
    public class SyncToViewAttribute : Attribute { }
    public class RPCAttribute : Attribute { }
}

namespace Eco.Core.Controller
{
    /// <summary>The bounds a settings panel allows for a value.</summary>
    public class RangeAttribute(float min, float max) : Attribute
    {
        public float Min { get; } = min;
        public float Max { get; } = max;
    }
}

namespace Eco.Gameplay.Systems.Tooltip
{
    public class TooltipChildrenAttribute : Attribute { }
}

namespace Eco.Core.Utils
{
    /// <summary>The server's timer, handed to plugins at start.</summary>
    public class TimedTask { }
}

namespace Eco.Core.Plugins.Interfaces
{
    public interface IModKitPlugin { }

    public interface IServerPlugin
    {
        string GetStatus();
    }

    public interface IInitializablePlugin
    {
        void Initialize(Eco.Core.Utils.TimedTask timer);
    }
}

namespace Eco.Gameplay.Systems.Chat
{
    public interface IChatCommandHandler { }
}

namespace Eco.Gameplay.Players
{
    using Eco.Shared.Localization;

    public class Player
    {
        /// <summary>The messages this player has been sent, oldest first.</summary>
        public List<LocString> Messages { get; } = new();

        public void Msg(LocString message) => Messages.Add(message);
    }
}

namespace Eco.Simulation.Time
{
    public static class WorldTime
    {
        /// <summary>The world's hour of day, 0 to 24: 14.5 is half past two in the afternoon.</summary>
        public static float TimeOfDay { get; set; }
    }
}
