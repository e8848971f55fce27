/*
 * Adds factor to number every LateUpdate and prints the running BigDouble total to the console.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public BreakInfinity.BigDouble number;
    public BreakInfinity.BigDouble factor;
    private void LateUpdate()
    {
        number += factor;
        print(number);
    }
}
