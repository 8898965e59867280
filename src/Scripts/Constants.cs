/*
 * Shared card tuning values: a 110 by 168 card size plus move and rotation times and speeds. Each
 * is kept private and read through a static getter with no setter.
 */
using UnityEngine;

namespace MelsaVo
{
	public class Constants
	{
        public static Vector2 CardSize => cardSize;
        public static float CardMoveTime => cardMoveTime;
        public static float CardMoveSpeed => cardMoveSpeed;
        public static float CardRotationTime => cardRotationTime;
        public static float CardRotationSpeed => cardRotationSpeed;

        private static Vector2 cardSize = new Vector2(110f, 168f);
        private const float cardMoveTime = 0.35f;
        private const float cardMoveSpeed = 15f;
        private const float cardRotationTime = 0.25f;
        private const float cardRotationSpeed = 15f;
    }
}
