/*
 * Drives one pooled traffic car on the track. While m_bEnabled is set, AwakeNPC starts it driving
 * once; when it is disabled, SleepNPC wipes its state so the next enable starts over. Update reads
 * the stored GameMode every frame and changes behaviour by it: in modes 2 and 5 target cars become
 * standing cones, in modes 3 and 6 they chase with a speed tied to their gap from Ralratro, and
 * other cars have their cap retuned every half second by ChangeSpeed. OnTriggerEnter settles
 * contacts with cars, skill effects and balls, updating counters on GameManager's
 * m_ObjectRalratro, starting the camera shake through m_nCrashCount and removing the car with
 * AutoDestroy.
 */
using UnityEngine;
using System.Collections;

public class ObjectNPC : ObjectBase
{
    public GameObject m_fxExplosion;    
    public GameObject[] m_fxIceObject;
    public GameObject m_fxIceEffect;
    
    bool          m_bSoundPlay;
    /// <summary>
    /// Lane index that AwakeNPC passes to SetDriveMode when the car starts driving.
    /// </summary>
    public int    m_loLineNum;
    /// <summary>
    /// Set once a mode 2 or 5 target has become a cone. It keeps AwakeNPC from running its setup
    /// again until SleepNPC clears it.
    /// </summary>
    bool          m_bStopNPC;
    /// <summary>
    /// Set by a FREEZING_FANG hit. While it is set the car stays frozen, AwakeNPC does nothing, and
    /// the next car contact shatters it.
    /// </summary>
    public bool   m_bIceBreak;
    public bool   m_bObstacle;
    public bool   m_bChase;
    public bool   m_bTarget;
    public GameObject m_TargetUI;
    /// <summary>
    /// Seconds since the car was last enabled. Contacts with Ralratro in modes 3 and 6 only count
    /// once this passes 1.
    /// </summary>
    public float  m_fTargetTime;

    public GameObject m_NPCModel;
    public GameObject m_ConeModel;

    bool          m_bBooster;
    /// <summary>
    /// Ice block made by a freeze; SleepNPC destroys it when the car is disabled.
    /// </summary>
    GameObject    m_IceObject;
    /// <summary>
    /// Frame counter for the camera shake. -1 means idle; setting it to 0 shakes for 11 frames
    /// (counts 0 to 10), after which it returns to -1.
    /// </summary>
    int m_nCrashCount = -1;

