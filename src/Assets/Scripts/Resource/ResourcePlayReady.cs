/*
 * Steps an Animator through every controller in vAnimatorContain and, for each one, plays the
 * states named in vAnimatorNameContain one per LateUpdate. After the last controller the
 * GameObject deactivates itself; the two counters carry this progress from frame to frame.
 */
using UnityEngine;

public class ResourcePlayReady : MonoBehaviour, IUnityBehaviour
{
	[SerializeField]
	SpriteRenderer vSpriteRenderer;
	[SerializeField]
	Animator vAnimator;

	[SerializeField]
	RuntimeAnimatorController[] vAnimatorContain;
	[SerializeField]
	string[] vAnimatorNameContain;
	int vPlayAnimator;
	int vPlayAnimatorIndex;
	
	public void Awake()
	{
		
	}

	// Destroy
	public void OnDestroy()
	{
		
	}

	// 초기화
	public void Start()
	{
	}

	// 작동되는 시점 체크
	public void Update()
	{
	}

	public void LateUpdate()
	{
		this.play();
	}

	// 활성화 된 이후의 업데이트
	public void OnEnable()
	{
		
	}

	// 비활성화 된 이후의 업데이트
	public void OnDisable()
	{
		
	}

	/// <summary>
	/// Example with 2 controllers and 3 names: frames 1–3 play the names on controller 0, frame 4
	/// only advances, frames 5–7 use controller 1, frame 8 advances, and frame 9 deactivates.
	/// </summary>
	void play()
	{
		if (null == vAnimatorContain ||
			null == vAnimatorNameContain) { return; }

		if (vAnimatorContain.Length <= vPlayAnimator)
		{
			gameObject.SetActive(false);
			return;
		}

		RuntimeAnimatorController lAnimatorController = vAnimatorContain[vPlayAnimator];

		vAnimator.runtimeAnimatorController = lAnimatorController;

		if (vAnimatorNameContain.Length <= vPlayAnimatorIndex)
		{
			vPlayAnimator++;
			vPlayAnimatorIndex = 0;
			return;
		}

		string lAnimatorName = vAnimatorNameContain[vPlayAnimatorIndex];

		vAnimator.Play(lAnimatorName);

		vPlayAnimatorIndex++;
	}

	public void onAttack()
	{
	}

	public void onAttackReady() {}
	
	public void onAttackFinished() {}

	public void onDeath() {}

	public void onDeathReady() {}
	
	public void onReadyMove() {}
	
	public void onFinishMove() {}
}
