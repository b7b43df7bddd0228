/*
 * Quests window with no behaviour beyond the Hide it inherits.
 */
namespace prefabs {
    public class Quests : FullscreenWindow {}
}
