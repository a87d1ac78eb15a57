/*
 * Runs a skill card placed in a lane: m_nCardColor picks its object type, and the card bobs and
 * spins in place. Once Ralratro touches it, the card follows Ralratro at nine tenths of its speed,
 * rising and spinning fast until it is removed 0.4 seconds later. It is also removed when disabled
 * or once the game ends.
 */
using UnityEngine;

public class ObjectSkillCard : ObjectBase
{
    public int m_nCardColor;
    public int m_nLine;
    private float m_PosY;
    private float m_RotY;
    private bool m_bGetCard;
    private ObjectBase m_Target;

    void Start()
    {
        // Values 0..5 pick the regular cards and 100 and 200 the tutorial ones; any other value
        // leaves m_eType as it was.
        switch (m_nCardColor)
        {
            case 0:
                m_eType = eObject_TYPE.SKILLCARD_RED;
                break;
            case 1:
                m_eType = eObject_TYPE.SKILLCARD_BLUE;
                break;
            case 2:
                m_eType = eObject_TYPE.SKILLCARD_BLACK;
                break;
            case 3:
                m_eType = eObject_TYPE.SKILLCARD_GOLD;
                break;
            case 4:
                m_eType = eObject_TYPE.NEWSKILLCARD_RED;
                break;
            case 5:
                m_eType = eObject_TYPE.SKILL_NECROMANCER;
                break;
                
            //튜토리얼 전용 카드
            case 100:
                m_eType = eObject_TYPE.SKILLCARD1;
                break;
            case 200:
                m_eType = eObject_TYPE.SKILLCARD2;
                break;
        }
        SetDriveMode(m_nLine, 1, 0, 0);

        m_bEnabled = true;
    }

    void Update()
    {
        if (!m_bEnabled)
        {
            StartCoroutine(AutoDestroy(0f, true));
        }

        if (m_bGetCard)
        {
            // The card rides around 0.5 while the target's GetTransform() is true and around 0.2
            // otherwise, bobbing by 0.3.
            float height = m_Target.GetTransform() ? 0.5f : 0.2f;
            
            m_fSpeed = m_Target.GetSpeed() * 0.9f;
            // x is set relative to m_Position so that the card sits over the target's x.
            m_LocalPosition = new Vector3(m_Target.GetPosition().x - m_Position.x, Mathf.Sin(m_PosY += Time.deltaTime * 2f) * 0.3f + height, m_LocalPosition.z);
            m_LocalRotation = Quaternion.Euler(0, m_RotY += Time.deltaTime * 1800f, 0);
        }
        else
        {
            // An untouched card bobs by only 0.02 and turns at 250 degrees per second.
            m_LocalPosition = new Vector3(m_LocalPosition.x, Mathf.Sin(m_PosY += Time.deltaTime * 3f) * 0.02f, m_LocalPosition.z);
            m_LocalRotation = Quaternion.Euler(0, m_RotY += Time.deltaTime * 250f, 0);
        }

        if (Singleton<GameManager>.Instance.m_bEndGame)
        {
            StartCoroutine(AutoDestroy(0, true));
        }
    }

    void OnTriggerEnter(Collider col)
    {
        ObjectBase collisionObject = col.GetComponent<ObjectBase>();
        switch (collisionObject.m_ObjectType)
        {
            case eObject_TYPE.RALRATRO:
                m_bGetCard = true;
                m_Target = collisionObject;
                // Pickup restarts the bob phase at 0.25.
                m_fSpeed = collisionObject.GetSpeed() * 0.9f;
                m_PosY = 0.25f;
                StartCoroutine(AutoDestroy(0.4f, true));
                break;
        }
    }
}
