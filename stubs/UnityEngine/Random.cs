// Stand-in for the engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;

                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);

                return point;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 point;

                do
                {
                    point = insideUnitSphere;
                }
                while (point.sqrMagnitude < 1e-4f);

                return point.normalized;
            }
        }

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive itself is never returned here, unlike the
            // engine, whose float Range can give either end.
            return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>
        /// The upper end excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }
}
