/*
 * Server plugin whose startup hook creates and starts ClockUtils' stopwatch and world-time array.
 * GetStatus returns an empty string.
 */
namespace WiseClocks
{
    using Eco.Core.Plugins.Interfaces;
    using Eco.Core.Utils;

    public class Init
    {
        public class WiseClocksModInit : IModKitPlugin, IServerPlugin, IInitializablePlugin
        {
            public string GetStatus()
            {
                return "";
            }
            public void Initialize(TimedTask timer)
            {
                ClockUtils.Init();
            }
        }
    }
}
