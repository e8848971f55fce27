/*
 * Runs the player side of a battle. Power builds up over time, and the player spends it to spawn
 * one of three soldier types from pools. Losing ends the level. SetData sets the power refill rate
 * and hp from the stage's upgrade levels. Init builds the pools. Restart refills starting energy
 * and binds the HUD soldier buttons to Select. LateUpdate drives the refill while the game is
 * playing.
 */
using BreakInfinity;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

public class FriendManager : SpawnCharacter
{
    [Header("-> Capecity")]
    public bool statePower;
    public int nowPower;

    /// <summary>
    /// Seconds needed to earn one point of power; this is 1 / speedPowerPerSec.
    /// </summary>
    public float timeFillPower;

    public BigDouble speedPowerPerSec = 1;

    public ObjectPool<Characater>[] pools;
    /// <summary>
    /// −1 means no soldier type is chosen; SpawnCharacterRandom does nothing in that state.
    /// </summary>
    public int indexSelect = -1;
    public float fireRate = 0.5f;
    public float cashTime;
    public int length;

    public Vector2 rangeMakeX;
    public Vector2 rangeMakeY;
    int countMake;
    private Characater cashSpawn;

    [Header("-> Effect")]
    public ParticleSystem destoryParticle;

    /// <summary>
    /// Creates one pool of 30 for each of Soldier_01, Soldier_02 and Soldier_03, in that order, so
    /// indexSelect 0 to 2 picks that soldier type.
    /// </summary>
    public void Init()
    {
        length = 3;
        pools = new ObjectPool<Characater>[length];
        pools[0] = new ObjectPool<Characater>(GameManager.timeLine.now.nowStage.GetSoldier(WaveEnemy.Type.Soldier_01, false).prefab, null, 30);
        pools[0].HideAll();

        pools[1] = new ObjectPool<Characater>(GameManager.timeLine.now.nowStage.GetSoldier(WaveEnemy.Type.Soldier_02, false).prefab, null, 30);
        pools[1].HideAll();

        pools[2] = new ObjectPool<Characater>(GameManager.timeLine.now.nowStage.GetSoldier(WaveEnemy.Type.Soldier_03, false).prefab, null, 30);
        indexSelect = -1;

        pools[2].HideAll();
    }
    internal void SetData(StageData _stage)
    {
        _stage.Init();

        speedPowerPerSec = _stage.power.nowLevel.values[0].value;
        // Turns the BigDouble 1/speed into a float as mantissa × 10^exponent. For example, speed 2
        // gives 0.5 = 5 × 10^−1, which is half a second per power point.
        timeFillPower = (float)((BigDouble)1 / speedPowerPerSec).Mantissa * Mathf.Pow(10,(int)((BigDouble)1 / speedPowerPerSec).Exponent);
        hp = _stage.hp.nowLevel.values[0].value;
        // A refill faster than one point per second is shown on the HUD as maximum speed.
        if(timeFillPower < 1)
        {
            GameManager.level.HUD.ShowSpeedMax();
        }
    }
    public override void Start()
    {
        base.Start();

    }
    public override void Restart()
    {
        base.Restart();
        ResetEnergy();
        cashTime = 0;
        countMake = 0;
        GameManager.level.HUD.InitShower(GameManager.timeLine.now.nowStage.soldiers, Select);
        UpdatePowerShower();
    }

    private void LateUpdate()
    {
        if (GameManager.playing)
        {
            CalculateEnergy();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            AddPower(500);
        }
    }
    /// <summary>
    /// The mission counters are updated after the spawn attempt, whether or not there was enough
    /// power to spawn. An index outside 0 to 2 only counts Spawn_Units.
    /// </summary>
    public void Select(int _index)
    {
        indexSelect = _index;
        SpawnCharacterRandom();
        switch (indexSelect)
        {
            case 0:
                GameManager.dailyMission.Use(DailyMission.Msision.Spawn_FirtsSoldier);
                break;
            case 1:
                GameManager.dailyMission.Use(DailyMission.Msision.Spawn_SecondSoldier);
                break;
            case 2:
                GameManager.dailyMission.Use(DailyMission.Msision.Spawn_ThirdSoldier);
                break;
        }
        GameManager.dailyMission.Use(DailyMission.Msision.Spawn_Units);
    }


