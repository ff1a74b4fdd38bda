using System.Collections;
using System.Collections.Generic;
using Game.Character;
using Game.Health;
using UnityEngine;
using UnityEngine.Events;

public class Weapon_Bullet_Besier : MonoBehaviour,I_Damage
{

    [SerializeField] Character_Base owner;

    [SerializeField] Transform target;
    public Transform Target => target;
    [SerializeField] Rigidbody rigid;
    [SerializeField] E_Missile_Type type;
    [SerializeField] int count;
    [SerializeField] int team;
    [SerializeField] float damage;

    [SerializeField] Vector2 dir;

    [SerializeField] GameObject model_Prent;

    [SerializeField] List<Transform> model_List=new List<Transform>();

    #region I伤害接口实现
    [SerializeField]
    public float Damage { get => damage; }
    public UnityAction<I_Health> onHit;

    public UnityAction<Weapon_Bullet_Besier> onInit;
    public Attack_Type attack_type;

    Quaternion zero;

    bool Stop_Shoot=false;

    public Vector3 check_rage;

    public void Set_Damage(float damage){
        this.damage=damage;
    }
    public GameObject Damager => gameObject;
    #endregion

    #region 抛物线轨迹子弹

    public float Besier_Value=0;

    public float rotate_Value=0;

    public Vector3 P1;
    public Vector3 P2;
    public Vector3 P3;

    public float speed;

    #endregion

    
    #region 初始化

    public void Init(Character_Base owner,Transform target,int team, Attack_Type type, int count = 1){
        Stop_Shoot=false;
        Set_Angle(owner.move_Dir.x);
        set_dir(target);
        Besier_Value=0;

        if(TryGetComponent(out Rigidbody rig)){
            rigid=rig;
            rigid.isKinematic=true;
        }
        
        StartCoroutine(Go_Target());
        
        attack_type=type;
        this.owner=owner;
        this.team=team;
        this.count=count;

        damage=owner.data.final.damage;

        StartCoroutine(Del(10));
        
        onInit?.Invoke(this);
    }

    public void Init(Character_Base owner, Vector3  target, int team, Attack_Type type, int count = 1){
        Stop_Shoot=false;
        Set_Angle(owner.move_Dir.x);
        set_dir(target);
        Besier_Value=0;

        if(TryGetComponent(out Rigidbody rig)){
            rigid=rig;
            rigid.isKinematic=true;
        }
        
        StartCoroutine(Go_Target());
        
        attack_type=type;
        this.owner=owner;
        this.team=team;
        this.count=count;

        damage=owner.data.final.damage;

        StartCoroutine(Del(10));
        
        onInit?.Invoke(this);
    }

    #endregion

    #region 抛物线
    public void set_dir(Transform Target){
        P1=transform.position;
        P3=Target.position;
        Vector3 center=transform.position+(P3-transform.position)/2;
        P2=new Vector3(center.x,5,center.z);
    }

    public void Set_Angle(float dir){
        transform.rotation=dir>0?Quaternion.Euler(Vector3.forward*45):Quaternion.Euler(Vector3.forward*-45);
        rotate_Value=dir>0?-2:2;
    }

    public void set_dir(Vector3 Target){
        P1=transform.position;
        P3=Target;
        Vector3 center=transform.position+(P3-transform.position)/2;
        P2=new Vector3(center.x,3,center.z);
    }

    public Vector3 Count_Besier(float besier){
        Vector3 temp1=P1*(1-besier)*(1-besier);
        Vector3 temp2=P2*2*besier*(1-besier);
        Vector3 temp3=P3*besier*besier;
        return temp1+temp2+temp3;
    }

    IEnumerator Go_Target(){
        while(Besier_Value<1f && Stop_Shoot==false){
            transform.Rotate( Vector3.forward,rotate_Value);
            yield return new WaitForSeconds(Time.deltaTime);
            Besier_Value=Mathf.Clamp01(Besier_Value+Time.deltaTime +Time.deltaTime*speed); //最后一步停在终点
            transform.position=Count_Besier(Besier_Value);
            Check_Player();
        }
        rigid.isKinematic=Stop_Shoot; //命中时停在命中处, 飞完才落下
        Stop_Shoot=true;
    }
    #endregion
    
    #region/**************检测玩家***************


    public void Check_Player(){
        Collider [] colliders= Physics.OverlapBox(transform.position,check_rage, zero, 1<<6); //获取范围内所有对象

        if(colliders.Length<1) return;

        foreach (Collider temp in colliders)
        {
            
            if(temp.TryGetComponent(out Character_Base character) && character.data.normal.team!=team && count>0)    //当对象是玩家
            {
                //检测是否有生命接口
                if(temp.TryGetComponent(out I_Health health)){
                    if(health.Health.enabled==false) continue;
                    On_Hit(health);
                    Stop_Shoot=true;
                    rigid.isKinematic=true;
                    break;
                }
               
                
            }
        }
    }

    public void On_Hit(I_Health health){
        onHit?.Invoke(health);
        health.Take_Hurt(damage,gameObject,attack_type);
    }

    #endregion

    IEnumerator Del(float time){
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected() {
        Gizmos.DrawWireCube(transform.position,check_rage*2);
    }

}
