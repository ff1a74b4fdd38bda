/*
 * Base component for skills. Subclasses supply a name and hooks for init, per-frame work, release
 * and level change, while this class owns the level data, cooldown and readiness. Init must run
 * first: it takes the owner from the same GameObject, resets the cooldown to 0 and sets level 1,
 * which loads that level's row from Skill_Mgr. Update counts the cooldown down and sets ready, and
 * Release runs the subclass action and restarts the cooldown only when that action reports
 * success.
 */
using System;
using System.Linq;
using Game;
using Game.Character;
using Game.Equip;
using Game.Skill;
using UnityEngine;
using UnityEngine.Events;

public abstract class Skill_Base : MonoBehaviour
{
    #region Value
    public Character_Base owner;

    [SerializeField] protected Skill_Data_Info info = new Skill_Data_Info();
    [SerializeField] protected Game_Data_Bind<float> cd_Cur = new Game_Data_Bind<float>(0);
    [SerializeField] protected Skill_Data_Modify data = new Skill_Data_Modify();
    [SerializeField] protected string skillName;
    [SerializeField] protected bool ready;
    [SerializeField] protected int lv_Cur;
    [SerializeField] protected Vector3 skill_Pos;

    public bool init;
    public UnityAction onLvChange;
    #endregion


    #region Encapsulation

    protected abstract string Skill_Name();

    protected abstract void On_Skill_Init();

    protected abstract void On_Skill_Time();

    /// <summary>
    /// 返回是否释放成功，用于启用CD
    /// </summary>
    /// <returns></returns>
    protected abstract bool On_Skill_Release();
    protected abstract void On_Skill_Lv_Change_Re_Data();

    public string SkillName => skillName;
    public bool Ready => ready;

    public int Lv_Cur
    {
        get => lv_Cur;
        set
        {
            lv_Cur = value;
            On_Skill_Lv_Change();
        }
    }

    /// <summary>
    /// False when Info is null, because comparing with a null cap gives false.
    /// </summary>
    public bool Is_Lv_Max => lv_Cur >= Info?.Lv_Max;

    public bool Is_CD => CD_Cur.Value >= 0;

    public Game_Data_Bind<float> CD_Cur
    {
        get => cd_Cur;
        set => cd_Cur = value;
    }
    public void Set_Pos(Vector3 pos)
    {
        skill_Pos = pos;
    }

    public Skill_Data_Info Info => info;
    public Skill_Data_Modify Data => data;
    #endregion

    #region Interface
    public virtual void Init()
    {
        if (!init)
        {
            init = true;
            enabled = true;
            // Fills skillName before Lv_Cur = 1 below, since the level change fetches its data by
            // SkillName.
            OnValidate();

            if (TryGetComponent(out Character_Base c))
            {
                owner = c;
            }

            CD_Cur.onValueChange = null;
            CD_Cur.Value = 0;
            Lv_Cur = 1;

            On_Skill_Init();
        }
    }
    protected virtual void OnValidate()
    {
        skillName = Skill_Name();
    }
    #endregion
    #region Function

    /// <summary>
    /// 加载新的数据
    /// </summary>
    protected virtual void On_Skill_Lv_Change()
    {
        // value_List holds one entry per level, so level 3 reads value_List[2].
        info = new Skill_Data_Info(Singleton_Mono<Skill_Mgr>.Singleton.Get_Skill_Data(SkillName));

        if (info == null || info.value_List.Count < 1)
        {
            return;
        }
        if (lv_Cur > 0 && lv_Cur <= info.Lv_Max)
        {
            data.Data_Base = new Skill_Data_Base(Info.value_List[lv_Cur - 1]);
            data.Set_Data_Final();
            On_Skill_Lv_Change_Re_Data();
        }
        else if (lv_Cur > info.Lv_Max)
        {
            // Writes the field rather than Lv_Cur, so clamping does not re-enter this method, and
            // no data is loaded on that call.
            lv_Cur = info.Lv_Max;
        }

        onLvChange?.Invoke();
    }

    protected void Update()
    {
        if (lv_Cur < 1)
        {
            return;
        }

        // Counting stops once the value is below zero: 0.01 minus a 0.016 frame leaves -0.006, and
        // it stays there.
        if (cd_Cur.Value >= 0)
        {
            cd_Cur.Value -= Time.deltaTime;
        }

        // A subclass can overwrite ready in On_Skill_Time right after this, as Skill_Base_Spawn
        // does.
        ready = cd_Cur.Value <= 0;
        On_Skill_Time();
    }

    public bool Release()
    {
        if (lv_Cur >= 1 && ready)
        {
            if (On_Skill_Release())
            {
                cd_Cur.Value = data.Set_Data_Final().cd;
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }
    #endregion
}
