/*
 * Asset listing soldier data with board positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Castle/Merge/DataEnmy", fileName = "Enemy ")]
public class MergeDataEnemy : ScriptableObject
{
    public Soldier[] soldiers;

    [System.Serializable]
    public class Soldier
    {
        public Vector2 pos;
        public MergeSoldierData soldier;
    }
}
