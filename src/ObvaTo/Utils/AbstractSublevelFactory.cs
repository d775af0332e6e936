/*
 * Turns a sublevel number from 1 to 125 into a LevelConfig. CreateSublevel runs its steps in a
 * fixed order: validate the level, derive the group of five, then colour count, starting points,
 * initial amount, growth rate and critical mass. Each step is virtual, so a subclass can replace
 * one step. Critical mass must run after initial amount because it scales it. The fields hold both
 * the defaults and each step's result, so they persist on the instance between calls.
 */
using ObvaTo.Interfaces;
using UnityEngine;

namespace ObvaTo.Utils
{
    public abstract class AbstractSublevelFactory : SublevelFactoryInterface
    {
        protected int criticalMass = 0;
        protected int levelModulo = 0;
        protected int sublevel = 1;
        protected int numberOfColors = 4;
        protected int startingPoints = 25;
        protected int initialAmount = 10;
        protected int growthRate = 4;

        public LevelConfig CreateSublevel(int level)
        {
            SanitizeLevel(level);
            InitAdditionalData();

            CalculateNumberOfColors();
            CalculateStartingPoints();
            CalculateInitialAmount();
            CalculateGrowthRate();
            CalculateCriticalMass();

            return new LevelConfig(
                this.numberOfColors,
                this.startingPoints,
                this.initialAmount,
                this.growthRate,
                this.criticalMass);
        }

        protected virtual void SanitizeLevel(int level)
        {
            // A value outside 1–125 leaves the previous sublevel in place, which is 1 on a new
            // instance.
            if (level > 0 && level <= 125)
            {
                this.sublevel = level;
            }
        }

        protected virtual void InitAdditionalData()
        {
            // Groups of five: sublevels 1–5 give 0, 6–10 give 1, and 121–125 give 24.
            this.levelModulo = (this.sublevel - 1) / 5;
        }

        protected virtual void CalculateNumberOfColors()
        {
            // Each block of 25 sublevels is one tier: 1–25 gives 4 colours, 26–50 gives 6, 51–75
            // gives 8, 76–100 gives 12 and 101–125 gives 16.
            switch ((this.sublevel - 1) / 25)
            {
                case 0:
                    this.numberOfColors = 4;
                    break;
                case 1:
                    this.numberOfColors = 6;
                    break;
                case 2:
                    this.numberOfColors = 8;
                    break;
                case 3:
                    this.numberOfColors = 12;
                    break;
                case 4:
                    this.numberOfColors = 16;
                    break;
            }
        }

        protected virtual void CalculateStartingPoints()
        {
            //We don't use this parameter in this level, but you can modify it if you want.
        }

        protected virtual void CalculateInitialAmount()
        {
            // These are the tier and the position within it. For example, sublevel 30 is tier 1,
            // position 4, giving 50 + 10*4 = 90 balls.
            int linearSublevel = (this.sublevel - 1) / 25;
            int linearSubsublevel = (this.sublevel - 1) % 25;
            switch (linearSublevel)
            {
                case 0:
                    this.initialAmount = 10 + (5 * linearSubsublevel);
                    break;
                case 1:
                    this.initialAmount = 50 + (10 * linearSubsublevel);
                    break;
                case 2:
                    this.initialAmount = 100 + (15 * linearSubsublevel);
                    break;
                case 3:
                    this.initialAmount = 150 + (20 * linearSubsublevel);
                    break;
                case 4:
                    this.initialAmount = 200 + (25 * linearSubsublevel);
                    break;
            }
        }

        protected virtual void CalculateGrowthRate()
        {
            // The group number is added to the field's current value. On a new instance, sublevel
            // 12 gives 4 + (11/5 = 2) = 6.
            this.growthRate = this.growthRate + this.levelModulo;
        }

        protected virtual void CalculateCriticalMass()
        {
            float criticalMassNumerator;
            // The thresholds only separate sublevels within the first tier; every sublevel above
            // 20 uses 1.2.
            if (this.sublevel > 20)
            {
                criticalMassNumerator = 1.2f;
            }
            else if (this.sublevel > 15)
            {
                criticalMassNumerator = 1.3f;
            }
            else if (this.sublevel > 10)
            {
                criticalMassNumerator = 1.4f;
            }
            else if (this.sublevel > 5)
            {
                criticalMassNumerator = 1.5f;
            }
            else
            {
                criticalMassNumerator = 2f;
            }
            // The cast truncates toward zero. For example, sublevel 7 has 40 balls and 40*1.5 =
            // 60, while sublevel 30 gives 90*1.2 = 108.
            this.criticalMass = (int)(this.initialAmount * criticalMassNumerator);
        }

    }
}
