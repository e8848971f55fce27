/*
 * Holds the upgrade level data that a tower component carries.
 */
using Dalsaza.Tool.Upgrade;
using UnityEngine;

public class BaseTower : MonoBehaviour
{
    public UpgradeData level;
}
