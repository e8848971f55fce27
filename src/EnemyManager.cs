/*
 * Runs the enemy side of a battle. It spawns timed waves of soldiers from per-type object pools,
 * counts the enemies still alive for the HUD, and ends the level with a win when its own base
 * dies. InitData rebuilds the wave data, scaled hp and pool set for the current timeline stage;
 * Restart calls it and resets the wave cursor. FixedUpdate spawns only after Play clears end. Each
 * spawned wave advances the cursor, and End sets end again after the last wave.
 */
using System.Collections.Generic;
using Dalsaza.Helper.Singleton;
using Dalsaza.Client.Sound;
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
using UnityEngine;
using UnityEngine.Events;
using Dalsaza.system;
using BreakInfinity;

public class EnemyManager : SpawnCharacter
{
    /// <summary>
    /// Starts true, so nothing spawns until Play is called; Restart does not change it.
    /// </summary>
    public bool end = true;
    [Header("-> Data")]
    public WaveEnemy data;
    /// <summary>
    /// Starts each level as the sum of all wave counts and drops by one per Remove; the HUD shows
    /// this number.
    /// </summary>
    public int alive;
    /// <summary>
    /// Index into data.waves of the next wave to spawn.
    /// </summary>
    int wave;
    /// <summary>
    /// Seconds gathered toward the current wave's delay, stepped by the fixed timestep.
    /// </summary>
    float cashTime;

    public Vector2 rangeMakeX;
    public Vector2 rangeMakeY;

    [Header("-> Detail")]
    public List<ObjectPool<Characater>> pools = new List<ObjectPool<Characater>>();
    public float fireRate = 0.5f;
    [Header("-> Effect")]
    public ParticleSystem destoryParticle;
    List<Characater> characters = new List<Characater>();

    private Characater cashSpawn;
    
    void Awake()
    {
        base.Awake();
    }
    public void Init()
    {
        InitData();
    }
   
    public override void Start()
    {
        base.Start();
        UpdateShower();
        print(Screen.width.ToString() + "_" + Screen.height.ToString());
    }
    
    void FixedUpdate()
    {
        if (GameManager.playing && !end)
        {
            Spawn();
        }
    }
    public override void Restart()
    {
        base.Restart();
        wave = 0;
        cashTime = 0;
        InitData();
        UpdateShower();
    }
    /// <summary>
    /// Sets scaled hp, counts enemies, and keeps only the pools that the current waves use. It then
    /// restarts the ambient sound.
    /// </summary>
    void InitData()
    {
        hp = data.hp;
        int index = (int)GameManager.timeLine.indexTimeLine.value;
        // The multiplier is 1.1 × (index − 2), so index 3 gives ×1.1, index 4 gives ×2.2 and index
        // 5 gives ×3.3. Lower indexes keep data.hp unchanged.
        if(index >= 3)
        {
            hp *= (BigDouble)(1.1f * (index - 2));
        }
        
        ResetHp();
        characters.Clear();
        alive = 0;
        // Collects each distinct soldier prefab used by the waves and sums their counts into
        // alive.
        for (int i = data.waves.Length - 1; i > -1; i--)
        {
            if (!characters.Contains(data.stage.soldiers[(int)data.waves[i].soldier].prefab))
            {
                characters.Add(data.stage.soldiers[(int)data.waves[i].soldier].prefab);
            }

            alive += data.waves[i].count;
        }
        bool change = false;
        for (int i = pools.Count - 1; i > -1; i--)
        {
            for (int j = 0, l = pools[i].Items.Length; j < l; j++)
            {
                pools[i].Items[j].ReStart();

            }

        }
        // Pools are matched to needed prefabs by name. A matched prefab is dropped from characters
        // because it already has a pool. A pool that matches nothing is destroyed, and the loop
        // runs backwards so RemoveAt does not skip entries.
        for (int i = pools.Count - 1; i > -1; i--)
        {
            change = false;
            pools[i].HideAll();
            for (int j = characters.Count - 1; j > -1; j--)
            {
                if (pools[i].prefab.name == characters[j].name)
                {
                    change = true;
                    characters.RemoveAt(j);
                }
            }
            if (!change)
            {

                pools[i].DestoryAll();
                pools.RemoveAt(i);
            }

        }

        // Any prefab still left in characters has no pool yet, so it gets a new hidden pool of 30.
        for (int i = 0; i < characters.Count; i++)
        {
            pools.Add(new ObjectPool<Characater>(characters[i], null, 30));
            pools[pools.Count - 1].HideAll();
        }

        Singleton<SoundController>.Instance.Stop((int)data.ambient_sfx);
        Singleton<SoundController>.Instance.Play((int)data.ambient_sfx);
    }

