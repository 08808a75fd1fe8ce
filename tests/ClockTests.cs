/*
 * Checks the clock mod through the Server class: starting its plugin, placing both clocks, ticking
 * them, pressing their buttons and registering their recipes. Each clock is made with Item.Place,
 * so it gets its required components and runs Initialize and OnCreate, and each test reads the
 * hands from AnimatedStates "h" and "m". Real-time checks work out the expected hands from UtcNow
 * both before and after the tick and accept either. That way a minute that turns during the tick
 * does not fail the test. The tests share static state and run one after another, so world time,
 * wall blocks and plugin starts carry over between them.
 */
using System;
using System.Linq;
using System.Threading;
using Eco.Core.Plugins.Interfaces;
using Eco.Gameplay.Components;
using Eco.Gameplay.Components.Auth;
using Eco.Gameplay.Items;
using Eco.Gameplay.Minimap;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Players;
using Eco.Gameplay.Skills;
using Eco.Mods.TechTree;
using Eco.Shared.Math;
using Eco.Simulation.Time;
using WiseClocks;
using Xunit;

// The tests share the mod's static state (ClockUtils, the world's time, the registered recipes).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClockTests
{
    /// <summary>
    /// Facing +z, the cell behind is (-21, 1, -22), where no test sets a block, so the clock keeps
    /// its placed position.
    /// </summary>
    static WorldObject PlaceInOpen() => new WM_WallClockItem().Place(new Vector3(-20.5f, 1.5f, -20.5f), new Quaternion(0));

    /// <summary>The hands as GetRealTime draws the given time: minute turn, then hour turn on a 12-hour dial.</summary>
    static (float h, float m) Hands(DateTime t)
    {
        // Worked example: 15:30 gives m = 0.5 and hour 3, so h = 3/12 + 0.5/12 ≈ 0.2917; hour 0
        // stays 0.
        float m = t.Minute / 60f;
        return ((t.Hour > 12 ? t.Hour - 12 : t.Hour) / 12f + m / 12, m);
    }

    static void AssertShowsRealTime(WorldObject clock, Func<DateTime> zoneNow)
    {
        // Reading the hands on both sides of Tick lets a minute that turns in between match either
        // value.
        var before = Hands(zoneNow());
        clock.Tick();
        var after = Hands(zoneNow());
        var shown = (clock.AnimatedStates["h"], clock.AnimatedStates["m"]);
        Assert.True(shown == before || shown == after, $"hands {shown}, expected {before} or {after}");
    }

    [Fact]
    public void ServerStartInitializesTheClockUtilities()
    {
        // StartPlugins finds every IServerPlugin type in the mod's assembly, so this asserts that
        // the mod has exactly one.
        var plugin = Assert.Single(Server.StartPlugins());
        Assert.IsType<Init.WiseClocksModInit>(plugin);
        Assert.Equal("", plugin.GetStatus());
        // A new time of day is not read before the first 5 s interval has passed.
        WorldTime.TimeOfDay = 14.5f;
        // Three zeros are expected: the hour, the minute fraction and the hour hand before any
        // read.
        Assert.Equal(new float[3], ClockUtils.GetWorldTime());
    }

    [Fact]
    public void PlacedClocksAreSetUpAndOnlyTheOneByAWallMoves()
    {
        // Facing +x, the cell behind lies at -x.
        Eco.World.World.SetBlock(new Vector3i(9, 1, 10), new Eco.World.WallBlock());
        // At yaw 90 the clock looks along +x, so (9, 1, 10), set just above, is the cell behind
        // (10, 1, 10).
        var byWall = new WM_WallClockItem().Place(new Vector3(10.5f, 1.5f, 10.5f), new Quaternion(90));
        var inOpen = new WM_OldstyleClockItem().Place(new Vector3(20.5f, 1.5f, 20.5f), new Quaternion(90));

        // The clock has moved from 10.5 to 10.12, 0.38 toward the wall, compared to four decimals.
        Assert.Equal(10.12f, byWall.Position.x, 4);
        // Nothing is set at (19, 1, 20), so this clock stays where it was placed.
        Assert.Equal(new Vector3(20.5f, 1.5f, 20.5f), inOpen.Position);
        // The expected housing value is 2 for the wall clock and 3 for the oldstyle clock.
        foreach (var (clock, value) in new (WorldObject, float)[] { (byWall, 2), (inOpen, 3) })
        {
            var housing = clock.GetComponent<HousingComponent>().HomeValue;
            Assert.Equal((value, "Clock", 0.1f), (housing.Val, housing.TypeForRoomLimit, housing.DiminishingReturnPercent));
            Assert.Equal("Clocks", clock.GetComponent<MinimapComponent>().Group.Text);
            Assert.NotNull(clock.GetComponent<PropertyAuthComponent>());
        }
        Assert.IsType<WM_WallClockItem>(byWall.PickUp());
        Assert.IsType<WM_OldstyleClockItem>(inOpen.PickUp());
    }

    [Fact]
    public void HandsShowRealTimeInTheClocksZoneAndRedrawWhenItChanges()
    {
        var clock = PlaceInOpen();
        var settings = clock.GetComponent<WiseClockComponent>();
        settings.TimeZoneOffset = 5.5f;
        // Setting the offset back to 0 afterwards checks that the hands are redrawn when only the
        // offset changes.
        AssertShowsRealTime(clock, () => DateTime.UtcNow.AddHours(5.5));
        settings.TimeZoneOffset = 0;
        AssertShowsRealTime(clock, () => DateTime.UtcNow);
    }

    [Fact]
    public void GameTimeButtonShowsTheWorldsTimeAndRealTimeButtonGoesBack()
    {
        // Started again here so that ClockUtils is initialized whichever test runs first.
        Server.StartPlugins();
        var clock = PlaceInOpen();
        var settings = clock.GetComponent<WiseClockComponent>();
        var player = new Player();

        settings.DisplayGameTime(player);
        WorldTime.TimeOfDay = 14.5f;
        // 5100 ms goes just past the 5 s interval, so the tick below reads the new time of day.
        Thread.Sleep(5100);
        clock.Tick();
        Assert.Equal("The clock shows a Eco world time", player.Messages.Last().Text);
        // 14.5 is hour 14, which becomes 2 on the dial, plus 0.5 of an hour: h = 2/12 + 0.5/12.
        Assert.Equal(2.5f / 12, clock.AnimatedStates["h"], 4);
        Assert.Equal(0.5f, clock.AnimatedStates["m"], 4);

        // The read restarts the interval: a new time of day waits for the next one.
        WorldTime.TimeOfDay = 3;
        clock.Tick();
        // If time of day 3 had been read, the minute hand would be 0, so 0.5 shows that no new
        // read happened.
        Assert.Equal(0.5f, clock.AnimatedStates["m"], 4);

        settings.DisplayRealTime(player);
        Assert.Equal("The clock shows a Real world time", player.Messages.Last().Text);
        AssertShowsRealTime(clock, () => DateTime.UtcNow);
    }

    [Fact]
    public void AfternoonHourHandTurnsOnATwelveHourDial()
    {
        var now = DateTime.UtcNow;
        // An offset that lands near half past three in the afternoon.
        float[] time = ClockUtils.GetRealTime(15.5f - now.Hour - now.Minute / 60f);
        Assert.Equal(15, time[0]);
        // time[1] is the minute fraction, so the hour hand is 3/12 plus a twelfth of it.
        Assert.Equal(3f / 12 + time[1] / 12, time[2], 5);
    }

    [Fact]
    public void ServerUtcOffsetIsInWholeHoursOfItsTimeZone()
    {
        string old = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // Kolkata is UTC+5:30, and 5 is expected because only whole hours are kept.
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            // TimeZoneInfo caches the local zone, so the cache must be cleared for the new TZ to
            // be read.
            TimeZoneInfo.ClearCachedData();
            Assert.Equal(5, ClockUtils.getUTCoff());
        }
        finally
        {
            // If TZ was unset, old is null, and setting null removes the variable again.
            Environment.SetEnvironmentVariable("TZ", old);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void BothRecipesAreRegisteredAtTheMachinistTable()
    {
        // Each RecipeFamily registers itself at its table when created. This is the only test that
        // calls CreateRecipes, so each name should appear once.
        Server.CreateRecipes();
        var recipes = CraftingComponent.RecipesAt(typeof(MachinistTableObject));
        foreach (var (name, level, ingredients, product) in new[]
        {
            ("Simple Wall Clock", 3, "1 GlassItem, 2 IronGearItem, 5 IronBarItem", typeof(WM_WallClockItem)),
            ("Oldstyle Clock", 4, "1 LumberItem, 1 GlassItem, 2 IronGearItem, 1 GoldBarItem", typeof(WM_OldstyleClockItem)),
        })
        {
            var family = Assert.Single(recipes, r => r.DisplayName.Text == name);
            var skill = (RequiresSkillAttribute)Attribute.GetCustomAttribute(family.GetType(), typeof(RequiresSkillAttribute));
            Assert.Equal((typeof(BasicEngineeringSkill), level), (skill.SkillType, skill.Level));
            var recipe = Assert.Single(family.Recipes);
            // The ingredients must appear in the order the recipe lists them.
            Assert.Equal(ingredients, string.Join(", ", recipe.Ingredients.Select(i => $"{i.Quantity} {i.Item.Name}")));
            Assert.Equal(typeof(BasicEngineeringLavishResourcesTalent), recipe.Ingredients.Last().Talent);
            var made = Assert.Single(recipe.Items);
            Assert.Equal((product, 1), (made.Item, made.Quantity));
            Assert.Equal((200f, 10f, 5f), (family.LaborInCalories.Value, family.ExperienceOnCraft, family.CraftMinutes.Value));
            // CreateCraftTimeValue stores the recipe type in the craft-time value, and here that
            // must be the family's own type.
            Assert.Equal(family.GetType(), family.CraftMinutes.Recipe);
        }
    }
}
