/*
 * Runs an AI rival car that, from game start until the end, picks one of five lanes, dodges cars
 * ahead and ties its speed cap to its gap from Ralratro. When it is behind, or fewer than 4 units
 * ahead, it surges and turns into a robot; ReturnVehicle brings the car back 3 seconds later. Each
 * surge raises m_nCatchUp, which shrinks later surges and pulls the cap down harder with distance.
 * Each coin gives 2% more speed, and the tenth coin of one set shows a booster effect.
 */
using UnityEngine;
using System.Collections;

public class ObjectRival : ObjectBase
{
    /// <summary>
    /// Lane 0..4. Lane n is centred at x = n*0.5 - 1, giving -1, -0.5, 0, 0.5 and 1.
    /// </summary>
    private int m_nDriveLine = 1;

    public int    m_nCoinCount;
    private int   m_nLastCoinSet;
    private int   m_nCoinCombo;

    public GameObject m_Vehicle;
    public GameObject m_Robot;
    public GameObject m_fxCarBooster;
    public GameObject m_fxSpeedTrail;
    public GameObject m_fxTransform;
    public GameObject m_fxCrash;

    public AudioSource m_EngineSource;
    public AudioClip[] m_EngineSound;
    
    /// <summary>
    /// Number of surges so far; it is capped at 4 wherever it is used.
    /// </summary>
    private int   m_nCatchUp;
    /// <summary>
    /// Countdown in seconds before another surge; it is reset to 5 after each surge.
    /// </summary>
    private float m_fTransformDelay;
    
    void Start()
    {
        m_eType = eObject_TYPE.RIVAL;
        SetDriveMode(m_nDriveLine, 1000, 100, 200);
    }

    void Update()
    {
        // The engine loop is silent at speed 30 or below and restarts once the car is faster.
        if (m_fSpeed <= 30)
        { 
            m_EngineSource.Stop();
        }
        else
        { 
            if (!m_EngineSource.isPlaying)
                m_EngineSource.Play();
        }

        if (GetSpeed() > 250)
        {
            // The trail sits 0.5 higher while the rival is in robot form.
            m_fxSpeedTrail.transform.localPosition = new Vector3(0, m_bTransform ? 0.5f : 0.0f, 0);
            m_fxSpeedTrail.SetActive(true);
        }
        else
        {
            m_fxSpeedTrail.SetActive(false);
        } 
       
        if ( !Singleton<GameManager>.Instance.m_bStartGame || Singleton<GameManager>.Instance.m_bEndGame)
            return;

        AIControl();
    }

    void AIControl()
    {        
        //장애물 검색
        float rayX = (m_nDriveLine * 0.5f) - 1f;
        RaycastHit hit;
        // Looks 10 units ahead from the lane centre. An NPC there sends the rival one lane left or
        // right at random, kept within 0..4.
        if (Physics.Raycast(new Vector3(rayX, transform.position.y, transform.position.z), Vector3.forward, out hit, 10f))
        {

            if (hit.transform.GetComponent<ObjectBase>().m_ObjectType == eObject_TYPE.NPC)
            {
                if(UnityEngine.Random.Range(0, 2) == 0)
                {
                    m_nDriveLine--;
                }
                else
                {
                    m_nDriveLine++;
                }
                
                m_nDriveLine = Mathf.Clamp(m_nDriveLine, 0, 4);
            }
        }

        // Steers until x is within 0.2 of the lane centre on either side.
        if ((transform.position.x - ((m_nDriveLine * 0.5f) - 1f)) > 0.2f)
        {
            TurnLeft();
        }

        if ((((m_nDriveLine * 0.5f) - 1f) - transform.position.x) > 0.2f)
        {
            TurnRight();
        }

        //속도조절
        int distance = Mathf.CeilToInt(GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
        // Cap = Ralratro's speed minus the gap times (4 plus catch-ups, up to 8), held in 40..350,
        // then less 10 to 19. With speed 200, a 10-unit lead and no catch-ups: 200 - 40 = 160,
        // giving 141 to 150.
        m_nMaxSpeed = Mathf.Clamp((Mathf.CeilToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed()) - (distance * (4 + Mathf.Clamp(m_nCatchUp, 0, 4)))), 40, 350) - Random.Range(10, 20);

        m_fTransformDelay -= Time.deltaTime;
        if (!m_bTransform && m_fTransformDelay <= 0 && distance < 4)
        {
            // The factor uses the catch-up count from before the increment: 1.5, 1.4, 1.3, 1.2,
            // then 1.1 from the fifth surge on. The 5-second delay against the 3-second robot time
            // leaves at least 2 seconds in car form between surges.
            m_fSpeed *= 1.5f - (Mathf.Clamp(m_nCatchUp++, 0, 4) * 0.1f);
            m_fTransformDelay = 5f;
            TransformMacard();
            StartCoroutine(ReturnVehicle(3f));            
        }
    }

    void OnTriggerEnter(Collider col)
    {
        ObjectBase collisionObject = col.GetComponent<ObjectBase>();

        switch (collisionObject.m_ObjectType)
        {
            case eObject_TYPE.COIN:
                ObjectCoin coin = col.GetComponent<ObjectCoin>();
                // A coin from a new set restarts the combo, so the booster effect fires only on
                // the tenth coin of a single set.
                if(coin.CoinSet != m_nLastCoinSet)
                {                    
                    m_nLastCoinSet = coin.CoinSet;
                    m_nCoinCombo = 0;
                }

                m_nCoinCombo++;

                if(m_nCoinCombo == 10)
                {
                    Singleton<SoundManager>.Instance.PlaySound(1);
                    Singleton<SoundManager>.Instance.PlaySound(21, 0.1f);
                    MakeEffect(m_fxCarBooster, new Vector3(0, (m_bTransform ? 0.5f : 0.1f), -0.15f), Vector3.one, 2f);
                }
                
                Singleton<SoundManager>.Instance.PlaySound(0);
                m_fSpeed *= 1.02f;
                m_nCoinCount++;
                break;
        }
    }

    void TransformMacard()
    {
        m_Vehicle.SetActive(false);
        m_Robot.SetActive(true);
        // Starts the robot's transform animation 0.075 seconds in.
        m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;

        m_EngineSource.clip = m_EngineSound[1];
        m_EngineSource.Play();

        Singleton<SoundManager>.Instance.PlaySound(6);
        MakeEffect(m_fxTransform, new Vector3(0, 0.01f, 0), Vector3.one, 2);
        m_bTransform = true;
    }

    IEnumerator ReturnVehicle(float sec)
    {
        yield return new WaitForSeconds(sec);

        m_Vehicle.SetActive(true);
        m_Robot.SetActive(false);

        m_EngineSource.clip = m_EngineSound[0];
        m_EngineSource.Play();

        Singleton<SoundManager>.Instance.PlaySound(6);
        MakeEffect(m_fxTransform, new Vector3(0, 0.01f, 0), Vector3.one, 2);
        m_bTransform = false;
        m_nAccel = 50;
        m_nMaxSpeed = 160;
    }

    /// <summary>
    /// Spawns an effect as a child at the given local position and scale. A nonzero delay attaches
    /// an AutoDestroyer with that delay, while 0 leaves the effect in place.
    /// </summary>
    void MakeEffect(GameObject effect, Vector3 pos, Vector3 scal, float delay)
    {
        GameObject go = Instantiate(effect) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = pos;
        go.transform.localScale = scal;

        if (delay != 0)
        {
            go.AddComponent<AutoDestroyer>().DELAY = delay;
        }
    }
}
