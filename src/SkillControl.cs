/*
 * Each frame, Update adds the frame time to m_fTimer and calls one routine for the skill type.
 * Most routines wait for a time threshold, then set m_bDestroyNPC and move the object; several add
 * back the z of m_ObjectRalratro so they keep pace with it. NONE turns off both Start and Update.
 * OnTriggerEnter removes the necromancer, fire dagger and confusion effects when they touch an NPC
 * after 0.85 s.
 */
using System;
using UnityEngine;

/// <summary>
/// Drives a skill effect each frame by m_eSkillType, using m_fTimer as seconds since spawn to stage
/// each skill's phases. The effect is a child of the car that makes it, so the types placed by lane
/// and the car's z set their world position.
/// </summary>
public class SkillControl : ObjectBase
{
	public enum eSKILL_TYPE
	{
		BLIZARDSWORD,
		SUMMON_NECROMANCER,
		NECROMANCER,
		GIANT_SLAP,
		FREEZING_FANG,
		FREEZING_ICE,
		CONFUSION_TIME,
		BOLT_SPIKE,
		FIRE_DAGGER,
		POISON_GAS,
		SANDSTORM,
		NONE
	}

	public SkillControl.eSKILL_TYPE m_eSkillType;

	private float m_fTimer;

	public Transform m_TargetTransform;

	public Vector3 m_Destination;

	private Vector3 m_SkillPosition;

	public bool m_bDestroyNPC;

	public bool m_Test;

	private void Start()
	{
		// With NONE, m_Transform is never cached; Update also returns for NONE, so no routine
		// reads it.
		if (this.m_eSkillType == SkillControl.eSKILL_TYPE.NONE)
		{
			return;
		}
		this.m_Transform = base.transform;
		// The summon's lerp starts from m_ObjectRalratro's x at spawn with y and z at zero; its z
		// is added again each frame as an offset.
		this.m_SkillPosition = new Vector3(Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x, 0f, 0f);
		this.m_eType = ObjectBase.eObject_TYPE.EFFECT;
	}

	private void Update()
	{
		if (this.m_eSkillType == SkillControl.eSKILL_TYPE.NONE)
		{
			return;
		}
		this.m_fTimer += Time.deltaTime;
		switch (this.m_eSkillType)
		{
		case SkillControl.eSKILL_TYPE.BLIZARDSWORD:
			this.BlizardSword();
			break;
		case SkillControl.eSKILL_TYPE.SUMMON_NECROMANCER:
			this.SummonNecromancer();
			break;
		case SkillControl.eSKILL_TYPE.NECROMANCER:
			this.Necromancer();
			break;
		case SkillControl.eSKILL_TYPE.GIANT_SLAP:
			this.Giantslap();
			break;
		case SkillControl.eSKILL_TYPE.FREEZING_FANG:
			this.FreezingFang();
			break;
		case SkillControl.eSKILL_TYPE.FREEZING_ICE:
			this.FreezingIce();
			break;
		case SkillControl.eSKILL_TYPE.CONFUSION_TIME:
			this.ConfusionTime();
			break;
		case SkillControl.eSKILL_TYPE.BOLT_SPIKE:
			this.BoltSpike();
			break;
		case SkillControl.eSKILL_TYPE.FIRE_DAGGER:
			this.FireDagger();
			break;
		case SkillControl.eSKILL_TYPE.POISON_GAS:
			this.PoisonGas();
			break;
		case SkillControl.eSKILL_TYPE.SANDSTORM:
			this.SandStorm();
			break;
		}
	}

