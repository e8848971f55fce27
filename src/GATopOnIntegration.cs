using UnityEngine;
#if (UNITY_ANDROID || UNITY_IOS)
#pragma warning disable 0618
#endif

public class GATopOnIntegration
{
    public static void ListenForImpressions(System.Action<string> callback)
    {
    }
}
