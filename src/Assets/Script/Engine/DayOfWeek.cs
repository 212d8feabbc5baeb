/*
 * Days of the week, Sunday as 0 through Saturday as 6.
 */
using System;

namespace Assets.Script.Engine
{
    public enum DayOfWeek
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }
}
