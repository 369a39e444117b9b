/*
 * Enums shared across the game for collision groups, boss phases, player states and eight-way
 * directions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// Starts at 1 and the rest count up, so Enemy is 2, Bullet 3, and so on through Tile at 9; the
    /// values are cast to int for CollisionNumber and NoCollisionWith.
    /// </summary>
    public enum CollisionNumbers
    {
        Player = 1,
        Enemy,
        Bullet,
        NegativeTile,
        Shield,
        PlayerShield,
        Turret,
        Object,
        Tile
    }

    /// <summary>
    /// The boss code moves from One to Four as health drops.
    /// </summary>
    enum Phase
    {
        Start,
        One,
        Two,
        Three,
        Four,
        Five,
        Dead,
        Complete
    }

    public enum PlayerState
    {
        Stopped,
        Moving,
        Boosting,
        PhaseIn,
        PhaseOut,
        Dead
    }

    /// <summary>
    /// Eight directions clockwise from UP, with values 0 to 7.
    /// </summary>
    public enum Direction
    {
        UP,
        UPRIGHT,
        RIGHT,
        DOWNRIGHT,
        DOWN,
        DOWNLEFT,
        LEFT,
        UPLEFT
    }
}
