/*
 * Holds an inspector-set array of currency effect components.
 */
using UnityEngine;

public class EffectReciveCurrencyManager : MonoBehaviour
{

    public EffectReciveCurrencyController[] items;
}
