// Stands in for the protector's opaque predicates that guard method bodies (FeatureFlags.HasFeature(id)).
// Their code is not in the repository. Each guard lets the body it guards run: the ids listed below answer
// true, where the body runs only when the guard is true; every other id answers false.
using System.Collections.Generic;

namespace FeatureFlags
{
    internal static class FeatureFlags
    {
        private static readonly HashSet<int> trueIds = new HashSet<int>
        {
            40, 44, 64, 132, 148, 156, 160, 200, 212, 404, 412, 416, 492, 496, 504, 604, 628, 632, 740, 840
        };

        internal static bool HasFeature(int id)
        {
            return trueIds.Contains(id);
        }
    }
}
