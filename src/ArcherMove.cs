/*
 * Drives an enemy archer that walks toward the player, stops once the player is within Range,
 * charges a cooldown gauge and then fires the bullet pattern chosen by Level. Update starts a
 * behaviour coroutine once, turns the archer to face the player and decays Speed. The ChaseCor
 * coroutine alternates between a pause after each shot and an approach-and-charge phase.
 * AttackBetweenTimertemp, IsRotationStop and AttackDir are shared between Update, ChaseCor and the
 * firing methods. At zero HP, EnemyGetDamageChild stops every coroutine and runs a death sequence
 * that deactivates the object, and OnEnable resets the state for the next activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ArcherMove : AI
{
    [Header("Bullet")]
    public int BulletIndex;

    [Header("Level")]
    public FireState Level;
    /// <summary>
    /// Dummy starts Idle and never starts a coroutine, so it never moves or fires; FastThreeShot
    /// fires three three-bullet volleys.
    /// </summary>
    public enum FireState { Normal, ThreeBullet, FiveBullet, FastThreeShot,Dummy }

    /// <summary>
    /// True during the pause after a shot, so Update stops turning toward the player unless an
    /// attack is being charged.
    /// </summary>
    bool IsRotationStop;
    /// <summary>
    /// Seconds since the last shot; ChaseCor stays paused until this reaches AttackBetweenTimer.
    /// </summary>
    float AttackBetweenTimertemp;
    Vector3 vec3temp;
    /// <summary>
    /// Captured when charging starts and again at the moment of firing; the Fire methods flatten
    /// and normalize it.
    /// </summary>
    Vector3 AttackDir;
    Status status;
    enum Status
    {
        Idle, RandomMove, Chase, Runaway,Dead
    }

    private void OnEnable()
    {
        CurHP = MaxHP;
        IsRotationStop = false;
        AttackBetweenTimertemp = 0;
        BulletTimerTemp = 0;
        // Starts the cooldown image at a faint alpha of 0.2, the same value the charge fade in
        // ChaseCor rises from.
        _color = Color.white;
        _color.a = 0.2f;
        // Death switched the collider off.
        GetComponent<Collider>().enabled = true;
        if (Level != FireState.Dummy)
        {
            status = Status.Chase;
        }
        else
        {
            status = Status.Idle;
        }
    }
    void Update()
    {
        // Each case that starts a coroutine sets status to Idle first, so the coroutine is started
        // once instead of every frame, and StopAllCoroutines ends the previous behaviour.
        switch (status)
        {
            case Status.Idle:
                break;
            case Status.RandomMove:
                status = Status.Idle;
                StopAllCoroutines();
                StartCoroutine(RandomMoveCor());
                break;
            case Status.Chase:
                status = Status.Idle;
                StopAllCoroutines();
                StartCoroutine(ChaseCor());
                break;
            case Status.Runaway:
                break;
            case Status.Dead:
                break;
        }

        // Same as IsAttackReady || (!IsGetHit && !IsRotationStop): while charging the archer
        // always turns, otherwise only when not hit and not pausing.
        if ((!IsGetHit && !IsAttackReady && !IsRotationStop) || IsAttackReady)
        {
            vec3temp = transform.position - Player.transform.position;
            // vec3temp points from the player to the archer, so +180 turns the yaw to face the
            // player; with the player straight ahead on +z, Atan2(0, -d) is 180 and the yaw
            // becomes 360, which is 0.
            vec3temp.y = Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg + 180;
            vec3temp.x = 0;
            vec3temp.z = 0;
            transform.rotation = Quaternion.Euler(vec3temp);
        }
        // Applied once per frame: with Friction 0.1, Speed keeps 90% of its value each frame.
        Speed = Speed * (1 - Friction);
    }

    IEnumerator RandomMoveCor()
    {
        while (true)
        {
            // insideUnitCircle fills x and y; the next lines move y into z so the step lies on the
            // ground plane, and a near-zero sample normalizes to zero, so the archer stays put
            // that second.
            Vector3 vec3temp = Random.insideUnitCircle;
            vec3temp.z = vec3temp.y;
            vec3temp.y = 0;
            vec3temp.Normalize();

            //범위에 플레이어가 있으면
            if (Vector3.Distance(transform.position,Player.transform.position)<Range)
            {
                // Update sees Chase on its next frame and swaps this coroutine for ChaseCor.
                status = Status.Chase;
                break;
            }

            if(!IsGetHit && !IsAttackReady)
            {
                _ani.SetInteger("animation", 1);
                Speed = vec3temp * MaxSpeed;
            }

            yield return new WaitForSeconds(1);
        }

    }

    IEnumerator ChaseCor()
    {
        while (true)
        {
            // Once a shot resets AttackBetweenTimertemp to 0, the else branch runs for
            // AttackBetweenTimer seconds before the archer approaches again.
            if (AttackBetweenTimer <= AttackBetweenTimertemp)
            {
                IsRotationStop = false;
                Vector3 vec3temp = Player.transform.position - transform.position;
                vec3temp.y = 0;
                vec3temp.Normalize();

                // IsAttackReady keeps a started charge going even if the player walks out of
                // Range.
                if (Range > Vector3.Distance(transform.position, Player.transform.position) || IsAttackReady)
                {
                    if (!IsGetHit)
                    {
                        // First charging frame: stop, face the player, make the rigidbody
                        // kinematic so it holds still, and record the aim.
                        if (!IsAttackReady)
                        {
                            _ani.SetInteger("animation", 0);
                            Speed = Vector3.zero;
                            vec3temp = transform.position - Player.transform.position;
                            vec3temp.y = Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg + 180;
                            vec3temp.x = 0;
                            vec3temp.z = 0;
                            transform.rotation = Quaternion.Euler(vec3temp);
                            _rb.isKinematic = true;
                            IsAttackReady = true;
                            AttackDir = Player.transform.position - transform.position;
                            AttackDir.y = 0;
                            AttackDir.Normalize();
                        }


                        // Gauge fill goes from 0 to 1 and alpha from 0.2 to 1 over AttackCoolTime;
                        // with AttackCoolTime 2, after 1 s the fill is 0.5 and the alpha 0.6.
                        BulletTimerTemp += Time.deltaTime;
                        CooltimeImage.fillAmount = BulletTimerTemp / AttackCoolTime;
                        _color.a = 0.2f + 0.8f * BulletTimerTemp / AttackCoolTime;
                        CooltimeImage.color = _color;

                        //패턴 딜레이 주기
                        if (AttackCoolTime < BulletTimerTemp)
                        {
                            _ani.SetInteger("animation", 2);
                            _rb.isKinematic = false;
                            BulletTimerTemp = 0;
                            AttackBetweenTimertemp = 0;
                            // Re-aims at the player's current position at the moment of firing; y
                            // is zeroed in the Fire methods.
                            AttackDir = Player.transform.position - transform.position;
                            // The coroutine pauses here for 0.1 s with IsAttackReady still true,
                            // so Update keeps the archer facing the player while the attack
                            // animation starts.
                            yield return new WaitForSeconds(0.1f);                    
                            switch (Level)
                            {
                                case FireState.Normal:
                                    FireNormalBullet();
                                    break;
                                case FireState.ThreeBullet:
                                    FireThreeBullet();
                                    break;
                                case FireState.FiveBullet:
                                    FireFiveBullet();
                                    break;
                                case FireState.FastThreeShot:
                                    // Runs as a separate coroutine, so this loop resets the gauge
                                    // at once while the volleys continue.
                                    StartCoroutine(FastReadyCor(0.3f, 3));
                                    break;
                            }

                            // AttackBetweenTimertemp is now 0, so the next loop enters the pause
                            // branch.
                            CooltimeImage.fillAmount = 0;
                            _color.a = 0.2f;
                            CooltimeImage.color = _color;
                            IsAttackReady = false;
                            _ani.SetInteger("animation", 0);
                        }
                    }
                }
                else
                {
                    // vec3temp here is the unit direction toward the player, so the archer walks
                    // at MaxSpeed.
                    if (!IsGetHit && !IsAttackReady)
                    {
                        _ani.SetInteger("animation", 1);
                        Speed = vec3temp * MaxSpeed;
                    }
                }

                yield return null;
            }
            //패턴 딜레이 주기
            else
            {
                AttackBetweenTimertemp += Time.deltaTime;
                yield return null;
                // Set after the yield, so Update still turns the archer on the frame the pause
                // begins.
                IsRotationStop = true;
            }

        }
    }

    //나오는 총알이 한발
    void FireNormalBullet()
    {
        // Dir, Damage and position are set before SetActive(true) because the bullet's OnEnable
        // copies Damage to its hit effect.
        AttackDir.y = 0;
        AttackDir.Normalize();
        GameObject BulletTemp;
        BulletTemp = GameManager.instance.BulletMake(BulletIndex);
        BulletTemp.GetComponent<BulletStatus>().Dir = AttackDir;
        BulletTemp.GetComponent<BulletStatus>().Damage = Damage;

        BulletTemp.transform.position = transform.position;
        BulletTemp.SetActive(true);
    }

    //총알 세방
    void FireThreeBullet()
    {
        // Offsets 45, 90 and 135 map through (-cos a, sin a) to yaws of -45, 0 and +45 degrees
        // around AttackDir; for AttackDir (0,0,1), i = 0 gives (-0.707, 0, 0.707).
        AttackDir.y = 0;
        AttackDir.Normalize();

        GameObject[] BulletTemp;
        BulletTemp = new GameObject[3];
        float angletemp;
        Vector3 vec3temp;
        for (int i = 0; i < BulletTemp.Length; i++)
        {
            BulletTemp[i] = GameManager.instance.BulletMake(BulletIndex);
            angletemp = Mathf.Atan2(AttackDir.x, AttackDir.z) * Mathf.Rad2Deg + 45 + 45 * i;
            // Assigning the Vector2 leaves z at 0, and the next two lines move the second
            // component into z.
            vec3temp = new Vector2(-Mathf.Cos(Mathf.Deg2Rad * angletemp), Mathf.Sin(Mathf.Deg2Rad * angletemp));
            vec3temp.z = vec3temp.y;
            vec3temp.y = 0;
            BulletTemp[i].GetComponent<BulletStatus>().Dir = vec3temp;
            BulletTemp[i].GetComponent<BulletStatus>().Damage = Damage;
            BulletTemp[i].transform.position = transform.position;
            BulletTemp[i].SetActive(true);
        }
    }

    //총알 다섯방
    void FireFiveBullet()
    {
        // Offsets 50 + 20i give yaws of -40, -20, 0, +20 and +40 degrees around AttackDir.
        AttackDir.y = 0;
        AttackDir.Normalize();

        GameObject[] BulletTemp;
        BulletTemp = new GameObject[5];
        float angletemp;
        Vector3 vec3temp;
        for (int i = 0; i < BulletTemp.Length; i++)
        {
            BulletTemp[i] = GameManager.instance.BulletMake(BulletIndex);
            angletemp = Mathf.Atan2(AttackDir.x, AttackDir.z) * Mathf.Rad2Deg + 50 + 20 * i;
            vec3temp = new Vector2(-Mathf.Cos(Mathf.Deg2Rad * angletemp), Mathf.Sin(Mathf.Deg2Rad * angletemp));
            vec3temp.z = vec3temp.y;
            vec3temp.y = 0;
            BulletTemp[i].GetComponent<BulletStatus>().Dir = vec3temp;
            BulletTemp[i].GetComponent<BulletStatus>().Damage = Damage;
            BulletTemp[i].transform.position = transform.position;
            BulletTemp[i].SetActive(true);
        }
    }

    //2페이즈 공격모션
    IEnumerator FastReadyCor(float Waittime, int Repeat_count)
    {
        // Called from ChaseCor with 0.3 s and 3: three volleys 0.3 s apart. Each volley nudges
        // AttackDir x and z by up to 0.1 before FireThreeBullet renormalizes it, so later volleys
        // drift, and resetting AttackBetweenTimertemp keeps ChaseCor paused until
        // AttackBetweenTimer after the last volley.
        for (int i = 0; i < Repeat_count; i++)
        {
            FireThreeBullet();
            AttackBetweenTimertemp = 0;
            AttackDir.x += Random.Range(-0.1f, 0.1f);
            AttackDir.z += Random.Range(-0.1f, 0.1f);
            _ani.SetInteger("animation", 2);
            yield return new WaitForSeconds(Waittime);
            _ani.SetInteger("animation", 0);
        }
    }

    public override void EnemyGetDamageChild(float _damage)
    {
        CurHP -= _damage;
        if (CurHP <= 0)
        {
            status = Status.Dead;
            // Ends ChaseCor and any FastReadyCor volleys still running.
            StopAllCoroutines();
            StartCoroutine(EnemyDeadCor());
        }
    }

    IEnumerator EnemyDeadCor()
    {

        // Random.Range(0,100) returns 0 to 99, so KeyChance acts as a percentage: KeyChance 30
        // drops a key in 30 of 100 deaths.
        if(Random.Range(0,100)<GameManager.instance.KeyChance)
        {
            GameManager.instance.GetKeyEffect(gameObject);
        }
        // This runs inside the damage call before the first yield, so the collider is off
        // immediately.
        GetComponent<Collider>().enabled = false;
        GameManager.instance.EnemyOneDead(gameObject);
        _ani.SetInteger("animation", 4);
        IsRotationStop = true;
        IsAttackReady = false;
        _rb.isKinematic = false;
        TrailEffect.SetActive(true);
        // Knockback away from the player, flattened; with Friction 0.2 its magnitude is 20.
        Vector3 backSpeed = (transform.position - Player.transform.position).normalized * (4 / Friction);
        backSpeed.y = 0;
        Speed = backSpeed;
        BackMove();
        // The archer turns white after 0.3 s and is deactivated 1 s after death; OnEnable restores
        // it on the next activation.
        yield return new WaitForSeconds(0.3f);
        MakeCharWhite();
        yield return new WaitForSeconds(0.7f);
        gameObject.SetActive(false);
    }



}
