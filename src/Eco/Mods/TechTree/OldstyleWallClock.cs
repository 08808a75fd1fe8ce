/*
 * Defines the oldstyle wall clock: an item that places WM_OldstyleClockObject and gives 3
 * living-room housing points, and the world object itself. On creation the object nudges itself
 * toward an adjacent wall block, and on every tick it refreshes its hands through the inherited
 * SetTime. Initialize must run before the first Tick, because it stores the WiseClockComponent
 * that SetTime reads. Alongside these sits WM_WallClockRecipe, which crafts WM_WallClockItem, not
 * the oldstyle clock, at the machinist table.
 */
using System;
using System.Collections.Generic;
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
using System.ComponentModel;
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

namespace Eco.Mods.TechTree
{
    using Eco.Gameplay.Components.Auth;
    using System;
    using System.Collections.Generic;
    using WiseClocks;

    /// <summary>
    /// Inventory item that places a WM_OldstyleClockObject. Its housing value is exposed both as an
    /// instance tooltip and as a static value that the object copies during Initialize.
    /// </summary>
    [Serialized]
    [LocDisplayName("Oldstyle wall clock")]
    public class WM_OldstyleClockItem : WorldObjectItem<WM_OldstyleClockObject>
    {
        public override LocString DisplayDescription { get { return Localizer.DoStr("Oldstyle wall clock."); } }

        static WM_OldstyleClockItem()
        {
        }

        [TooltipChildren] public HousingValue HousingTooltip { get { return HousingVal; } }
        /// <summary>
        /// Builds a new HousingValue on every access: 3 points in the Living category with a 0.1
        /// diminishing-return percent. The limit type "Clock" is the same string the simple wall
        /// clock uses, so both clock kinds share one room-limit type.
        /// </summary>
        [TooltipChildren] public static HousingValue HousingVal { get { return new HousingValue()
                                                {
                                                    Category = HousingValue.RoomCategory.Living,
                                                    Val = 3,
                                                    TypeForRoomLimit = "Clock",
                                                    DiminishingReturnPercent = 0.1f
                                                };}}
    }

    /// <summary>
    /// Placed oldstyle clock. The required components supply ownership, a minimap entry, housing,
    /// and the per-clock time settings that the base class reads.
    /// </summary>
    [RequireComponent(typeof(PropertyAuthComponent))]
    [RequireComponent(typeof(MinimapComponent))]
    [RequireComponent(typeof(HousingComponent))]
    [RequireComponent(typeof(WiseClockComponent))]
    [Serialized]
    public class WM_OldstyleClockObject : WiseClockObject, IRepresentsItem
    {
        public override LocString DisplayName { get { return Localizer.DoStr("Oldstyle Clock"); } }

        public virtual Type RepresentedItemType { get { return typeof(WM_OldstyleClockItem); } }

        /// <summary>
        /// Registers the minimap category, copies the item's housing value into the housing
        /// component, and caches the settings component in clockSettings. SetTime dereferences that
        /// field, so this must happen before Tick runs.
        /// </summary>
        protected override void Initialize()
        {
            this.GetComponent<MinimapComponent>().Initialize(Localizer.DoStr("Clocks"));
            this.GetComponent<HousingComponent>().Set(WM_OldstyleClockItem.HousingVal);
            this.clockSettings = this.GetComponent<WiseClockComponent>();
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // move up the wall a bit if next to a wall block
            Vector3 thisPosition = this.Position;
            Vector3i thisPosition3i = this.Position3i;
            // Steps one cell along Right turned a quarter turn in the horizontal plane: Right =
            // (1,0,0) gives X += 0 and Z -= 1. The int casts truncate, so only axis-aligned
            // rotations move the cell. With Right near (0.707,0,0.707) both casts give 0, and the
            // check lands on the clock's own cell.
            thisPosition3i.X += (int)this.Rotation.Right.Z;
            thisPosition3i.Z -= (int)this.Rotation.Right.X;
            // The block is matched by its ToString text containing "Wall", so any block whose text
            // includes that word triggers the shift.
            if (World.World.GetBlock(thisPosition3i).ToString().Contains("Wall"))
            {
                // Shifts the float position 0.38 units in that same direction; Right = (1,0,0)
                // moves z by -0.38. The height is left unchanged.
                thisPosition.x += 0.38f * (int)this.Rotation.Right.Z;
                thisPosition.z -= 0.38f * (int)this.Rotation.Right.X;
                this.Position = thisPosition;
            }

        }

        /// <summary>
        /// Runs the base tick first, then reads the current time source. New hand states are pushed
        /// only if the values or the settings changed.
        /// </summary>
        public override void Tick()
        {
            base.Tick();
            this.SetTime();
        }
    }

    /// <summary>
    /// Recipe family for the simple wall clock item, unlocked at Basic Engineering level 3.
    /// </summary>
    [RequiresSkill(typeof(BasicEngineeringSkill), 3)]
    class WM_WallClockRecipe : RecipeFamily
    {
        public WM_WallClockRecipe()
        {
            // A single recipe. Glass and iron gears are passed with false, while the five iron
            // bars are passed with Basic Engineering and its lavish-resources talent, so that
            // amount is tied to them.
            this.Recipes = new List<Recipe>
            {
                new Recipe(
                    "SimpleWallClock",
                    Localizer.DoStr("Simple Wall Clock"),
                    new IngredientElement[]
                    {
                        new IngredientElement(typeof(GlassItem), 1, false),
                        new IngredientElement(typeof(IronGearItem), 2, false),
                        new IngredientElement(typeof(IronBarItem), 5, typeof(BasicEngineeringSkill), typeof(BasicEngineeringLavishResourcesTalent)),
                    },
                    new CraftingElement[]
                    {
                        new CraftingElement<WM_WallClockItem>(1),
                    })
            };

            // Base labor of 200 calories, created against Basic Engineering.
            this.LaborInCalories = CreateLaborInCaloriesValue(200, typeof(BasicEngineeringSkill));
            this.ExperienceOnCraft = 10;
            // Base craft time of 5 minutes, created against Basic Engineering and its focused and
            // parallel speed talents.
            this.CraftMinutes = CreateCraftTimeValue(typeof(WM_WallClockRecipe), 5, typeof(BasicEngineeringSkill), typeof(BasicEngineeringFocusedSpeedTalent), typeof(BasicEngineeringParallelSpeedTalent));

            this.Initialize(Localizer.DoStr("Simple Wall Clock"), typeof(WM_WallClockRecipe));
            // Adds the family to the machinist table, the one station this recipe is registered on
            // here.
            CraftingComponent.AddRecipe(typeof(MachinistTableObject), this);
        }
    }
}
