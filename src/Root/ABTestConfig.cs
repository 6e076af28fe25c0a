namespace Root
{
    /// <summary>
    /// A/B test settings; nothing here reads a member.
    /// </summary>
    public class ABTestConfig
    {
    }
}
