/*
 * A timer that counts game time up to a limit, reports when the limit is reached, and raises
 * evenly spaced ticks within each period. UpdateTimerAndCheck must be called every frame. It sets
 * a tick flag that TickReached consumes, and a nested timer can keep that flag up for tickLength
 * seconds. When the limit is reached everything resets and the next period starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    public class Timer
    {
        double timer;
        double timeLimit;
        bool tick;
        int amountOfTicks;
        int ticksReached;
        bool prolongTick;
        double tickLength;
        Timer prolongTickTimer;

        public double CurrentTime
        {
            get { return timer; }
        }

        public double MaxTimeLimit
        {
            get { return timeLimit; }
            set { timeLimit = value; }
        }

        public double TimeLeft
        {
            get { return timeLimit - timer; }
        }

        public double CurrentTimeLimit
        {
            get { return timeLimit; }
            set { timeLimit = value; }
        }

        public double Percentage
        {
            get { return (timer / timeLimit) * 100; }
        }

        public int AmountOfTicks
        {
            get { return amountOfTicks; }
            set { amountOfTicks = value; }
        }

        public int TicksReached
        {
            get { return ticksReached; }
        }

        /// <summary>
        /// Creates the nested timer on demand, so a tick length can be given after construction.
        /// </summary>
        public double TickLength
        {
            get { return tickLength; }
            set
            {
                tickLength = value;
                if (prolongTickTimer == null)
                    prolongTickTimer = new Timer();
                prolongTickTimer.SetTimeLimit(tickLength);
            }
        }

        public Timer()
            : this(0)
        {
        }

        public Timer(double timeLimit)
            : this(timeLimit, 1, 0)
        {

        }

        public Timer(double timeLimit, int tickAmount, double length)
        {
            this.timeLimit = timeLimit;
            amountOfTicks = tickAmount;
            tickLength = length;
            ticksReached = 0;

            // The nested timer exists only when the length is nonzero. Every use of it below is
            // guarded by tickLength != 0.
            if (tickLength != 0)
                prolongTickTimer = new Timer(tickLength);
        }

        public bool UpdateTimerAndCheck(GameTime gameTime)
        {
            timer += gameTime.ElapsedGameTime.TotalSeconds;

            // 100 / AmountOfTicks is integer division: with 3 ticks the thresholds are 0%, 33% and
            // 66%. Because ticksReached starts at 0, the first update of each period always ticks.
            if (Percentage >= (100 / AmountOfTicks) * ticksReached)
            {
                ticksReached++;
                tick = true;
                if (tickLength != 0)
                {
                    prolongTick = true;
                    prolongTickTimer.Reset();
                }
            }

            if (tickLength != 0)
            {
                // While a tick is being held, the nested timer runs; once it completes, the next
                // TickReached call clears the flag.
                if (prolongTick)
                    if (prolongTickTimer.UpdateTimerAndCheck(gameTime))
                        prolongTick = false;
            }

            // Reset sets the time back to zero instead of subtracting the limit, so any time past
            // the limit is dropped.
            if (timer >= timeLimit)
            {
                Reset();
                return true;
            }
            else
                return false;
        }

        public void Reset()
        {
            timer = 0;
            tick = false;
            ticksReached = 0;
            prolongTick = false;
            if (tickLength != 0)
                prolongTickTimer.Reset();
        }

        public void SetTimeLimit(double time)
        {
            timeLimit = time;
        }

        /// <summary>
        /// Returns true once per tick, or on every call while the hold window is open.
        /// </summary>
        public bool TickReached()
        {
            if (tick)
            {
                if (!prolongTick)
                    tick = false;
                return true;
            }
            else
                return false;
        }
    }

    
}
