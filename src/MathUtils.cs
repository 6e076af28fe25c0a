public static class MathUtils
{
    /// <summary>
    /// Random int from min to max, both included.
    /// </summary>
    public static int Random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }
}
