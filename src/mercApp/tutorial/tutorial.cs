/*
 * Defines the tutorial hint steps and a lazily built registry that returns them by name. A step's
 * name is the key for its completion record in both the user model's tutorial list and DataStore,
 * and Complete also runs a ModifyUserSystem action with that name. A caller gets a step from a
 * Tutorial accessor and calls Init to learn whether the hint applies now. Most steps mark
 * themselves complete inside Init when they return true. Tutorial.Reset clears only the DataStore
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mercApp.core;
using mercApp.models;

namespace mercApp.tutorial
{
    public abstract class ATutorialStep
    {
        protected string name { get; set; }
        public string text { get; protected set; }
        public bool useFemaleSpeaker { get; protected set; }
        public bool noSound { get; protected set; }

        /// <summary>
        /// Returns whether the hint applies now. The base version returns true and records nothing,
        /// and ShopHint relies on that.
        /// </summary>
        public virtual bool Init()
        {
            return true;
        }

        /// <summary>
        /// The list entry and the DataStore flag are written only the first time, but the
        /// ModifyUserSystem action runs on every call, repeats included.
        /// </summary>
        public virtual void Complete()
        {
            if (!Models.user.tutorial.Contains(name))
            {
                Models.user.tutorial.Add(name);
                DataStore.SetInt(name, 1);
            }
            new ModifyUserSystem("tutorialComplete", name).Run();
        }

        /// <summary>
        /// Either record on its own is enough, so a name that is present only in DataStore still
        /// counts as completed.
        /// </summary>
        public bool IsCompleted()
        {
            return
                Models.user.tutorial.Contains(name) ||
                DataStore.GetInt(name, 0) == 1;
        }
    }

    public class AvatarHint : ATutorialStep
    {
        /// <summary>
        /// The static name is both the registry key in Tutorial and the completion key. Renaming it
        /// means earlier completion records no longer match.
        /// </summary>
        public static string stepName = "avatar";

          public AvatarHint()
        {
            name = stepName;
            useFemaleSpeaker = true;
            text = Models.i18n.Get("tutorial.step.avatar");
        }

        public override bool Init()
        {
            Complete();

            return true;
        }
    }
    public class EnergyHint : ATutorialStep
    {
        public static string stepName = "energy";

        public EnergyHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.energy");
        }

        public override bool Init()
        {
			// An energy level of 1 or more suppresses the hint and leaves it incomplete, so it can
			// trigger later once energy drops below 1.
			if (Models.town.GetEnergyLevel() >= 1f) {
				return false;
			}
            Complete();

            return true;
        }
    }

    public class GroupNoTelegraphHint : ATutorialStep
    {
        public static string stepName = "groupNoTelegraph";

        public GroupNoTelegraphHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.groupNoTelegraph");
        }

        public override bool Init()
        {
            // Both branches complete the step. Once the telegraph exists, the hint is used up
            // without being shown (false); otherwise it is shown once (true).
            if (Models.town.buildings["telegraph"].level > 0)
            {
                Complete();
                return false;
            }

            Complete();

            return true;
        }
    }

    public class GroupWarSectorGrouped : ATutorialStep
    {
        public static string stepName = "groupWarSector.grouped";

        public GroupWarSectorGrouped()
        {
            name = stepName;
            text =
                Models.i18n.Get("tutorial.step.groupWarSector.grouped");
        }

        public override bool Init()
        {
            // Without a group the step returns false and stays incomplete, so it is tried again on
            // a later Init.
            if (Models.user.hasGroup == false)
                return false;

            Complete();
            return true;
        }
    }

    public class GroupWarSectorSolo : ATutorialStep
    {
        public static string stepName = "groupWarSector.solo";

        public GroupWarSectorSolo()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.groupWarSector.solo");
        }

        public override bool Init()
        {
            // Shown whenever the user has no group. Because Complete does nothing here, the step
            // keeps reappearing unless its name is already recorded by other means.
            return !Models.user.hasGroup;
        }

        public override void Complete()
        {
            //Do not complete this tutorial hint
        }
    }

    public class NoShootingRangeHint : ATutorialStep
    {
        public static string stepName = "noShootingRange";

        public NoShootingRangeHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.noShootingRange");
        }

        public override bool Init()
        {
            // Same pattern as GroupNoTelegraphHint: the step is completed either way, and the hint
            // shows only while there is no shooting range.
            if (Models.town.buildings["shootingrange"].level > 0)
            {
                Complete();
                return false;
            }

            Complete();

            return true;
        }
    }

    public class OutpostAvailableHint : ATutorialStep
    {
        public static string stepName = "outpostAvailable";

        public OutpostAvailableHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.outpostAvailable");
        }

        public override bool Init()
        {
            // Min throws InvalidOperationException if the outposts table is empty. Example: if the
            // lowest outpostID is 3, iteration 3 returns false and iteration 4 completes the step.
            if (Models.user.iteration <= Models.con.outposts.Min(x => x.Value.outpostID))
                return false;

            Complete();
            return true;
        }
    }

    public class OutpostHint : ATutorialStep
    {
        public static string stepName = "outpostMenu";

        public OutpostHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.outpostMenu");
        }

        public override bool Init()
        {
            Complete();

            return true;
        }
    }

    public class ProfileHint : ATutorialStep
    {
        public static string stepName = "profile";

        public ProfileHint()
        {
            name = stepName;
            useFemaleSpeaker = true;
            text = Models.i18n.Get("tutorial.step.profile");
        }

        public override bool Init()
        {
            Complete();

            return true;
        }
    }

    public class PVPHint : ATutorialStep
    {
        public static string stepName = "pvp";

        public PVPHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.pvp");
        }

        public override bool Init()
        {
            // Users with no rank points skip the hint and it stays incomplete.
            if (Models.user.rankPoints < 1)
                return false;

            Complete();

            return true;
        }
    }

    public class ShopHint : ATutorialStep
    {
        public static string stepName = "shop";

        /// <summary>
        /// Has no Init override, so Init returns true without completing; the step is completed
        /// only when a caller invokes Complete. Its text key uses "shopView", not the step name.
        /// </summary>
        public ShopHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.shopView");
        }
    }

    public class TelegraphReadyHint : ATutorialStep
    {
        public static string stepName = "telegraphReady";

        public TelegraphReadyHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.telegraphReady");
        }

        public override bool Init()
        {
            // The hint waits until the telegraph is built, and only then completes.
            if (Models.town.buildings["telegraph"].level <= 0)
                return false;

            Complete();

            return true;
        }
    }

    public class TrainingHint : ATutorialStep
    {
        public static string stepName = "training";

        public TrainingHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.training");
        }

        public override bool Init()
        {
            // Unlike TelegraphReadyHint this checks only for zero, so a negative level would count
            // as built.
            if (Models.town.buildings["shootingrange"].level == 0)
                return false;

            Complete();

            return true;
        }
    }

    internal class Tutorial
    {
        /// <summary>
        /// Built once, on first access, by Init. Each name maps to a single shared instance, so
        /// repeated accessor calls return the same object.
        /// </summary>
        private static Dictionary<string, ATutorialStep> _steps;

        private static void Init()
        {
            if (_initialized)
                return;

            _steps = new Dictionary<string, ATutorialStep>
            {
                {GroupWarSectorSolo.stepName, new GroupWarSectorSolo()},
                {GroupWarSectorGrouped.stepName, new GroupWarSectorGrouped()},
                {ShopHint.stepName, new ShopHint()},
                {EnergyHint.stepName, new EnergyHint()},
                {NoShootingRangeHint.stepName, new NoShootingRangeHint()},
                {TrainingHint.stepName, new TrainingHint()},
                {OutpostHint.stepName, new OutpostHint()},
                {OutpostAvailableHint.stepName, new OutpostAvailableHint()},
                {TelegraphReadyHint.stepName, new TelegraphReadyHint()},
                {GroupNoTelegraphHint.stepName, new GroupNoTelegraphHint()},
                {PVPHint.stepName, new PVPHint()},
                {AvatarHint.stepName, new AvatarHint()},
                {ProfileHint.stepName, new ProfileHint()}
            };
            _initialized = true;
        }

        /// <summary>
        /// Throws for any name not registered in Init, so a new step class needs both an entry
        /// there and an accessor.
        /// </summary>
        private static ATutorialStep Step(string stepName)
        {
            Init();

            if (!_steps.ContainsKey(stepName))
                throw new Exception("illegal tutorial step called: " + stepName);

            return _steps[stepName];
        }

        /// <summary>
        /// Deletes only the DataStore flags. Names already in Models.user.tutorial still make
        /// IsCompleted return true.
        /// </summary>
        public static void Reset()
        {
            Init();

            foreach (var step in _steps)
            {
                DataStore.DeleteKey(step.Key);
            }
        }

        #region Tutorial Steps

        /// <summary>
        /// Each accessor forwards its class's stepName to Step, which builds the registry on first
        /// use.
        /// </summary>
        public static ATutorialStep GroupWarSectorSoloStep()
        {
            return Step(GroupWarSectorSolo.stepName);
        }

        public static ATutorialStep GroupWarSectorGroupedStep()
        {
            return Step(GroupWarSectorGrouped.stepName);
        }

        public static ATutorialStep ShopStep()
        {
            return Step(ShopHint.stepName);
        }

        public static ATutorialStep EnergyStep()
        {
            return Step(EnergyHint.stepName);
        }

        public static ATutorialStep NoShootingRangeStep()
        {
            return Step(NoShootingRangeHint.stepName);
        }

        public static ATutorialStep TrainingStep()
        {
            return Step(TrainingHint.stepName);
        }

        public static ATutorialStep OutpostStep()
        {
            return Step(OutpostHint.stepName);
        }

        public static ATutorialStep OutpostAvailableStep()
        {
            return Step(OutpostAvailableHint.stepName);
        }

        public static ATutorialStep TelegraphReadyStep()
        {
            return Step(TelegraphReadyHint.stepName);
        }

        public static ATutorialStep GroupNoTelegraphStep()
        {
            return Step(GroupNoTelegraphHint.stepName);
        }

        public static ATutorialStep PVPStep()
        {
            return Step(PVPHint.stepName);
        }

        public static ATutorialStep AvatarStep()
        {
            return Step(AvatarHint.stepName);
        }

        public static ATutorialStep ProfileStep()
        {
            return Step(ProfileHint.stepName);
        }

        #endregion

        #region private

        /// <summary>
        /// The static initializer sets this to false before any static method runs, even though it
        /// is declared at the end of the class.
        /// </summary>
        private static bool _initialized = false;

        #endregion
    }
}