    void SpawnCharacter()
    {

    }
    /// <summary>
    /// Power is deducted first, and the unit is taken from the pool only when UsePower succeeds. It
    /// is placed at a random offset and aimed at the mirrored x, as the enemy side does.
    /// </summary>
    void SpawnCharacterRandom()
    {
        if (indexSelect == -1)
        {
            return;
        }
        if (UsePower(pools[indexSelect].prefab.powerNeeded))
        {
            cashSpawn = pools[indexSelect].EmptyObject;
            Vector2 _pos;
            _pos.x = transform.position.x + Random.RandomRange(rangeMakeX.x, rangeMakeX.y);
            _pos.y = Random.RandomRange(rangeMakeY.x, rangeMakeY.y);
            Add(cashSpawn);
            cashSpawn.Born(_isEnemy: isEnemy, _merge: false, _start: _pos, _target: new Vector2(-_pos.x, _pos.y));
            UpdatePowerShower();

            GameManager.Vibrate(2);
        }

    }

    void End()
    {

    }

    public override void Dead()
    {
        destoryParticle.Play(true);
        base.Dead();
        GameManager.shake.Shake();
        GameManager.level.Lose(true);
    }
    public override void Hit()
    {
        base.Hit();
        GameManager.shake.Shake();
    }
    public override void UpdateHp()
    {
        base.UpdateHp();
    }

    /// <summary>
    /// Starting power is three less than the first soldier's cost, but never below zero. For
    /// example, a cost of 5 gives 2, and a cost of 2 gives 0.
    /// </summary>
    public void ResetEnergy()
    {
        nowPower = Mathf.Clamp((int)GameManager.timeLine.nowStage.GetSoldier(WaveEnemy.Type.Soldier_01, false).powerNeeded - 3, 0, (int)GameManager.timeLine.nowStage.GetSoldier(WaveEnemy.Type.Soldier_01, false).powerNeeded);
        UpdatePowerShower();
    }
    /// <summary>
    /// Adds at most one point per frame and keeps the leftover time. With timeFillPower 0.5, power
    /// rises by about two per second. The HUD bar receives cashTime / timeFillPower as its fill.
    /// </summary>
    public void CalculateEnergy()
    {
        cashTime += Time.deltaTime;
        GameManager.level.HUD.ShowPlayerEnergy(cashTime / timeFillPower, nowPower);
        if (cashTime >= timeFillPower)
        {
            cashTime -= timeFillPower;
            nowPower++;
            // The upper bound is the value itself, so this clamp only keeps power from going below
            // zero.
            nowPower = Mathf.Clamp(nowPower, 0, nowPower);
            UpdatePowerShower();
        }
    }

    void UpdateShowerEnergy()
    {
        // Passes the same 0 to 1 fraction that CalculateEnergy passes.
        GameManager.level.HUD.ShowPlayerEnergy(cashTime / timeFillPower, nowPower);
    }
    public void UpdateMaker()
    {
        GameManager.level.HUD.UpdateShowers();
    }
    public void UpdatePowerShower()
    {
        UpdateShowerEnergy();
        UpdateMaker();
    }
    /// <summary>
    /// If power is too low, it returns false and leaves nowPower unchanged. For example, 3 power
    /// with a cost of 5 fails.
    /// </summary>
    public bool UsePower(int _value)
    {
        if (nowPower - _value < 0)
        {
            return false;
        }

        nowPower -= _value;
        UpdatePowerShower();
        return true;
    }
    public void AddPower(int _value)
    {
        nowPower += _value;
        UpdatePowerShower();
    }
} 
