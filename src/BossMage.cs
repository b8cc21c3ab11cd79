/*
 * Runs a boss that takes turns chasing the player and casting one of four area skills, each shown
 * first by a marker object that fires the real attack when its timer ends. Update reads the status
 * value. For any state but Idle, it sets Idle and starts the matching coroutine, so only one
 * behaviour coroutine runs at a time, and each one gives control back by setting Chase. Start
 * creates the readiness flags. SkillInitCor then scales the ready times by stage, builds the
 * pooled markers with damage and timers, and unlocks the skills one after another. Each skill
 * coroutine clears its flag after firing and sets it again once its cooldown has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossMage : BossMove
{
    Status status;
    Vector3 Dir;
    const float MeteorRange=35;
    const float QuakeRange=30;
    /// <summary>
    /// Seconds counted by ChaseCor toward the inherited AttackBetweenTimer; reset to 0 only when a
    /// skill is chosen, so plain chase rounds keep the count.
    /// </summary>
    float AttackBetweenTimertemp;
    [Header("BossArcher Status")]
    [SerializeField, Tooltip("0-Meteor 1-Quake 2-Burst 3-Rotate")] float[] SkillCooltime;
    bool[] IsSkillOK;
    [SerializeField, Tooltip("0 - Meteor 1-Quake 2-Burst 3-Rotate")] float[] SkillReadyTime;
    [Header("BossSkill")]
    [SerializeField] GameObject MeteorSkillReady;
    [SerializeField] GameObject MeteorSkillBig;
    public GameObject MeteorSmallPrefab;
    public GameObject MeteorSmallParent;
    GameObject[] MeteorSmallReady;
    public GameObject QuakePrefab;
    public GameObject QuakeParent;
    GameObject[] QuakeReady;
    
    public GameObject BurstReday;
    
    public GameObject RotatePrefab;
    public GameObject RotateParent;
    GameObject[] RotateReady;
    int stage_int;

    void Start() {
        Player=GameManager.instance.Player;
        AttackBetweenTimertemp=0;
        status=Status.Chase;
         // Every skill starts locked until SkillInitCor unlocks it.
         IsSkillOK=new bool[SkillCooltime.Length];
        for(int i=0;i<SkillCooltime.Length;i++){
            IsSkillOK[i]=false;
        }
       
        StartCoroutine(SkillInitCor());
    }

    IEnumerator SkillInitCor(){
         stage_int=DataManager.instance.StageIndex+1;
        //skill Init
        for(int i=0;i<SkillReadyTime.Length;i++){
            // Shortens each ready time by the factor 1 - s/(s+20). For StageIndex 0, s is 1 and
            // the factor is 20/21, so 3 s becomes about 2.86 s; at s = 20 the factor is 0.5.
            SkillReadyTime[i]=SkillReadyTime[i]*(1-((float)stage_int/(stage_int+20)));
        }
        //Meteor
        MeteorSkillReady.GetComponent<MeteorReady>().AttackReadyTimer=SkillReadyTime[0];
        MeteorSkillReady.GetComponent<MeteorReady>().Damage=Damage;
        // Ten small meteors are pooled with a fixed 2 s ready time and handed to MeteorBigAttack,
        // which scatters them when it lands.
        MeteorSmallReady=new GameObject[10];
        for(int i=0;i<MeteorSmallReady.Length;i++){
            MeteorSmallReady[i]=Instantiate(MeteorSmallPrefab,MeteorSmallParent.transform);
            MeteorSmallReady[i].transform.localPosition=Vector3.zero;
            MeteorSmallReady[i].transform.localRotation=Quaternion.Euler(new Vector3(-90,0,0));
            MeteorSmallReady[i].transform.localScale=Vector3.one*4;
            MeteorSmallReady[i].SetActive(false);
            MeteorSmallReady[i].GetComponent<MeteorSmallReady>().AttackReadyTimer=2;
            MeteorSmallReady[i].GetComponent<MeteorSmallReady>().Damage=Damage;
        }
        MeteorSkillBig.GetComponent<MeteorBigAttack>().SmallMeteor=MeteorSmallReady;
        //Quake
        QuakeReady=new GameObject[4*4];
        for(int i=0;i<QuakeReady.Length;i++){
            QuakeReady[i]=Instantiate(QuakePrefab,QuakeParent.transform);
            QuakeReady[i].transform.localPosition=Vector3.zero;
            // Integer division puts the lines in groups of four, one per 90°, with group k turned
            // a further k*22.5°. For example i = 5 gives 450 + 22.5 = 472.5, the same as 112.5, so
            // the 16 lines sit 22.5° apart.
            QuakeReady[i].transform.localRotation=Quaternion.Euler(new Vector3(-90,0,90*i+22.5f*(i/4)));
            QuakeReady[i].transform.localScale=Vector3.right*3+Vector3.up*5+Vector3.forward;
            QuakeReady[i].SetActive(false);
            QuakeReady[i].GetComponent<QuakeReady>().AttackReadyTimer=SkillReadyTime[1];
            QuakeReady[i].GetComponent<QuakeReady>().Damage=Damage;
        }
        //Burst
        BurstReday.GetComponent<BurstReady>().AttackReadyTimer=SkillReadyTime[2];
        BurstReday.GetComponent<BurstReady>().Damage=Damage;
        //Rotate
        RotateReady=new GameObject[6];
        for(int i=0;i<RotateReady.Length;i++){
            RotateReady[i]=Instantiate(RotatePrefab,RotateParent.transform);
            // Takes a random flat direction at distance 5 to 30 and moves the circle's y into z so
            // the point lies on the ground plane.
            Vector3 pos=Random.insideUnitCircle.normalized*Random.Range(5,QuakeRange);
            pos.z=pos.y;
            pos.y=0;
            RotateReady[i].transform.localPosition=pos;
            RotateReady[i].transform.localRotation=Quaternion.Euler(new Vector3(-90,0,0));
            RotateReady[i].transform.localScale=Vector3.one*2;
            RotateReady[i].SetActive(false);
            RotateReady[i].GetComponent<RotateReady>().AttackReadyTimer=SkillReadyTime[3];
            RotateReady[i].GetComponent<RotateReady>().Damage=Damage;
            RotateReady[i].GetComponent<RotateReady>().BossObj=gameObject;
        }  
        
        //Skill cooldown init
        for(int i=0;i<IsSkillOK.Length;i++){
            IsSkillOK[i]=false;
        } 
        // Cooldowns run one after another, so skill i unlocks after the sum of cooldowns 0 to i;
        // with 5 s each, the skills unlock at 5, 10, 15 and 20 s.
        for(int i=0;i<IsSkillOK.Length;i++){
            yield return new WaitForSeconds(SkillCooltime[i]);
            IsSkillOK[i]=true;
        } 
      
        yield return null;
    }
    void Update()
    {
        // Idle matches no case, which keeps Update from starting another coroutine while one is
        // running.
        switch(status){
            case Status.Chase:
                status=Status.Idle;
                StartCoroutine(ChaseCor());
            break;
            case Status.Meteor:
                status=Status.Idle;
                StartCoroutine(MeteorCor());
            break;
            case Status.Quake:
                status=Status.Idle;
                StartCoroutine(QuakeCor());
            break;
            case Status.Burst:
                status=Status.Idle;
                StartCoroutine(BurstCor());
            break;
            case Status.Rotate:
                status=Status.Idle;
                StartCoroutine(RotateCor());
            break;

        }
    }
    IEnumerator ChaseCor(){
        // Waits until the counter passes the gap between attacks; the boss keeps its last Speed
        // while it waits.
        while(AttackBetweenTimer>AttackBetweenTimertemp){
            AttackBetweenTimertemp+=Time.deltaTime;
            yield return null;
        }
         
        _ani.SetInteger("animation",1); 
        Dir=Player.transform.position-transform.position;
        Dir.y=0;
        Dir.Normalize();
        Speed=Dir*MaxSpeed;
        
        // Reuses Dir to hold the yaw: Atan2(x, z) is the heading from +Z in degrees, and x and z
        // are then cleared to leave a turn about Y only.
        Dir.y=Mathf.Atan2(Dir.x,Dir.z)*Mathf.Rad2Deg;
        Dir.x=0;
        Dir.z=0;
        transform.rotation=Quaternion.Euler(Dir);
        
        // Checks in this order: full SP gives Rotate, then Burst whenever it is ready, then Quake
        // within 30 units, then Meteor within 35. Each choice stops movement and resets the gap
        // counter.
        if(CurSP>=MaxSP){
                
                CurSP=0;
                AttackBetweenTimertemp=0;
                Speed=Vector3.zero;
                status=Status.Rotate;
        }
        else if(IsSkillOK[2]){
            AttackBetweenTimertemp=0;
            Speed=Vector3.zero;
            status=Status.Burst;
        }
        else if(QuakeRange>Vector3.Distance(transform.position,Player.transform.position)&&IsSkillOK[1])
        {
            AttackBetweenTimertemp=0;
            Speed=Vector3.zero;
            status=Status.Quake;
        }
        else if(MeteorRange>Vector3.Distance(transform.position,Player.transform.position)&&IsSkillOK[0])
        {            
            AttackBetweenTimertemp=0;
            Speed=Vector3.zero;
            status=Status.Meteor;
        }
        else{
            // The counter is not reset here, so the next frame runs ChaseCor again at once and
            // aims the boss at the player's new position.
            status=Status.Chase;
        }
        yield return null;
    }
    IEnumerator MeteorCor(){
        _ani.SetInteger("animation",0);
        // The marker lands where the player stands when the cast starts.
        MeteorSkillReady.transform.position=PlayerMove.instance.transform.position;
        MeteorSkillReady.SetActive(true);
        
            yield return new WaitForSeconds(SkillReadyTime[0]);
            _ani.SetInteger("animation",2); 
            yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation",0);
        // The flag is cleared only after firing; during the cast, status is Idle, so ChaseCor
        // cannot pick the skill again.
        IsSkillOK[0]=false;
        status=Status.Chase;
        yield return new WaitForSeconds(SkillCooltime[0]);
        IsSkillOK[0]=true;
    }
    IEnumerator QuakeCor(){
        _ani.SetInteger("animation",0);

        // Turns on the lines in groups of four, 0.5 s apart; 16 lines make four groups, with 1.5 s
        // between the first and the last.
        for(int i=0;i<QuakeReady.Length/4;i++){
            for(int j=0;j<4;j++){
                QuakeReady[i*4+j].SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
        }
        for(int i=0;i<QuakeReady.Length*0.5f;i++){
            QuakeReady[i].SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        for(int i=(int)(QuakeReady.Length*0.5f);i<QuakeReady.Length;i++){
            QuakeReady[i].SetActive(true);
        }  
        // Takes off the time already spent between groups: a ready time of 3 s leaves 3 - 0.5*3 =
        // 1.5 s.
        yield return new WaitForSeconds(SkillReadyTime[1]-0.5f*(QuakeReady.Length/4-1));
        _ani.SetInteger("animation",2);  
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation",0);

        IsSkillOK[1]=false;
        status=Status.Chase;
        yield return new WaitForSeconds(SkillCooltime[1]);
        IsSkillOK[1]=true;
    }

    IEnumerator BurstCor(){
        _ani.SetInteger("animation",0);
        yield return new WaitForSeconds(0.1f);
        BurstReday.SetActive(true);
        yield return new WaitForSeconds(SkillReadyTime[2]);
        _ani.SetInteger("animation",2);  
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation",0);
        IsSkillOK[2]=false;
        status=Status.Chase;
        yield return new WaitForSeconds(SkillCooltime[2]);
        IsSkillOK[2]=true;
    }
    IEnumerator RotateCor(){
        _ani.SetInteger("animation",0);
        yield return new WaitForSeconds(0.1f);
        for(int i=0;i<RotateReady.Length;i++){
            // Fresh positions are picked around the boss's current world position, at height 1.
            Vector3 pos=Random.insideUnitCircle.normalized*Random.Range(5,QuakeRange);
            pos.z=pos.y;
            pos.y=1;
            RotateReady[i].transform.position=transform.position+pos;
            RotateReady[i].SetActive(true);            
        } 
        yield return new WaitForSeconds(SkillReadyTime[3]);
        _ani.SetInteger("animation",2);  
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation",0);
        IsSkillOK[3]=false;
        status=Status.Chase;
        yield return new WaitForSeconds(SkillCooltime[3]);
        IsSkillOK[3]=true;
    }
    public override void BossDeadChild()
    {
        // Stops the cooldown waits as well, so no skill flag changes after this.
        StopAllCoroutines();
    }

    enum Status{
        Idle,
        Chase,
        Meteor,
        Quake,
        Burst,
        Rotate
    }

}
