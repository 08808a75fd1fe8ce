// The start: does the game server's part for the clock mod (stubs/ stands in for the server's API).
// It starts the mod's plugins and recipes, places both clocks, ticks them and presses their buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Eco.Core.Plugins.Interfaces;
using Eco.Core.Utils;
using Eco.Gameplay.Components;
using Eco.Gameplay.Items;
using Eco.Gameplay.Minimap;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Players;
using Eco.Gameplay.Skills;
using Eco.Mods.TechTree;
using Eco.Shared.Math;
using Eco.Simulation.Time;
using WiseClocks;

foreach (var plugin in Server.StartPlugins())
    Console.WriteLine($"Plugin started: {plugin.GetType().FullName}, status: \"{plugin.GetStatus()}\"");

Server.CreateRecipes();
Console.WriteLine($"\nRecipes at the {nameof(MachinistTableObject)}:");
foreach (var family in CraftingComponent.RecipesAt(typeof(MachinistTableObject)))
{
    var skill = (RequiresSkillAttribute)Attribute.GetCustomAttribute(family.GetType(), typeof(RequiresSkillAttribute));
    Console.WriteLine($"  {family.DisplayName}: needs {skill.SkillType.Name} {skill.Level}");
    foreach (var recipe in family.Recipes)
    {
        foreach (var i in recipe.Ingredients)
            Console.WriteLine($"    ingredient {i.Quantity} {i.Item.Name}" + (i.Skill == null ? "" : $" (scaled by {i.Skill.Name}, {i.Talent.Name})"));
        foreach (var p in recipe.Items)
            Console.WriteLine($"    product {p.Quantity} {p.Item.Name}");
    }
    Console.WriteLine($"    labour {family.LaborInCalories.Value} calories, experience {family.ExperienceOnCraft}, time {family.CraftMinutes.Value} minutes");
}

// One clock faces +z with a wall block in the cell behind it; the other faces +x in the open.
Eco.World.World.SetBlock(new Vector3i(0, 1, -1), new Eco.World.WallBlock());
Vector3 wallSpot = new(0.5f, 1.5f, 0.5f), openSpot = new(5.5f, 1.5f, 0.5f);
WM_WallClockItem wallItem = new();
WM_OldstyleClockItem oldstyleItem = new();
var byWall = Show(wallItem, wallItem.Place(wallSpot, new Quaternion(0)), wallSpot);
var inOpen = Show(oldstyleItem, oldstyleItem.Place(openSpot, new Quaternion(90)), openSpot);

Console.WriteLine($"\nUTC now {DateTime.UtcNow:HH:mm}; {byWall.DisplayName} at offset 5.5, {inOpen.DisplayName} at offset 0");
byWall.GetComponent<WiseClockComponent>().TimeZoneOffset = 5.5f;
Tick();

var player = new Player();
var settings = inOpen.GetComponent<WiseClockComponent>();
settings.DisplayGameTime(player);
WorldTime.TimeOfDay = 14.5f;
Console.WriteLine($"\nPlayer pressed \"Display Game Time\" on {inOpen.DisplayName}: {player.Messages.Last()}");
Console.WriteLine("World time of day set to 14.5; ticking until the 5 s interval has passed");
while (ClockUtils.stopwatch.ElapsedMilliseconds <= 5000)
{
    Tick(print: false);
    Thread.Sleep(500);
}
Tick();

settings.DisplayRealTime(player);
Console.WriteLine($"\nPlayer pressed \"Display Real Time\" on {inOpen.DisplayName}: {player.Messages.Last()}");
Tick();

void Tick(bool print = true)
{
    foreach (var clock in new WorldObject[] { byWall, inOpen })
    {
        clock.Tick();
        if (print)
            Console.WriteLine($"  {clock.DisplayName} hands: h {clock.AnimatedStates["h"]:0.###} m {clock.AnimatedStates["m"]:0.###}");
    }
}

static WorldObject Show(Item item, WorldObject clock, Vector3 at)
{
    var housing = clock.GetComponent<HousingComponent>().HomeValue;
    Console.WriteLine($"\nPlaced {item.DisplayName} ({item.DisplayDescription}) as {clock.DisplayName}");
    Console.WriteLine($"  minimap group {clock.GetComponent<MinimapComponent>().Group}; housing {housing.Category} {housing.Val}, room limit \"{housing.TypeForRoomLimit}\", diminishing {housing.DiminishingReturnPercent}");
    Console.WriteLine($"  position placed {at}, after OnCreate {clock.Position}; picked up gives {clock.PickUp().GetType().Name}");
    return clock;
}

/// <summary>What the game server does at start for this mod.</summary>
public static class Server
{
    static readonly Type[] ModTypes = typeof(ClockUtils).Assembly.GetTypes();

    /// <summary>Creates each server plugin of the mod and initializes those that ask for it.</summary>
    public static List<IServerPlugin> StartPlugins()
    {
        var plugins = ModTypes.Where(t => typeof(IServerPlugin).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
            .Select(t => (IServerPlugin)Activator.CreateInstance(t)).ToList();
        foreach (var plugin in plugins.OfType<IInitializablePlugin>())
            plugin.Initialize(new TimedTask());
        return plugins;
    }

    /// <summary>Creates every recipe family, each of which registers itself at its table.</summary>
    public static void CreateRecipes()
    {
        foreach (var type in ModTypes.Where(t => typeof(RecipeFamily).IsAssignableFrom(t) && !t.IsAbstract))
            Activator.CreateInstance(type);
    }
}