	private void BlizardSword()
	{
		// After 0.75 s, the first frame that finds child 0 inactive shows it and snaps the effect
		// to x 0 at m_ObjectRalratro's z. The activeSelf check keeps the snap to one frame; after
		// that it moves 40 units per second along local z.
		if (this.m_fTimer > 0.75f)
		{
			this.m_bDestroyNPC = true;
			if (!this.m_Transform.GetChild(0).gameObject.activeSelf)
			{
				this.m_Transform.GetChild(0).gameObject.SetActive(true);
				this.m_Transform.position = new Vector3(0f, 0f, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
			}
			this.m_Transform.localPosition += new Vector3(0f, 0f, Time.deltaTime * 40f);
		}
	}

	private void SummonNecromancer()
	{
		// Closes 7.5% of the gap to m_Destination each frame, so its speed depends on frame rate.
		// The height sin(4t)/2 + 0.5 is clamped to 0.25–1, giving 0.5 at t = 0 and 1 at t ≈ 0.39
		// s.
		this.m_SkillPosition = Vector3.Lerp(this.m_SkillPosition, this.m_Destination, 0.075f);
		float height = Mathf.Clamp(Mathf.Sin(this.m_fTimer * 4f) * 0.5f + 0.5f, 0.25f, 1f);
		this.m_Transform.position = new Vector3(this.m_SkillPosition.x, height, this.m_SkillPosition.z + Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
		if (this.m_fTimer > 0.7f)
		{
			this.m_Transform.localScale *= 0.95f;
		}
	}

	private void Necromancer()
	{
		// Waits until 0.85 s, then shows child 0. From 1.3 s, m_Destination moves 2 units per
		// second forward and is always placed relative to m_ObjectRalratro's z.
		if (this.m_fTimer > 0.85f)
		{
			this.m_bDestroyNPC = true;
			if (!this.m_Transform.GetChild(0).gameObject.activeSelf)
			{
				this.m_Transform.GetChild(0).gameObject.SetActive(true);
			}
			if (this.m_fTimer > 1.3f)
			{
				this.m_Destination += new Vector3(0f, 0f, Time.deltaTime * 2f);
			}
			this.m_Transform.position = new Vector3(this.m_Destination.x, this.m_Destination.y, this.m_Destination.z + Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
		}
	}

	private void Giantslap()
	{
		// From 1.2 s the collider is on and the sphere radius grows 0.5 per frame, about 30 units
		// per second at 60 fps.
		if (this.m_fTimer > 1.2f)
		{
			this.m_bDestroyNPC = true;
			if (!this.collider.enabled)
			{
				this.collider.enabled = true;
			}
			base.GetComponent<SphereCollider>().radius += 0.5f;
		}
	}

	private void FreezingFang()
	{
		if (this.m_fTimer > 0.75f)
		{
			this.m_bDestroyNPC = true;
			if (!this.m_Transform.GetChild(0).gameObject.activeSelf)
			{
				this.m_Transform.GetChild(0).gameObject.SetActive(true);
				this.m_Transform.position = new Vector3(Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x, 0.5f, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
			}
			// x eases 10% per frame toward sin(15t), weaving within ±1 of the parent's origin,
			// while z gains 25 units per second.
			this.m_Transform.localPosition = new Vector3(Mathf.Lerp(this.m_Transform.localPosition.x, Mathf.Sin(this.m_fTimer * 15f), 0.1f), this.m_Transform.localPosition.y, this.m_Transform.localPosition.z);
			this.m_Transform.localPosition += new Vector3(0f, 0f, Time.deltaTime * 25f);
		}
	}

	private void FreezingIce()
	{
		// Both tweens restart every frame with the same targets (scale 3, and 0.2 down over 0.12
		// s). The spin runs at 280° per second until 0.7 s, about 196° in all.
		Singleton<TweenManager>.Instance.TSBegin(base.gameObject, 0.12f, Vector3.one * 3f);
		Singleton<TweenManager>.Instance.TPBegin(base.gameObject, 0.12f, Vector3.down * 0.2f);
		if (this.m_fTimer < 0.7f)
		{
			this.m_Transform.localRotation = Quaternion.Euler(0f, this.m_fTimer * 280f, 0f);
		}
	}

	private void ConfusionTime()
	{
		this.m_bDestroyNPC = true;
		// Removes itself at once when GameMode is 2 and the target NPC has m_bTarget, or when that
		// NPC is no longer enabled. m_TargetTransform must carry an ObjectNPC.
		if (PlayerPrefs.GetInt("GameMode") == 2 && this.m_TargetTransform.GetComponent<ObjectNPC>().m_bTarget)
		{
			base.StartCoroutine(base.AutoDestroy(0f, true));
			return;
		}
		if (!this.m_TargetTransform.GetComponent<ObjectNPC>().m_bEnabled)
		{
			base.StartCoroutine(base.AutoDestroy(0f, true));
			return;
		}
		// The factor 0.75t reaches 1 at about 1.33 s, after which the effect sits on the target
		// and bobs as in SummonNecromancer.
		this.m_Transform.position = Vector3.Lerp(this.m_Transform.position, this.m_TargetTransform.position, this.m_fTimer * 0.75f);
		float height = Mathf.Clamp(Mathf.Sin(this.m_fTimer * 4f) * 0.5f + 0.5f, 0.25f, 1f);
		this.m_Transform.position = new Vector3(this.m_Transform.position.x, height, this.m_Transform.position.z);
	}

	private void BoltSpike()
	{
		this.m_bDestroyNPC = true;
		// Pinned to m_ObjectRalratro each frame, 0.5 up and 0.5 ahead of it.
		this.m_Transform.position = Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition() + new Vector3(0f, 0.5f, 0.5f);
	}

	private void SandStorm()
	{
		this.m_bDestroyNPC = true;
	}

	private void FireDagger()
	{
		this.m_bDestroyNPC = true;
		// From 0.5 s, m_Destination advances 15 units per second.
		if (this.m_fTimer > 0.5f)
		{
			this.m_Destination += new Vector3(0f, 0f, Time.deltaTime * 15f);
		}
		this.m_Transform.position = new Vector3(this.m_Destination.x, this.m_Destination.y, this.m_Destination.z + Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z);
	}

	private void PoisonGas()
	{
		this.m_bDestroyNPC = true;
		this.m_Transform.position = Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition() + new Vector3(0f, 0.2f, -1f);
	}

	private void TwinsAvataSound()
	{
		Singleton<SoundManager>.Instance.PlaySound(80);
	}

	private void OnTriggerEnter(Collider col)
	{
		// Acts only after 0.85 s, so a fire dagger is not removed during its first 0.35 s of
		// movement. Every collider it meets must carry an ObjectBase for the type check.
		if (this.m_fTimer > 0.85f && (this.m_eSkillType == SkillControl.eSKILL_TYPE.NECROMANCER || this.m_eSkillType == SkillControl.eSKILL_TYPE.FIRE_DAGGER || this.m_eSkillType == SkillControl.eSKILL_TYPE.CONFUSION_TIME) && col.GetComponent<ObjectBase>().m_ObjectType == ObjectBase.eObject_TYPE.NPC)
		{
			this.m_Test = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
