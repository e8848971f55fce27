/*
 * A tower type that adds nothing to BaseTower.
 */
using static Dalsaza.SpecialData;
using Dalsaza.Tool.Upgrade;
using UnityEngine;

public class MainTower : BaseTower
{
}
