/*
 * Hands each seasonal event handler its event data from the current user model, and refreshes
 * whenever the user model reports a change.
 */
using mercApp.models;

namespace scene
{
    public class SpecialEventsController : UnityEngine.MonoBehaviour
    {
        public EasterHandler easter;
        public XmasHandler xmas;
        public HalloweenHandler halloween;
        public AdventHandler advent;

        private void Start()
        {
            ChangeEventSource<User>.Changed += Refresh;
        }

        public void Refresh()
        {
            // Each handler receives its own event from the current user, or null while the intro runs.
            PrepareForIntro(GameController.instance.intro.IsRunning());
        }

        /// <summary>
        /// With introRunning true, all four handlers get null. Callers can pass the flag themselves
        /// instead of reading it from the intro.
        /// </summary>
        public void PrepareForIntro(bool introRunning)
        {
            easter.SetData(introRunning ? null : Models.user.easterEvent);
            advent.SetData(introRunning ? null : Models.user.adventCalendarEvent);
            xmas.SetData(introRunning ? null : Models.user.xmasEvent);
            halloween.SetData(introRunning ? null : Models.user.halloweenEvent);
        }
    }
}
