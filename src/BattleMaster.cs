/*
 * Runs one battle between two CharacterMaster fighters: it subscribes to each fighter's hit and
 * death events, places and unfreezes them, and ends the fight when a death handler fires. Hit and
 * death handlers read the struck fighter's lastHitType and damage figures to spawn blood, update
 * the HUD and add to the per-player stat arrays. EndBattle freezes both fighters and raises one of
 * three end events, chosen by GameMaster's gameMode. The Assign methods must run before any hit
 * for the handlers to receive events.
 */
using System;
using UnityEngine;

public class BattleMaster : MonoBehaviour
{
 
    //Cached
    private BattleCamera battleCam;
    private BattleHUD battleHUD;
    private ArenaMaster arenaMaster;
    [SerializeField] private CharacterMaster cOne;
    [SerializeField] private CharacterMaster cTwo;

    //Spawn vars
    private Vector2 spawnPosLeft;
    private Vector2 spawnPosRight;
    private int winner;

    /// <summary>
    /// Five counters per player, filled through AddPlayerStat. Slot 0 counts legal hits the
    /// opponent took, slot 1 the opponent's type-3 hits (type 5 on a killing blow), slot 2 the
    /// player's own type-0 events, slot 3 damage taken and slot 4 damage absorbed.
    /// </summary>
    public int[] p1Stat = new int[5];
    public int[] p2Stat = new int[5];

    public event Action<int> quickBattleEnd;
    public event Action<int> arcadeBattleEnd;
    public event Action<int> careerBattleEnd;

    private void Awake()
    {
        battleCam = FindObjectOfType<BattleCamera>();
        battleHUD = FindObjectOfType<BattleHUD>();
        arenaMaster = FindObjectOfType<ArenaMaster>();
    }

    /// <summary>
    /// The HUD stays hidden until StartBattle shows it.
    /// </summary>
    void Start()
    {
        ToggleHUD(false);
    }

    /// <summary>
    /// cOne spawns on the right at x = 3 and cTwo on the left at x = -3.
    /// </summary>
    public void SpawnGladiators()
    {
        spawnPosLeft = new Vector2(-3f, 0f);
        spawnPosRight = new Vector2(3f, 0f);

        cOne.Spawn(spawnPosRight);
        cTwo.Spawn(spawnPosLeft);
    }

    public void StartBattle()
    {
        cOne.Freeze(false);
        cTwo.Freeze(false);
        ToggleHUD(true);
        battleCam.SetBattleCamFollow(true);
    }

    /// <summary>
    /// Any _winningTeam other than 1 counts as team two, and only the winner's horizontal motion is
    /// stopped. Each end event is invoked without a null check, so the event for the current mode
    /// needs a listener. gameMode values other than 0 to 2 raise nothing and leave winner
    /// unchanged. Quick mode also adds to GameMaster's win counters.
    /// </summary>
    public void EndBattle(int _winningTeam)
    {
        cOne.Freeze(true);
        cTwo.Freeze(true);

        //need to stop any x motion characters had during time out
        if(_winningTeam == 1)
        {
            cOne.StopXMotion();
        }
        else
        {
            cTwo.StopXMotion();
        }

        if (GameMaster.instance.gameMode == 0)
        {
            if (_winningTeam == 1) //if the player won
            {
                winner = 1;
                careerBattleEnd(1);
            }
            else
            {
                winner = 2;
                careerBattleEnd(2);
            }
        }
        else if(GameMaster.instance.gameMode == 1)
        {
            if (_winningTeam == 1)
            {
                winner = 1;
                arcadeBattleEnd(1);
            }
            else
            {
                winner = 2;
                arcadeBattleEnd(2);
            }
        }
        else if (GameMaster.instance.gameMode == 2)
        {
            if (_winningTeam == 1)
            {
                GameMaster.instance.qfP1Wins++;
                winner = 1;
                quickBattleEnd(1);
            }
            else
            {
                GameMaster.instance.qfP2Wins++;
                winner = 2;
                quickBattleEnd(2);
            }
        }

        
    }

