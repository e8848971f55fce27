/*
 * Component whose Start and Update have empty bodies.
 */
using UnityEngine;

public class EffectReciveCurrencyController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
