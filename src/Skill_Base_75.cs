/*
 * Listens for new bullets from the owner's shooting weapon, if it has one. A bullet that wins a
 * percent roll gets model 1 and the Boom_damage hit handler. On hit, that handler damages every
 * enemy near the target with the owner's final damage and shows the vfx at the target. A second
 * Skill overload, taking a weapon, runs the same roll. Its sphere check centers on this
 * component's own position.
 */
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Skill;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 爆炸子弹
/// </summary>
public class Skill_Base_75 : Skill_Base
{
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject vfx;
    protected override void On_Skill_Init()
    {
        // AddListener here binds the Weapon_Bullet overload of Skill. Nothing is subscribed when
        // shoot_weapon is null.
        owner.shoot_weapon?.onBulletInit.AddListener(Skill);
    }

    /// <summary>
    /// 子弹生成给子弹设置特效
    /// </summary>
    /// <param name="bullet"></param>
    public void Skill(Weapon_Bullet bullet)
    {
        // The percent roll, made when the bullet is created.
        if (Random.Range(0, 100) < data.Set_Data_Final().value)
        {
            if (bullet != null)
            {
                bullet.Set_Model(1);
            }
            // The hit handler is attached only to bullets that won the roll.
            bullet.onHit += Boom_damage;
        }
    }

    /// <summary>
    /// 子弹命中事件函数，进行爆炸伤害判定,实例化VFX
    /// </summary>
    /// <param name="health"></param>
    public void Boom_damage(I_Health health)
    {
        {
            // The explosion reaches enemies on layer 6 within radius 1 of the hit target, the target included.
            Collider[] colliders = Physics.OverlapSphere(health.Owner.transform.position,1, 1<<6);
            // Example: three enemies in range each take damage once, and Play_Boom runs once per
            // enemy, so three vfx appear at the same point.
            if(colliders.Length > 0)
            {
                foreach (var item in colliders)
                {
                    if(item.TryGetComponent<Character_Base>(out var character)
                    && character.data.normal.team!=owner.data.normal.team
                    &&character!=owner
                    &&item.TryGetComponent<I_Health>(out var health_Monster))
                    {
                        // The owner's gameObject is passed as the damage source, unlike the weapon
                        // overload below.
                        health_Monster.Take_Hurt(owner.data.final.damage,owner.gameObject,Attack_Type.player_shoot);
                        Play_Boom(health.Owner.transform.position);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 对伤害判定完成实例化vfx
    /// </summary>
    /// <param name="point"></param>
    public void Play_Boom(Vector3 point)
    {
        // With no vfx assigned, damage still applies and nothing is spawned.
        if(vfx!=null)
        {
            //实例化vfx
            GameObject vfx_Instance = Instantiate(vfx);
            vfx_Instance.transform.position=point;
            // The instance is handed to Spawn_Mgr.Retrun with 3 and Attack_Type.other instead of
            // being destroyed here.
            Singleton_Mono<Spawn_Mgr>.Singleton.Retrun(vfx_Instance,3,Attack_Type.other);
        }
        
    }

    private void Skill(Weapon_Base weapon)
    {
        if(Random.Range(0,100)<data.Set_Data_Final().value)
        {
            // Centers on this component's transform, not the owner's, and needs more than one
            // collider. Damage is dealt with no source object.
            Collider[] colliders = Physics.OverlapSphere(transform.position,1, 1<<6);
            if(colliders.Length > 1)
            {
                foreach (var item in colliders)
                {
                    if(item.TryGetComponent<Character_Base>(out var character)
                    && character.data.normal.team!=owner.data.normal.team
                    &&character!=owner
                    &&item.TryGetComponent<I_Health>(out var health_Monster))
                    {
                        health_Monster.Take_Hurt(owner.data.final.damage,null,Attack_Type.player_shoot);
                    }
                }
            }
        }
    }

    protected override bool On_Skill_Release()
    {
        return true;
    }
    protected override void On_Skill_Lv_Change_Re_Data()
    {
    }
    protected override void On_Skill_Time()
    {
    }

    protected override string Skill_Name()
    {
        string[] type_Name_Split = GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(type_Name_Split[^1])).ToString();
    }
}
