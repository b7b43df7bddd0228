/*
 * Shared map tints as RGB colors with full alpha. RegionDisplayMode reuses conqueredSector, and
 * GroupWarRegionController picks among the three sector colors.
 */
using UnityEngine;

namespace mercApp.map {
public static class MapColors {
    public static readonly Color challengeActive = new Color(0.85f, 0.3f, 0.2f);
    public static readonly Color challengeDefault = new Color(0.4f, 0.4f, 0.4f);
    public static readonly Color userRegion = new Color(0.0f, 0.68f, 0.94f);
    public static readonly Color battledSector = new Color(0.9f, 0.2f, 0.15f);
    public static readonly Color conqueredSector = new Color(0.42f, 0.7f, 0.3f);
    public static readonly Color freeSector = new Color(0.9f, 0.88f, 0.8f);
}
}
