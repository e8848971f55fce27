using Dalsaza.Client.View;
using in2D.CrystalFireParticle;
using UnityEngine;

/// <summary>
/// Empty component; nothing in it runs.
/// </summary>
public class ItemShower : MonoBehaviour
{
    
}