    /// <summary>
    /// Returns a free object from the pool whose prefab name matches, or null (with a log) if no
    /// pool has that name.
    /// </summary>
    Characater FindEnemy(Characater _data)
    {
        for (int i = pools.Count - 1; i > -1; i--)
        {
            if (_data.name == pools[i].prefab.name)
            {
                return pools[i].EmptyObject;
            }
        }
        Debug.Log("-----> Not Found");
        return null;
    }
    void Spawn()
    {
        // Spawns on the first fixed step after cashTime passes the delay. Subtracting the delay,
        // instead of zeroing it, carries the overshoot into the next wave's timer.
        if (cashTime > data.waves[wave].delay)
        {
            cashTime -= data.waves[wave].delay;
            SpawnCharacter();

        }
        else
        {
            cashTime += Time.fixedDeltaTime;
        }
    }
    /// <summary>
    /// Spawns the whole wave at once. Each unit gets a random x offset from this manager's position
    /// and a random absolute y, and it is aimed at the mirrored x.
    /// </summary>
    void SpawnCharacter()
    {
        for (int i = 0; i < data.waves[wave].count; i++)
        {
            Vector2 _pos;
            _pos.x = transform.position.x + Random.RandomRange(rangeMakeX.x, rangeMakeX.y);
            _pos.y = Random.RandomRange(rangeMakeY.x, rangeMakeY.y);
            cashSpawn = FindEnemy(data.stage.soldiers[(int)data.waves[wave].soldier].prefab);
            Add(cashSpawn);
            cashSpawn.Born(_isEnemy: isEnemy, _merge: false, _start: _pos, _target: new Vector2(-_pos.x, _pos.y));

        }

        wave++;
        // The friendly side retargets once the new enemies exist.
        GameManager.level.friend.FindTarget();
        // After the last wave, End stops FixedUpdate from calling Spawn again, because Spawn would
        // otherwise index past data.waves.
        if (wave >= data.waves.Length)
        {
            End();
        }
    }

    public override void Remove(Characater _enemy)
    {
        base.Remove(_enemy);
        if (isEnemy)
        {
            GameManager.dailyMission.Use(DailyMission.Msision.Defeat_Enemy);
        }
        // alive drops for every removed character, whether or not isEnemy is set.
        alive--;
        UpdateShower();
    }
    public void Play()
    {
        end = false;
    }

    void UpdateShower()
    {
        GameManager.level.HUD.ShowCountEnemy(alive);
    }

    public void End()
    {
        end = true;
        print("--------------<End>---------------");
    }
    public override void Dead()
    {
        base.Dead();
        Singleton<SoundController>.Instance.Stop((int)data.ambient_sfx);
        GameManager.level.Win();
        destoryParticle.Play(true);
    }
    public override void Hit()
    {
        base.Hit();
    }
    public override void UpdateHp()
    {
        base.UpdateHp();
    }
    /// <summary>
    /// Every hit on this base also grants a reward equal to the damage dealt, placed at the base's
    /// position.
    /// </summary>
    public override void Damage(BigDouble _value, bool _isEnemy, bool _isMerge)
    {
        base.Damage(_value, _isEnemy, _isMerge);
        GameManager.level.AddReward(_value, transform.position);
    }
}
