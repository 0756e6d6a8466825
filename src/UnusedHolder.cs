/// <summary>
/// Internal class with only an empty public constructor and no state.
/// </summary>
internal class UnusedHolder
{
    public UnusedHolder()
    {
    }
}
