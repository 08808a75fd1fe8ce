/*
 * Static time sources for the clocks. Game time is read at most once per 5 seconds into one array
 * shared by every caller. Real time is built fresh on each call from UTC plus an offset. Init must
 * run first, because GetWorldTime uses the stopwatch it creates.
 */
namespace WiseClocks
{
    using System;
    using System.Diagnostics;
    using Eco.Gameplay.Players;
    using Eco.Gameplay.Property;
    using Eco.Shared.Math;
    using Eco.Shared.Networking;
    using Eco.Shared.Utils;
    using Eco.Simulation.Time;
    using Eco.World;

    public class ClockUtils
    {
        public static long lastTick;
        private static readonly long interval = 5000;
        public static Stopwatch stopwatch;
        public static float[] worldTime;
        private static DateTime dt;
        public static void Init()
        {
            stopwatch = new Stopwatch();
            worldTime = new float[3];
            stopwatch.Start();
        }
        public static float[] GetWorldTime()
        {
            // Until the first refresh, the cached array stays all zeros.
            if (stopwatch.ElapsedMilliseconds > interval)
            {
                float hour = WorldTime.TimeOfDay;
                worldTime[0] = hour;
                worldTime[1] = hour % 1;
                // Example: TimeOfDay 15.5 gives [1] = 0.5 and [2] = 3.5/12 ≈ 0.292. Exactly 12.0
                // is not reduced and gives 1.0.
                if (hour > 12) { hour -= 12; }
                worldTime[2] = hour / 12;
                stopwatch.Restart();
            }
            return worldTime;
        }
        public static float[] GetRealTime(float timezoneOffset)
        {
            float[] rt = new float[3];

            dt = DateTime.UtcNow.AddHours(timezoneOffset);
            float hour = dt.Hour;
            rt[0] = hour;
            rt[1] = (float)dt.Minute / 60;
            if (dt.Hour > 12)
            {
                hour -= 12;
            }
            // Uses whole minutes: 15:30 gives 0.292, and 12:30 gives 1 + 0.5/12 ≈ 1.042.
            rt[2] = (hour / 12) + (rt[1] / 12);
            return rt;
        }
        public static int getUTCoff()
        {
            // TimeSpan.Hours drops minutes, so a +5:30 offset yields 5.
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).Hours;
        }
    }
}
