namespace Dalsaza.Tool.Upgrade
{
    /// <summary>
    /// Empty class with this name; the upgrade files use BreakInfinity.BigDouble.
    /// </summary>
    public class bigdouble
    {
    }
}
