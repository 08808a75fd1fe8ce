// Stand-in for the game server: recipes, skills and the crafting tables' recipe lists as far as the mod
// calls them, and the game's own content that its recipes name.
using System;
using System.Collections.Generic;
using Eco.Gameplay.DynamicValues;
using Eco.Gameplay.Items;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Skills;
using Eco.Shared.Localization;

namespace Eco.Gameplay.Skills
{
    public class RequiresSkillAttribute(Type skillType, int level) : Attribute
    {
        public Type SkillType { get; } = skillType;
        public int Level { get; } = level;
    }

    public abstract class Skill { }
    public abstract class Talent { }
}

namespace Eco.Gameplay.DynamicValues
{
    /// <summary>A value that starts at Value and is scaled by a skill and its talents; a craft time keeps the recipe it is for.</summary>
    public record DynamicValue(float Value, Type Skill, params Type[] Talents)
    {
        public Type Recipe { get; init; }
    }
}

namespace Eco.Gameplay.Items
{
    public class IngredientElement
    {
        public Type Item { get; }
        public float Quantity { get; }
        public Type Skill { get; }
        public Type Talent { get; }

        /// <summary>
        /// This stub ignores isStatic and keeps the quantity as given. In Eco, a static
        /// ingredient's quantity is not changed by skill or talent modifiers.
        /// </summary>
        public IngredientElement(Type item, float quantity, bool isStatic)
        {
            this.Item = item;
            this.Quantity = quantity;
        }

        public IngredientElement(Type item, float quantity, Type skill, Type talent) : this(item, quantity, false)
        {
            this.Skill = skill;
            this.Talent = talent;
        }
    }

    public abstract class CraftingElement
    {
        public Type Item { get; protected init; }
        public int Quantity { get; protected init; }
    }

    public class CraftingElement<T> : CraftingElement where T : Item
    {
        public CraftingElement(int quantity)
        {
            this.Item = typeof(T);
            this.Quantity = quantity;
        }
    }

    public record Recipe(string Name, LocString DisplayName, IngredientElement[] Ingredients, CraftingElement[] Items);

    public abstract class RecipeFamily
    {
        public List<Recipe> Recipes { get; set; }
        public DynamicValue LaborInCalories { get; set; }
        public float ExperienceOnCraft { get; set; }
        public DynamicValue CraftMinutes { get; set; }
        public LocString DisplayName { get; private set; }

        public static DynamicValue CreateLaborInCaloriesValue(float calories, Type skill) => new(calories, skill);

        public static DynamicValue CreateCraftTimeValue(Type recipeType, float minutes, Type skill, params Type[] talents) => new(minutes, skill, talents) { Recipe = recipeType };

        public void Initialize(LocString displayName, Type recipeType) => this.DisplayName = displayName;
    }
}

namespace Eco.Gameplay.Components
{
    public class CraftingComponent : WorldObjectComponent
    {
        static readonly Dictionary<Type, List<RecipeFamily>> recipes = new();

        public static void AddRecipe(Type tableType, RecipeFamily recipe)
        {
            if (!recipes.TryGetValue(tableType, out var list))
                recipes[tableType] = list = new();
            list.Add(recipe);
        }

        /// <summary>The recipes a player sees at a table of this type.</summary>
        public static IReadOnlyList<RecipeFamily> RecipesAt(Type tableType) => recipes.GetValueOrDefault(tableType) ?? new();
    }
}

namespace Eco.Mods.TechTree
{
    public class BasicEngineeringSkill : Skill { }
    public class BasicEngineeringLavishResourcesTalent : Talent { }
    public class BasicEngineeringFocusedSpeedTalent : Talent { }
    public class BasicEngineeringParallelSpeedTalent : Talent { }
    public class LumberItem : Item { }
    public class GlassItem : Item { }
    public class IronGearItem : Item { }
    public class GoldBarItem : Item { }
    public class IronBarItem : Item { }
    public class MachinistTableObject : WorldObject { }
}
