/*
 * Base world object for both wall clocks. On each SetTime call it pulls either cached game time or
 * real UTC time shifted by the component's offset from ClockUtils. It sends hand animation states
 * only when the three time values differ from those it last sent or the settings component flags a
 * change. Subclasses must assign clockSettings in Initialize and call SetTime from Tick.
 */
using System;
using System.Linq;
using Eco.Core.Controller;
using Eco.Core.PropertyHandling;
using Eco.Gameplay.Aliases;
using Eco.Gameplay.Automation;
using Eco.Gameplay.Blocks;
using Eco.Gameplay.Civics.Petitions;
using Eco.Gameplay.Components;
using Eco.Gameplay.Components.Auth;
using Eco.Gameplay.Components.Store;
using Eco.Gameplay.Components.VehicleModules;
using Eco.Gameplay.Disasters;
using Eco.Gameplay.DynamicValues;
using Eco.Gameplay.Economy;
using Eco.Gameplay.EntityGroups;
using Eco.Gameplay.GameActions;
using Eco.Gameplay.Housing;
using Eco.Gameplay.Interactions;
using Eco.Gameplay.Items;
using Eco.Gameplay.Modules;
using Eco.Gameplay.Minimap;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Occupancy;
using Eco.Gameplay.Pipes;
using Eco.Gameplay.Pipes.Gases;
using Eco.Gameplay.Pipes.LiquidComponents;
using Eco.Gameplay.Plants;
using Eco.Gameplay.Players;
using Eco.Gameplay.Property;
using Eco.Gameplay.Random;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Items;
using Eco.Gameplay.Systems.TextLinks;
using Eco.Gameplay.Systems.Tooltip;
using Eco.Gameplay.Systems.Localization;
using Eco.Gameplay.Systems.Messaging.Notifications;
using Eco.Gameplay.Systems.NewTooltip;
using Eco.Gameplay.Systems.Messaging.Chat.Channels;
using Eco.Gameplay.Systems.Chat;
using Eco.Gameplay.Pipes.LiquidComponents;
using Eco.Gameplay.Systems.TextLinks;
using Eco.Gameplay.Mods.TechTree;
using Eco.Gameplay.Objects;
using Eco.Shared;
using Eco.Shared.Math;
using Eco.Shared.Localization;
using Eco.Shared.Serialization;
using Eco.Shared.Utils;
using Eco.Shared.View;
using Eco.Shared.Networking;
using Eco.Shared.Items;
using Eco.Simulation.Types;
using Eco.Gameplay.Civics.Demographics;
using Eco.Gameplay.Economy;
using Eco.Gameplay.Government;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Systems.Tooltip;
using Eco.Shared.Math;
using Eco.Shared.Utils;
using Eco.Shared.View;
using Eco.Core.Serialization;
using Eco.Shared.Networking;
using Eco.Gameplay.Systems;
using Eco.Core.Utils;
using Eco.World;
using Eco.World.Blocks;
using Eco.Shared.Localization;
using Eco.Shared.Services;
using Eco.Shared.Serialization;
using Eco.Shared.Utils;
using Eco.Shared.Math;
using Eco.Gameplay.Systems.TextLinks;
using Eco.Gameplay.Players;
using Eco.Gameplay.Items;
using Eco.Shared.Math;
using Eco.Shared.Utils;
using Eco.Shared.View;
using Eco.Shared.Localization;
using Eco.Core.Serialization;
using Eco.Gameplay.Minimap;
using Eco.Gameplay.Property;
using Eco.World;
using Eco.Simulation.Time;

namespace Eco.Mods.TechTree
{
	using System;
	using System.Linq;
    using WiseClocks;

    /// <summary>This is our worldobject class.</summary>
    public class WiseClockObject : WorldObject
    {
        /// <summary>
        /// Three slots filled by ClockUtils: [0] hour of day, [1] fraction of the hour used for the
        /// minute hand, and [2] position on a 12-hour dial used for the hour hand. In game-time
        /// mode this references ClockUtils' shared static array, not a private copy.
        /// </summary>
        protected float[] time;
        /// <summary>
        /// Values last sent to the animation. It is a separate array, so the comparison still works
        /// when time is the shared static array.
        /// </summary>
        protected float[] last;
        protected int lastTimeZone;
        protected WiseClockComponent clockSettings;

        public WiseClockObject()
        {
            this.time = new float[3];
            this.last = new float[3];
        }

        protected void SetTime()
        {
            if (this.clockSettings.EcoTime)
            {
                time = ClockUtils.GetWorldTime();
            }
            else
            {
                time = ClockUtils.GetRealTime(this.clockSettings.TimeZoneOffset);
            }
            this.updateTime();
        }

        private void updateTime()
        {
            // last starts as zeros, so the first tick pushes states unless the source also reports
            // all zeros. settingsChanged forces a push after an RPC or offset change even when the
            // values match.
            if (!this.time.SequenceEqual(last) || this.clockSettings.settingsChanged)
            {
                // Example: 15:30 gives h = 3.5/12 ≈ 0.292 and m = 0.5.
                SetAnimatedState("h", this.time[2]);
                SetAnimatedState("m", this.time[1]);
                // Copies the values rather than the reference; sharing one array would make every
                // later comparison match.
                Array.Copy(this.time, this.last, 3);
                // Cleared here, so each settings change forces exactly one push.
                this.clockSettings.settingsChanged = false;
            }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
