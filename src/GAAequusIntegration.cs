/*
 * Declares a static ListenForImpressions method that takes a callback of two strings.
 */
using System;

public class GAAequusIntegration
{
    public static void ListenForImpressions(Action<string, string> callback)
    {
    }
}
