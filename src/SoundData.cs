/*
 * Asset holding sound categories and a play limit from 1 to 1000. The Save context-menu command
 * calls Init on each category in order.
 */
using Dalsaza.Client.Sound;
using UnityEngine;

[CreateAssetMenu(fileName = "Data_Sound", menuName = "ScriptableObjects/SoundData", order = 1)]
public class SoundData : ScriptableObject
{
    [System.Serializable]
    public class Sound2
    {
        public enum Sound
        {
            reza,
            ali
        }
    }
    [NonReorderable]
    public SoundController.SoundCategory[] categories;
    [Range(1, 1000)]
    public int maxPlay = 20;
    [ContextMenu("Save")]
    public void SaveData()
    {
        for (int i = 0; i < categories.Length; i++)
        {
            categories[i].Init();
        }
    }
}
