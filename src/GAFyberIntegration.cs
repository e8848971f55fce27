/// <summary>
/// Static ListenForImpressions method that takes a single-string callback and needs no instance.
/// </summary>
public class GAFyberIntegration
{
    public static void ListenForImpressions(System.Action<string> callback)
    {
    }
}
