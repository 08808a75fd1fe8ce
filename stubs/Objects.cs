// Stand-in for the game server: world objects, their components and items, housing, positions and the
// world's blocks, as far as the mod calls them, with the placing and picking up that the server does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Eco.Gameplay.Housing;
using Eco.Gameplay.Items;
using Eco.Shared.Localization;
using Eco.Shared.Math;

namespace Eco.Shared.Math
{
    public record struct Vector3(float x, float y, float z);

    public record struct Vector3i(int X, int Y, int Z);

    /// <summary>A facing, turned Yaw degrees clockwise (seen from above) from looking along +z.</summary>
    public readonly record struct Quaternion(float Yaw)
    {
        /// <summary>The facing's right-hand direction: +x when it looks along +z.</summary>
        public System.Numerics.Vector3 Right
        {
            get
            {
                float radians = this.Yaw * MathF.PI / 180;
                // Rounded so that the four facings along the axes give exact unit steps.
                return new(MathF.Round(MathF.Cos(radians), 5), 0, MathF.Round(-MathF.Sin(radians), 5));
            }
        }
    }
}

namespace Eco.World
{
    /// <summary>A block of the world; ToString() gives its type's name.</summary>
    public class Block { }
    public class EmptyBlock : Block { }
    public class WallBlock : Block { }

    public static class World
    {
        static readonly Dictionary<Vector3i, Block> blocks = new();

        public static void SetBlock(Vector3i position, Block block) => blocks[position] = block;

        public static Block GetBlock(Vector3i position) => blocks.GetValueOrDefault(position) ?? new EmptyBlock();
    }
}

namespace Eco.Gameplay.Housing
{
    public class HousingValue
    {
        public enum RoomCategory { Living }

        public RoomCategory Category { get; set; }
        public float Val { get; set; }
        public string TypeForRoomLimit { get; set; }
        public float DiminishingReturnPercent { get; set; }
    }
}

namespace Eco.Gameplay.Items
{
    public abstract class Item
    {
        public virtual LocString DisplayName => new(this.GetType().GetCustomAttribute<LocDisplayNameAttribute>()?.Name ?? this.GetType().Name);
        public virtual LocString DisplayDescription => default;
    }
}

namespace Eco.Gameplay.Objects
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponentAttribute(Type componentType) : Attribute
    {
        public Type ComponentType { get; } = componentType;
    }

    public abstract class WorldObjectComponent { }

    public interface IRepresentsItem
    {
        Type RepresentedItemType { get; }
    }

    public abstract class WorldObject
    {
        readonly List<WorldObjectComponent> components = new();

        /// <summary>The hand and other animation states as the players' view would draw them.</summary>
        public Dictionary<string, float> AnimatedStates { get; } = new();

        public virtual LocString DisplayName => new(this.GetType().Name);
        public Vector3 Position { get; set; }
        public Vector3i Position3i => new((int)MathF.Floor(this.Position.x), (int)MathF.Floor(this.Position.y), (int)MathF.Floor(this.Position.z));
        public Quaternion Rotation { get; set; }

        /// <summary>What the server does when a player places the object: one of each required
        /// component, its place and facing, then Initialize and OnCreate.</summary>
        internal void Place(Vector3 position, Quaternion rotation)
        {
            foreach (var type in this.GetType().GetCustomAttributes<RequireComponentAttribute>(true).Select(a => a.ComponentType).Distinct())
                this.components.Add((WorldObjectComponent)Activator.CreateInstance(type));
            this.Position = position;
            this.Rotation = rotation;
            this.Initialize();
            this.OnCreate();
        }

        /// <summary>What the server does when a player picks the object up: the item it represents.</summary>
        public Item PickUp() => (Item)Activator.CreateInstance(((IRepresentsItem)this).RepresentedItemType);

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        public void SetAnimatedState(string state, float value) => this.AnimatedStates[state] = value;

        protected virtual void Initialize() { }
        protected virtual void OnCreate() { }
        public virtual void Tick() { }
    }

    public abstract class WorldObjectItem<T> : Item where T : WorldObject, new()
    {
        /// <summary>A player places this item at a position and facing: the server creates its object there.</summary>
        public T Place(Vector3 position, Quaternion rotation)
        {
            var placed = new T();
            placed.Place(position, rotation);
            return placed;
        }
    }
}

namespace Eco.Gameplay.Components.Auth
{
    public class PropertyAuthComponent : Eco.Gameplay.Objects.WorldObjectComponent { }
}

namespace Eco.Gameplay.Minimap
{
    public class MinimapComponent : Eco.Gameplay.Objects.WorldObjectComponent
    {
        /// <summary>The minimap group the object shows under.</summary>
        public LocString Group { get; private set; }

        public void Initialize(LocString group) => this.Group = group;
    }
}

namespace Eco.Gameplay.Components
{
    public class HousingComponent : Eco.Gameplay.Objects.WorldObjectComponent
    {
        public HousingValue HomeValue { get; private set; }

        public void Set(HousingValue value) => this.HomeValue = value;
    }
}
