public static class Messages
{
    /// <summary>
    /// Tests compare output against these constants, not copies of the text.
    /// </summary>
    public const string Bond1 = "The golem trusts you now. Press 1 to call it to follow you.";
    public const string Bond2 = "Press 2 to tell the golem to stay where it is.";
    public const string GolemIsAfraid = "The golem is afraid of you.";
}
