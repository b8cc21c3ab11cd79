/*
 * Moves a slash projectile that damages the player on contact and, on reaching a Wall, turns into
 * three delayed strikes around the player. Awake builds three pairs of a SlashDownParticleReady
 * marker and a SlashDownParticleAttack particle, pooled as inactive children of their parent
 * objects, and OnEnable rerolls each pair's shared timer whenever the slash is reused. On a wall
 * hit each marker is placed near the player, its paired particle is launched from the wall point
 * toward it, and the slash goes back under Parent and deactivates.
 */
using UnityEngine;

public class SlashDownAttack : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float Speed;
    public float AttackReadyTimer;
    public GameObject Parent;
    public GameObject ParticlePrefab;
    public GameObject ParticleParent;
    private GameObject[] ParticleAttack;
    public GameObject ParticleReadyPrefab;
    public GameObject ParticleReadyParent;
    private GameObject[] ParticleReady;
    public GameObject AttackEffect;
    private float randTimer;
    private void Awake()
    {
        ParticleReady = new GameObject[3];
        ParticleAttack = new GameObject[ParticleReady.Length];
        for(int i = 0; i < ParticleReady.Length; i++)
        {
            ParticleReady[i] = Instantiate(ParticleReadyPrefab, ParticleReadyParent.transform);
            ParticleAttack[i] = Instantiate(ParticlePrefab, ParticleParent.transform);
            // SetParent keeps world transforms by default, so setting rotation and scale while
            // detached gives each object a world scale of 3 that survives re-parenting.
            ParticleReady[i].transform.SetParent(null);
            ParticleReady[i].transform.rotation = Quaternion.Euler(Vector3.right * 90);
            ParticleReady[i].transform.localScale = 3 * Vector3.one;
            ParticleReady[i].transform.SetParent(ParticleReadyParent.transform);
            ParticleAttack[i].transform.SetParent(null);
            ParticleAttack[i].transform.localScale = 3 * Vector3.one;
            ParticleAttack[i].transform.SetParent(ParticleParent.transform);
            ParticleReady[i].SetActive(false);
            ParticleAttack[i].SetActive(false);
            ParticleReady[i].GetComponent<SlashDownParticleReady>().Parent = ParticleReadyParent;
            // One roll per pair: the marker's grow time equals the particle's flight time, so the
            // particle lands as its marker finishes; a roll of 2.0 gives a 2 s grow and a 1 s rise
            // plus 1 s fall.
            randTimer = Random.Range(1.0f, 3.0f);
            ParticleReady[i].GetComponent<SlashDownParticleReady>().AttackReadyTimer = randTimer;
            ParticleAttack[i].GetComponent<SlashDownParticleAttack>().randomTimer = randTimer;
            ParticleAttack[i].GetComponent<SlashDownParticleAttack>().Parent = ParticleParent;
            ParticleAttack[i].GetComponent<SlashDownParticleAttack>().Damage = damage;
        }
    }
    private void OnEnable()
    {
        AttackEffect.SetActive(false);
        for (int i = 0; i < ParticleReady.Length; i++)
        {
            ParticleReady[i].SetActive(false);
            ParticleAttack[i].SetActive(false);
            randTimer = Random.Range(1.0f, 3.0f);
            ParticleReady[i].GetComponent<SlashDownParticleReady>().AttackReadyTimer = randTimer;
            ParticleAttack[i].GetComponent<SlashDownParticleAttack>().randomTimer = randTimer;
        }
    }
    private void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so the slash moves Speed units per
        // second; Translate treats the vector as local-space.
        transform.Translate(-transform.forward * Speed * Time.deltaTime);
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
        }
        else if(other.CompareTag("Wall"))
        {
            AttackEffect.SetActive(false);
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.rotation = transform.rotation;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            for(int i = 0; i < ParticleReady.Length; i++)
            {
                // Each marker gets a random offset of up to 20 on X and Z from the player, e.g.
                // player at (5,0,5) with rolls 12 and -3 gives (17,0,2).
                ParticleReady[i].transform.position = PlayerMove.instance.transform.position + Vector3.right * Random.Range(-20f, 20f) + Vector3.forward * Random.Range(-20f, 20f);
                ParticleReady[i].transform.SetParent(null);
                ParticleReady[i].transform.rotation = Quaternion.Euler(Vector3.right * 90);
                ParticleReady[i].transform.localScale = 3 * Vector3.one;
                ParticleReady[i].SetActive(true);
                // Goal_pos has to be set before enabling, since the particle's enable routine
                // reads it one frame later to start its X and Z moves.
                ParticleAttack[i].GetComponent<SlashDownParticleAttack>().Goal_pos = ParticleReady[i].transform.position;
                ParticleAttack[i].transform.SetParent(null);
                ParticleAttack[i].transform.position = transform.position;
                ParticleAttack[i].transform.localScale = 3 * Vector3.one;
                ParticleAttack[i].SetActive(true);
            }
            // Going back under Parent returns the slash to the SlashDownReady object that aims and
            // relaunches it.
            transform.SetParent(Parent.transform);
            gameObject.SetActive(false);
        }
    }
}