    /// <summary>
    /// Sets starting HUD health, keeps the fighter frozen until StartBattle and sets its shield
    /// from cStats.shield. Each call adds the handlers again, so calling it twice would run every
    /// handler twice per event.
    /// </summary>
    public void AssignTeamOneGladiator(bool _isPlayer)
    {
        cOne.deathEvent += OnTeamOneGladiatorDeath;
        cOne.getHitEvent += OnTeamOneGladiatorHit;
        battleHUD.SetP1StartHealth(100, cOne.cStats.health);
        cOne.SetPlayer(_isPlayer);
        cOne.Freeze(true);
        if (cOne.cStats.shield > 0)
            cOne.SetHasShield(true);
        else
            cOne.SetHasShield(false);

        cOne.cGore.SetWeaponGorePos();
    }

    public void AssignTeamTwoGladiator(bool _isPlayer)
    {
        cTwo.deathEvent += OnTeamTwoGladiatorDeath;
        cTwo.getHitEvent += OnTeamTwoGladiatorHit;
        battleHUD.SetP2StartHealth(100, cTwo.cStats.health);
        cTwo.SetPlayer(_isPlayer);
        cTwo.Freeze(true);
        if (cTwo.cStats.shield > 0)
            cTwo.SetHasShield(true);
        else
            cTwo.SetHasShield(false);

        cTwo.cGore.SetWeaponGorePos();
    }