    void Start()
    {
        m_eType = eObject_TYPE.NPC;
    }
    void Update()
    {
        if (m_nCrashCount >= 0)
        {
            // Moves only the camera's local x, by 0.008 times the sine of the frame count; y and z
            // are kept as they are.
            Camera.main.transform.localPosition = new Vector3(Mathf.Sin(m_nCrashCount * 1f) * 0.008f, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z);
            if (++m_nCrashCount > 10)
            {
                m_nCrashCount = -1;
            }
        }
        
        if(m_bEnabled)
        {
            // Runs every frame while enabled; its early returns limit the setup to a single run.
            AwakeNPC();
        }
        else
        {
            SleepNPC();
            return;
        }
        
        m_fTargetTime += Time.deltaTime;

        if(PlayerPrefs.GetInt("GameMode") == 2)
        {
            if(!m_bSoundPlay)
            {
                // Plays a passing sound once per enable when the car leads Ralratro by less than
                // 0.08 times its speed (under 16 units at speed 200). The sound picked depends on
                // whether the car sits more than 0.2 to the right or to the left.
                if((GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z) < Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed() * 0.08f)
                {
                    if(GetPosition().x - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x > 0.20f)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(48);
                    }
                    else if(GetPosition().x - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x < -0.2f)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(47);
                    }
                    else
                    {
                        // A car roughly in line with Ralratro plays its sound only one time in
                        // three.
                        if(UnityEngine.Random.Range(0, 3) == 0)
                        {
                            Singleton<SoundManager>.Instance.PlaySound(46);
                        }
                       
                    }
                    
                    m_bSoundPlay = true;
                }
            }
        }
        
        if(Singleton<GameManager>.Instance.m_bEndGame)
        {
            // After the game ends, every car may reach 600 and the target logic below is skipped.
            m_nMaxSpeed = 600;
            return;
        }
        if(m_bTarget)
        {
            if(PlayerPrefs.GetInt("GameMode") == 2)
            {
                float gap = GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z;

                // A target that has just dropped behind Ralratro, by less than one unit, counts as
                // passed; clearing m_bTarget stops it from being counted again.
                if(gap < 0)
                {
                    if(gap > -1)
                    {
                        m_bTarget = false;

                        if(!Singleton<GameManager>.Instance.m_bEndGame) ++Singleton<GameManager>.Instance.m_ObjectRalratro.m_nObstacleCount;
                    }
                }               
            }
            
            if(PlayerPrefs.GetInt("GameMode") == 3)
            {
                // In mode 3 the cap is left alone while Ralratro is in booster mode.
                if(!Singleton<GameManager>.Instance.m_ObjectRalratro.m_bBoostermode)
                {           
                    // The further the target leads, the lower its cap. With Ralratro at 200 and a
                    // 10-unit lead, 200 - 50 = 150 stays within 40..300, then loses 20 to 49,
                    // giving 101 to 130.
                    int distance = Mathf.CeilToInt(GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
                    m_nMaxSpeed = Mathf.Clamp((Mathf.CeilToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed()) - distance * 5), 40, 300) - Random.Range(20, 50);
                }
            }
            
            if(PlayerPrefs.GetInt("GameMode") == 6)
            {
                int distance = Mathf.CeilToInt(GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
                // Same rule as mode 3, but it applies even while Ralratro boosts.
                m_nMaxSpeed = Mathf.Clamp((Mathf.CeilToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed()) - distance * 5), 40, 300) - Random.Range(20, 50);
            }
        }
        
        // Pressing W removes this car at once.
        if(Input.GetKeyDown("w"))
        {
            StartCoroutine(AutoDestroy(0f));
        }
    }
    
    void AwakeNPC()
    {
        if(m_bDriveMode)
        {
            return;
        }
        if(m_bIceBreak)
        {
            return;
        }
        if(m_bStopNPC)
        {
            return;
        }
        // Starts the car driving in lane m_loLineNum before the mode-specific changes below.
        SetDriveMode(m_loLineNum, 1000, 60, 60);
        
        if(m_bTarget)
        {
            if(PlayerPrefs.GetInt("GameMode") == 2)
            {
                // In modes 2 and 5 a target becomes a standing cone: the car model is swapped for
                // the cone and driving is switched off, and m_bStopNPC keeps it that way.
                m_bObstacle = true;                                 
                m_NPCModel.SetActive(false);
                m_ConeModel.SetActive(true);                
                m_bStopNPC = true;
                m_bDriveMode = false;
            }

            if(PlayerPrefs.GetInt("GameMode") == 3)
            {
                // In modes 3 and 6 a target starts 150 faster than Ralratro and gets an on-screen
                // marker that follows this transform.
                m_bChase = true;            
                m_fSpeed = Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed() + 150;
                
                GameObject targetUI = Instantiate(m_TargetUI) as GameObject;            
                targetUI.GetComponent<TargetUI>().m_Target = transform;
            }
            
            if(PlayerPrefs.GetInt("GameMode") == 5)
            {
                m_bObstacle = true;                                 
                m_NPCModel.SetActive(false);
                m_ConeModel.SetActive(true);                
                m_bStopNPC = true;
                m_bDriveMode = false;
            }

            if(PlayerPrefs.GetInt("GameMode") == 6)
            {
                m_bChase = true;
                m_fSpeed = Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed() + 150;
                
                GameObject targetUI = Instantiate(m_TargetUI) as GameObject;            
                targetUI.GetComponent<TargetUI>().m_Target = transform;
            }
        }
        else
        {
            // Ordinary cars retune their cap every half second for as long as they stay enabled.
            StartCoroutine(ChangeSpeed());
        
            if(PlayerPrefs.GetInt("GameMode") == 2)
            {
                // In mode 2 ordinary cars drive the opposite way, with the model turned 180
                // degrees to match.
                m_nDirection = -1;
                m_NPCModel.transform.localEulerAngles = new Vector3(0, 180, 0);                
            }
        }
    }
    
    public void ResetNPC()
    {
        // Only an enabled car explodes, and it is removed 0.3 seconds later; a disabled car is
        // left alone.
        if(m_bEnabled)
        {
            MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
            StartCoroutine(AutoDestroy(0.3f));
        }
    }
    
    /// <summary>
    /// Clears every flag and stops the speed changes, which AwakeNPC starts again, so a pooled car
    /// starts fresh when it is enabled again.
    /// </summary>
    void SleepNPC()
    {
        StopAllCoroutines();
        m_bDriveMode  = false;
        m_bSoundPlay  = false;
        m_bStopNPC    = false;
        m_bIceBreak   = false;
        m_bObstacle   = false;
        m_bChase      = false;
        m_bTarget     = false;
        m_bBooster    = false;
        m_fTargetTime = 0f;
        
        m_fSpeed = 0f;
        m_LocalPosition = Vector3.zero;
        m_LocalRotation = Quaternion.identity;
        m_nDirection = 1;
        m_NPCModel.transform.localEulerAngles = new Vector3(0, 0, 0);
        
        // Removes the ice block left by a freeze so that it does not stay with a reused car.
        if(m_IceObject != null)
        {
            Destroy(m_IceObject);
        }
        m_NPCModel.SetActive(true);
        m_ConeModel.SetActive(false);
    }
    
    /// <summary>
    /// Every half second while the game runs, sets the cap to Ralratro's rounded speed minus 100 to
    /// 139, held within 60..240; at 250 that gives 111 to 150. It then looks 0.5 units to each side
    /// and sets m_nAddMaxSpeed to +30 for a car on the left or -30 for one on the right; if both
    /// are present, the right check runs last and wins.
    /// </summary>
    IEnumerator ChangeSpeed()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            if (Singleton<GameManager>.Instance.m_bStartGame && !Singleton<GameManager>.Instance.m_bEndGame)
                m_nMaxSpeed = Mathf.Clamp(Mathf.RoundToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed()) - Random.Range(100, 140), 60, 240);

            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.left, out hit, 0.5f))
            {
                if (hit.transform.GetComponent<ObjectBase>().m_ObjectType == eObject_TYPE.NPC)
                {
                    m_nAddMaxSpeed = 30;
                }
            }

            if (Physics.Raycast(transform.position, Vector3.right, out hit, 0.5f))
            {
                if (hit.transform.GetComponent<ObjectBase>().m_ObjectType == eObject_TYPE.NPC)
                {
                    m_nAddMaxSpeed = -30;
                }
            }
            continue;
        }
    }
    
    /// <summary>
    /// Settles a contact by the other object's type. Car contacts shatter a frozen car, wreck a
    /// target struck by Ralratro, or else make the car dodge. A destroying skill effect freezes or
    /// wrecks the car, and an enabled ball wrecks it. Counters are skipped after the game ends, but
    /// AddBonus calls are not.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        ObjectBase collisionObject = col.GetComponent<ObjectBase>();
        
        switch(collisionObject.m_ObjectType)
        {
        case eObject_TYPE.RALRATRO:
        case eObject_TYPE.RIVAL:
        case eObject_TYPE.NPC:        
            // A frozen car shatters on contact with any car, scoring for the current mode just as
            // a wreck would.
            if(m_bIceBreak)
            {
                if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 2 && !Singleton<GameManager>.Instance.m_bEndGame)
                    Singleton<GameManager>.Instance.m_ObjectRalratro.m_nObstacleCount++;

                if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 3 && !Singleton<GameManager>.Instance.m_bEndGame)
                    Singleton<GameManager>.Instance.m_ObjectRalratro.m_nChaseCount++;

                if(PlayerPrefs.GetInt("GameMode") == 4 && !Singleton<GameManager>.Instance.m_bEndGame)            
                    Singleton<GameManager>.Instance.m_ObjectRalratro.m_nBallCombo++;

                if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 6)
                {
                    Singleton<GameManager>.Instance.m_ObjectRalratro.AddBonus(1);
                    m_bTarget = false;
                }
                // A target counts once: a second touch or a pass before it is gone adds nothing.
                m_bTarget = false;
                
                for(int inputNum = 0; inputNum < m_Transform.childCount; ++inputNum)
                {
                    m_NPCModel.SetActive(false);
                }
                
               
                Singleton<SoundManager>.Instance.PlaySound(68);
                // Ice shards replace the car, which is removed 0.2 seconds later.
                MakeEffect(m_fxIceObject[1], new Vector3(0, -0.2f, 0.5f), Vector3.one * 3f, 2f);
                StartCoroutine(AutoDestroy(0.2f));
            }
            else if(m_bTarget && collisionObject.m_ObjectType == eObject_TYPE.RALRATRO)
            {
                // In mode 2, hitting a cone adds to m_nObstacleCount only while Ralratro's
                // m_bSkillBlack is set; the car is wrecked either way.
                if(PlayerPrefs.GetInt("GameMode") == 2)
                {
                    m_bTarget = false;

                    if(Singleton<GameManager>.Instance.m_ObjectRalratro.m_bSkillBlack && !Singleton<GameManager>.Instance.m_bEndGame)
                        Singleton<GameManager>.Instance.m_ObjectRalratro.m_nObstacleCount++;
                    
                    Singleton<SoundManager>.Instance.PlaySound(140, 0f, false, 1f);
                    // Starts the camera shake that Update plays out.
                    m_nCrashCount = 0;
                    MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
                    StartCoroutine(AutoDestroy(0.35f));
                }
                
                // In modes 3 and 6, Ralratro's hit is ignored until m_fTargetTime exceeds 1 second
                // after enabling.
                if(PlayerPrefs.GetInt("GameMode") == 3 && m_fTargetTime > 1)
                {
                    m_bTarget = false;

                    if (!Singleton<GameManager>.Instance.m_bEndGame)
                        Singleton<GameManager>.Instance.m_ObjectRalratro.m_nChaseCount++;

                    Singleton<SoundManager>.Instance.PlaySound(140, 0f, false, 1f);
                    m_nCrashCount = 0;
                    MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
                    StartCoroutine(AutoDestroy(0.35f));
                }
                
                if(PlayerPrefs.GetInt("GameMode") == 6 && m_fTargetTime > 1)
                {
                    m_bTarget = false;
                    // Passes 2 to AddBonus for a direct hit; shatters and skill hits pass 1, and
                    // balls pass 0.
                    Singleton<GameManager>.Instance.m_ObjectRalratro.AddBonus(2);

                    Singleton<SoundManager>.Instance.PlaySound(140, 0f, false, 1f);
                    m_nCrashCount = 0;
                    MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
                    StartCoroutine(AutoDestroy(0.35f));
                }
            } else {   

                // For any other car contact, a car struck from behind speeds up by 20%, then
                // steers away from the other car's side.
                if(collisionObject.GetPosition().z < GetPosition().z)
                {
                    m_fSpeed *= 1.2f;
                }

                if (collisionObject.GetPosition().x == GetPosition().x)
                {
                    // Range(0, 100) > 50 holds for 51..99, so a contact at exactly the same x
                    // turns right 49 times in 100.
                    if (Random.Range(0, 100) > 50)
                        TurnRight();
                    else
                        TurnLeft();
                }
                else if (collisionObject.GetPosition().x < GetPosition().x)
                {
                    TurnRight();

                }
                else
                {
                    TurnLeft();
                }
            }
            
            break;
        case eObject_TYPE.EFFECT:
            if(collisionObject.GetComponent<SkillControl>().m_bDestroyNPC)
            {                
                // Volume fades with the car's lead over Ralratro at 0.025 per unit, so 20 units
                // ahead plays at 0.5 and 40 or more is silent; a car behind is clamped to full
                // volume.
                float distance = (GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z) * 0.025f;
                
                if(collisionObject.GetComponent<SkillControl>().m_eSkillType == SkillControl.eSKILL_TYPE.FREEZING_FANG)
                {
                    // FREEZING_FANG freezes the car instead of destroying it: driving stops, and
                    // an ice block is kept in m_IceObject until the next car contact shatters the
                    // car or SleepNPC clears it.
                    m_bIceBreak = true;
                    m_bDriveMode = false;
                    Singleton<SoundManager>.Instance.PlaySound(67, 0f, false, Mathf.Clamp(1 - distance, 0, 1));
                    m_IceObject = MakeEffect( m_fxIceObject[0], new Vector3( 0, -1f, -0.5f ), Vector3.one, 5f ); 
                    MakeEffect(m_fxIceEffect, new Vector3(0, 0.1f, -0.3f), Vector3.one * 5, 1); 
                }
                else
                {
                    if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 2 && !Singleton<GameManager>.Instance.m_bEndGame)
                        Singleton<GameManager>.Instance.m_ObjectRalratro.m_nObstacleCount++;

                    if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 3 && !Singleton<GameManager>.Instance.m_bEndGame)
                        Singleton<GameManager>.Instance.m_ObjectRalratro.m_nChaseCount++;

                    if(PlayerPrefs.GetInt("GameMode") == 4 && !Singleton<GameManager>.Instance.m_bEndGame)
                        Singleton<GameManager>.Instance.m_ObjectRalratro.m_nBallCombo++;
                    

                    if(m_bTarget && PlayerPrefs.GetInt("GameMode") == 6)
                    {
                        Singleton<GameManager>.Instance.m_ObjectRalratro.AddBonus(1);
                        m_bTarget = false;
                    }

                    // The explosion sound index rises by one for every 3 of the stored Ralratro
                    // value, capped within 140 to 149.
                    Singleton<SoundManager>.Instance.PlaySound(Mathf.Clamp(140 + PlayerPrefs.GetInt("Ralratro") / 3, 140, 149), 0f, false, Mathf.Clamp(1 - distance, 0, 1));
                    m_nCrashCount = 0;
                    MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
                    StartCoroutine(AutoDestroy(0.35f));
                }
            }
            break;
        case eObject_TYPE.BALL:
            // Only an enabled ball wrecks the car. Here the combo counts in every mode, unlike the
            // mode 4 count for skills and shatters.
            if(collisionObject.GetComponent<ObjectBall>().m_bEnabled)
            {
                if(!Singleton<GameManager>.Instance.m_bEndGame)
                    Singleton<GameManager>.Instance.m_ObjectRalratro.m_nBallCombo++;
                
                if(PlayerPrefs.GetInt("GameMode") == 6)
                {
                    Singleton<GameManager>.Instance.m_ObjectRalratro.AddBonus(0);
                }
                
                float distance = (GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z) * 0.025f;
                Singleton<SoundManager>.Instance.PlaySound(140, 0f, false, Mathf.Clamp(1 - distance, 0, 1));
                m_nCrashCount = 0;
                MakeEffect(m_fxExplosion, new Vector3(0, 0.3f, -0.7f), Vector3.one * 2, 1);
                StartCoroutine(AutoDestroy(0.35f));
            }
            break;
        }
    }
    
}
