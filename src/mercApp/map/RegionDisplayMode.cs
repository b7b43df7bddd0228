/*
 * Holds the region tints. CONQUERED shares the group war conquered-sector color, while the other
 * modes define their own colors here.
 */
using UnityEngine;

namespace mercApp.map {
/// <summary>
/// Tint of a campaign region by its progress.
/// </summary>
public class RegionDisplayMode {
    public static readonly RegionDisplayMode CURRENT = new RegionDisplayMode(new Color(0.96f, 0.76f, 0.2f));
    public static readonly RegionDisplayMode CONQUERED = new RegionDisplayMode(MapColors.conqueredSector);
    public static readonly RegionDisplayMode CONQUERED_OUTPOST = new RegionDisplayMode(new Color(0.25f, 0.6f, 0.62f));
    public static readonly RegionDisplayMode DEFAULT = new RegionDisplayMode(new Color(0.55f, 0.52f, 0.47f));
    public static readonly RegionDisplayMode OUTPOST = new RegionDisplayMode(new Color(0.45f, 0.5f, 0.52f));

    public readonly Color color;

    /// <summary>
    /// The private constructor limits instances to the five fields above, so modes can be compared
    /// by reference.
    /// </summary>
    private RegionDisplayMode(Color color) {
        this.color = color;
    }
}
}