    /// <summary>
    /// Blood spawns only for hit types above 1, stats and HUD change for any type above 0, and the
    /// camera shakes on every event. Type 0 only counts toward slot 2 of this fighter's own stats.
    /// </summary>
    public void OnTeamOneGladiatorHit()
    {
        if(cOne.lastHitType > 1)
            arenaMaster.SpawnBlood(cOne.tr.position.x, cOne.cMotor.dir);

        if (cOne.lastHitType == 0) //miss
        {
            AddPlayerStat(1, 2, -1);
        }
            
        if(cOne.lastHitType > 0) //some kind of legal hit
        {
            AddPlayerStat(2, 0, -1);
            AddPlayerStat(1, 3, cOne.lastDmgTaken);
            AddPlayerStat(1, 4, cOne.lastDmgAbsorbed);
        }

        if (cOne.lastHitType == 3) //parried
        {
            AddPlayerStat(2, 1, -1);
        }

        if(cOne.lastHitType > 0)
        {
            battleHUD.SetP1Health(cOne.cStats.health, cOne.lastHitType, cOne.lastDmgTaken);
            battleHUD.Vignette(true, Players.P1, cOne.IsPlayer(), cOne.cStats.health);
        }
        
        EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 2f, 0f, 2f);
    }

    /// <summary>
    /// Mirrors OnTeamOneGladiatorHit with the fighters and stat arrays swapped.
    /// </summary>
    public void OnTeamTwoGladiatorHit()
    {
        if (cTwo.lastHitType > 1)
            arenaMaster.SpawnBlood(cTwo.tr.position.x, cTwo.cMotor.dir);

        if (cTwo.lastHitType == 0) //miss
        {
            AddPlayerStat(2, 2, -1);
        }

        if (cTwo.lastHitType > 0) //some kind of legal hit
        {
            AddPlayerStat(1, 0, -1);
            AddPlayerStat(2, 3, cTwo.lastDmgTaken);
            AddPlayerStat(2, 4, cTwo.lastDmgAbsorbed);
        }

        if (cTwo.lastHitType == 3) //parried
        {
            AddPlayerStat(1, 1, -1);
        }

        if (cTwo.lastHitType > 0)
        {
            battleHUD.SetP2Health(cTwo.cStats.health, cTwo.lastHitType, cTwo.lastDmgTaken);
            battleHUD.Vignette(true, Players.P2, cTwo.IsPlayer(), cTwo.cStats.health);
        }

        EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 2f, 0f, 2f);
    }

    /// <summary>
    /// Unsubscribes first, so a repeated death event cannot end the battle twice. Blood appears at
    /// the other fighter's position, the vignette is shown and then turned off, and EndBattle(2)
    /// makes team two the winner.
    /// </summary>
    public void OnTeamOneGladiatorDeath()
    {
        cOne.deathEvent -= OnTeamOneGladiatorDeath;
        //character one loses
        battleHUD.SetP1Health(0, cOne.lastHitType, cOne.lastDmgTaken);
        arenaMaster.SpawnBlood(cTwo.tr.position.x, 0);
        SoundManager.instance.DeathGrunt();

        if (cOne.lastHitType == 0) //miss
        {
            AddPlayerStat(1, 2, -1);
        }

        if (cOne.lastHitType > 0) //some kind of legal hit
        {
            AddPlayerStat(2, 0, -1);
            AddPlayerStat(1, 3, cOne.lastDmgTaken);
            AddPlayerStat(1, 4, cOne.lastDmgAbsorbed);
        }

        if (cOne.lastHitType == 5)
        {
            AddPlayerStat(2, 1, -1);
        }

        battleHUD.Vignette(true, 0, false, 0);
        battleHUD.Vignette(false, 0, false, 0);
        EndBattle(2);
        EZCameraShake.CameraShaker.Instance.ShakeOnce(3f, 2f, 0f, 4f);
    }

    /// <summary>
    /// Mirrors OnTeamOneGladiatorDeath; EndBattle(1) makes team one the winner.
    /// </summary>
    public void OnTeamTwoGladiatorDeath()
    {
        cTwo.deathEvent -= OnTeamTwoGladiatorDeath;
        //character two loses
        battleHUD.SetP2Health(0, cTwo.lastHitType, cTwo.lastDmgTaken);
        arenaMaster.SpawnBlood(cOne.tr.position.x, 0);
        SoundManager.instance.DeathGrunt();

        if (cTwo.lastHitType == 0) //miss
        {
            AddPlayerStat(2, 2, -1);
        }

        if (cTwo.lastHitType > 0) //some kind of legal hit
        {
            AddPlayerStat(1, 0, -1);
            AddPlayerStat(2, 3, cTwo.lastDmgTaken);
            AddPlayerStat(2, 4, cTwo.lastDmgAbsorbed);
        }

        if (cTwo.lastHitType == 5)
        {
            AddPlayerStat(1, 1, -1);
        }

        battleHUD.Vignette(true, 0, false, 0);
        battleHUD.Vignette(false, 0, false, 0);
        EndBattle(1);
        EZCameraShake.CameraShaker.Instance.ShakeOnce(3f, 2f, 0f, 4f);
    }

    /// <summary>
    /// A _value of -1 means add one, so a real value of -1 cannot be added. Any player number other
    /// than 1 goes to p2Stat, and a stat index outside 0 to 4 throws.
    /// </summary>
    public void AddPlayerStat(int _player, int _stat, int _value)
    {
        if(_player == 1)
        {
            if (_value == -1)
            {
                p1Stat[_stat]++;
            }
            else
            {
                p1Stat[_stat] += _value;
            }
            
        }
        else if (_value == -1)
        {
            p2Stat[_stat]++;
        }
        else
        {
            p2Stat[_stat] += _value;
        }
    }

    /// <summary>
    /// Achievement 0 holds only when team one won, and winner stays 0 until EndBattle sets it.
    /// Every other id returns true.
    /// </summary>
    public bool CheckAchievement(int _achievement)
    {
        if(_achievement == 0) //check the won a battle achievement
        {
            if(winner == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public void ToggleHUD(bool _tog)
    {
        battleHUD.ToggleHUD(_tog);
    }
}
