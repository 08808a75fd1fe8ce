/*
 * Per-clock settings component shown in the object's UI: a serialized time-zone offset plus a
 * switch between game time and real time, set by two RPC buttons. Each change raises
 * settingsChanged, which the clock object reads and clears on its next tick to force a redraw of
 * the hands.
 */
namespace WiseClocks
{
    using System;
    using Eco.Core.Controller;
    using Eco.Core.Utils;
    using Eco.Gameplay.Aliases;
    using Eco.Gameplay.Blocks;
    using Eco.Gameplay.Components;
    using Eco.Gameplay.Components.Auth;
    using Eco.Gameplay.Components.Store;
    using Eco.Gameplay.Disasters;
    using Eco.Gameplay.DynamicValues;
    using Eco.Gameplay.EntityGroups;
    using Eco.Gameplay.GameActions;
    using Eco.Gameplay.Housing;
    using Eco.Gameplay.Interactions;
    using Eco.Gameplay.Items;
    using Eco.Gameplay.Minimap;
    using Eco.Gameplay.Objects;
    using Eco.Gameplay.Occupancy;
    using Eco.Gameplay.Players;
    using Eco.Gameplay.Property;
    using Eco.Gameplay.Skills;
    using Eco.Shared;
    using Eco.Shared.Localization;
    using Eco.Shared.Math;
    using Eco.Shared.Networking;
    using Eco.Shared.Serialization;
    using Eco.Shared.Services;
    using Eco.Shared.Utils;
    using Eco.Shared.View;
    using Eco.Gameplay.Systems.Chat;
    using Eco.Shared.Utils;

    [Serialized]
    [LocDisplayName("Clock Settings")]
    [AutogenClass]
    public class WiseClockComponent : WorldObjectComponent, IChatCommandHandler
    {
        /// <summary>
        /// Backing field for TimeZoneOffset; writing it directly skips the change flag.
        /// </summary>
        [Serialized] private float TZ;
        /// <summary>
        /// Limited to -12 through 14 hours. A fractional value such as 5.5 goes to
        /// DateTime.AddHours as 5 h 30 min.
        /// </summary>
        [SyncToView]
        [Serialized, Autogen, AutoRPC]
        [Range(-12, 14)]
        public float TimeZoneOffset { 
            get 
            { 
                return this.TZ; 
            } 
            set 
            { 
                this.TZ = value;
                this.settingsChanged = true;
            } 
        }

        [Serialized]
        public bool EcoTime = false;
        /// <summary>
        /// Not serialized, so it is false after a load.
        /// </summary>
        public bool settingsChanged = false;

        [RPC, Autogen]
        public void DisplayRealTime(Player player)
        {
            // Replies only to the player who pressed the button, then switches to real time and
            // flags a redraw.
            player.Msg(Localizer.DoStr("The clock shows a Real world time"));
            this.EcoTime = false;
            settingsChanged = true;
        }

        [RPC, Autogen]
        public void DisplayGameTime(Player player)
        {
            // Same flow as DisplayRealTime, but selects cached game time.
            player.Msg(Localizer.DoStr("The clock shows a Eco world time"));
            this.EcoTime = true;
            settingsChanged = true;
        }
    }
}
